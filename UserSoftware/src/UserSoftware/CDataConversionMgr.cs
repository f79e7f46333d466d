using System;
using System.Collections.Generic;
using System.Linq;
using Support;
using Ixrora.SupportLib;
using System.IO;

namespace UserSoftware
{
    /// <summary>
    /// Manages conversions between user units and physical units (applying a 3rd party translation file).
    /// </summary>
    public class CDataConversionMgr
    {
        public enum TRANSLATION_DIRECTION { TO_USER, FROM_USER }
        private static CDataConversionMgr singleton;
        private SortedList<string, string> m_list_param_units_translation = new SortedList<string, string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public static void Initialize(Stream translation_stream, string translation_id_file)
        {
            singleton = new CDataConversionMgr(translation_stream, translation_id_file);
        }

        /// <summary>
        /// Returns singleton instance
        /// </summary>
        public static CDataConversionMgr Instance
        {
            get
            {
                if (singleton == null) throw new Exception(MsgLocale.error_class_not_initialized + " CDataConversionMgr");
                return singleton;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private CDataConversionMgr(Stream translation_stream, string translation_id_file)
        {
            using (CsvFileReader reader = new CsvFileReader(translation_stream, ','))
            {
                ReadFile(reader, translation_id_file);
            }
        }

        /// <summary>
        /// Lee archivo de configuraciones
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="cfg_file"></param>
        private void ReadFile(CsvFileReader reader, string cfg_file)
        {
            CsvRow row = new CsvRow();
            while (reader.ReadRow(row))
            {
                // Only lines with exactly two fields are used. A first field starting with '#' is
                // a comment. An empty first field would throw, because row[0][0] is read.
                if ((row.Count == 2) &&
                    (row[0][0] != '#'))
                {
                    string nombre = row[0];
                    string val = row[1];

                    // Duplicate keys are rejected with the file name, so a translation is never
                    // silently replaced.
                    if (m_list_param_units_translation.ContainsKey(nombre))
                    {
                        throw new Exception(MsgLocale.error_duplicate_id + " " + nombre + " (" + cfg_file + ")");
                    }

                    m_list_param_units_translation.Add(nombre, val);
                }
            }
        }

        /// <summary>
        /// Gets measurement user unit
        /// </summary>
        public string GetUserUnit(string meas_name)
        {
            // Angles are always shown to the user in degrees. Every other measurement keeps the
            // unit from CPWRMeasMgr, so only angle values are ever converted.
            if(meas_name.ToLower() == "angle")
            {
                return "deg";
            }
            return TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(meas_name);
        }

        /// <summary>
        /// Convert to user units
        /// </summary>
        public double ConvertToUser(string meas_name, double meas_value)
        {
            string meas_unit_from = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(meas_name);
            string meas_unit_to = GetUserUnit(meas_name);

            double ret = ConvertValue(meas_value, meas_unit_from, meas_unit_to);
            return ret;
        }

        /// <summary>
        /// Convert from user units
        /// </summary>
        public double ConvertFromUser(string meas_name, double meas_value)
        {
            string meas_unit_from = GetUserUnit(meas_name);
            string meas_unit_to = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(meas_name);

            double ret = ConvertValue(meas_value, meas_unit_from, meas_unit_to);
            return ret;
        }

        /// <summary>
        /// Returns if it is a angle unit
        /// </summary>
        public bool IsAngleUnit(string meas_unit)
        {
            string lc = meas_unit.ToLower();
            if ((lc == "deg") ||
                (lc == "grad") ||
                (lc == "rad"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert to deg
        /// </summary>
        public double ConvertToDeg(string meas_unit, double meas_value)
        {
            string meas_unit_from = meas_unit;
            string meas_unit_to = "deg";

            double ret = ConvertValue(meas_value, meas_unit_from, meas_unit_to);
            return ret;
        }

        /// <summary>
        /// Converts a value from one unit to another one.
        /// </summary>
        private double ConvertValue(double meas_value, string meas_unit_from, string meas_unit_to)
        {
            string mu_lcase = meas_unit_from.ToLower();
            string mut_lcase = meas_unit_to.ToLower();
            // Both units are compared using their lowercased copies.
            // "grad" is treated like degrees. For example, 90 deg gives π/2 ≈ 1.5708 rad.
            if (((mu_lcase == "deg") || (mu_lcase == "grad")) && (mut_lcase == "rad"))
            {
                return meas_value / (double)180 * Math.PI;
            }
            if ((mu_lcase == "rad") && ((mut_lcase == "deg") || (mut_lcase == "grad")))
            {
                return meas_value * (double)180 / Math.PI;
            }
            // Any other pair of units, including identical units, returns the value unchanged.
            return meas_value;
        }

        /// <summary>
        ///  Converts a string value from physical to user language and vivceversa (using external file)
        /// </summary>
        public string ApplyLanguage(string value, TRANSLATION_DIRECTION dir = TRANSLATION_DIRECTION.TO_USER)
        {
            // A linear scan that ignores case, so the SortedList order doesn't matter. The first
            // match in key order wins. FROM_USER matches on values, which may repeat.
            foreach (KeyValuePair<string, string> kvp in m_list_param_units_translation)
            {
                if (dir == TRANSLATION_DIRECTION.TO_USER)
                {
                    if (kvp.Key.ToUpper() == value.ToUpper()) return kvp.Value; //si encontramos, convertimos el nuestro en el de users
                }
                else
                {
                    if (kvp.Value.ToUpper() == value.ToUpper()) return kvp.Key;
                }
            }
            // A value with no translation throws rather than passing through unchanged.
            throw new Exception(MsgLocale.error_value_not_found + " " + value);
        }
    }
}
