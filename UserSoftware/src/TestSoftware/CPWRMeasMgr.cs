/*
 * Loads measurement definitions from a comma-separated configuration source and answers lookups by
 * numeric id or by name. Either Initialize overload builds the single instance, whose constructor
 * reads every row through ReadFile into a list sorted by id, and Instance throws until then. Each
 * accepted row also records its zero-based position among the accepted rows. The name-list methods
 * use that position to return names in file order rather than id order. GetRealValue turns a raw
 * digital reading into a real value using the row's divisor.
 */
using Ixrora.SupportLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TestSoftware
{
    public class CPWRMeasMgr
    {
        #region PWR_MEAS_CFG_DATA

        /// <summary>
        /// Holds one configuration row. The columns are 0 id, 1 name, 2 desc, 3 units, 4 divisor, 5
        /// dig_type, 6 real_min and 7 real_max, plus an optional column 8 that marks a polar angle
        /// or a polar measurement.
        /// </summary>
        public class PWR_MEAS_CFG_DATA
        {
            public int id;
            /// <summary>
            /// Counts accepted rows only, so the values run from 0 to Count-1 without gaps.
            /// </summary>
            public int pos_in_file;
            public string name;
            public string desc;
            public string units;
            public double divisor;
            public string dig_type;

            public double real_min;
            public double real_max;

            public bool is_polar_angle;
            public bool is_polar_meas;
        }
        #endregion

        #region Singleton
        /// <summary>
        /// id_file is used only in error messages. Calling either overload again replaces the
        /// existing instance, but if the constructor throws, the previous instance stays.
        /// </summary>
        public static void Initialize(Stream stream, string id_file)
        {
            singleton = new CPWRMeasMgr(stream, id_file);
        }

        public static void Initialize(string cfg_file)
        {
            singleton = new CPWRMeasMgr(cfg_file);
        }


        public static bool IsInitialized()
        {
            if (singleton == null)
            {
                return false;
            }

            return true;
        }


        public static CPWRMeasMgr Instance
        {
            get { 
                if (singleton == null)
                {
                    throw new Exception(UserSoftware.MsgLocale.error_class_not_initialized + " CPWRMeasMgr");
                }

                return singleton; 
            }
        }

        private static CPWRMeasMgr singleton = null;
        #endregion //Singleton

        #region IPWRMeasMgr
        public const string MEAS_NAME_Time = "Time";
        public const string MEAS_NAME_Power = "Power";
        public const string MEAS_NAME_Cadence = "Cadence";
        public const string MEAS_NAME_OCA = "OCA";
        public const string MEAS_NAME_Balance_Left = "Balance Left";
        public const string MEAS_NAME_Balance_Right = "Balance Right";
        public const string MEAS_NAME_Torque_Effectiveness_Left = "Torque Effectiveness Left";
        public const string MEAS_NAME_Torque_Effectiveness_Right = "Torque Effectiveness Right";
        public const string MEAS_NAME_Pedal_Smoothness_Left = "Pedal Smoothness Left";
        public const string MEAS_NAME_Pedal_Smoothness_Right = "Pedal Smoothness Right";
        public const string UNIT_NAME_hours = "hours";
        public const string UNIT_NAME_sec = "sec";

        /// <summary>
        /// Never assigned here, so it holds 0 unless other code changes it. The name lists include
        /// only ids greater than it.
        /// </summary>
        public static int MEAS_ID_NONE;


        /// <summary>
        /// Looks up the entry for each position from 0 to Count-1, which relies on pos_in_file
        /// having no gaps. Example: rows with ids 5, 2 and 9, in that order, give names in the
        /// order 5, 2, 9, whereas the sorted list itself enumerates 2, 5, 9.
        /// </summary>
        public List<string> GetAllNames()
        {
            List<string> names = new List<string>();

            int pos_in_file = 0;
            int count = m_raw_meas_cfg_data.Count;
            while (pos_in_file < count)
            {
                var first = m_raw_meas_cfg_data.First(ms => ms.Value.pos_in_file == pos_in_file);
                if (first.Value.id > MEAS_ID_NONE)
                {
                    names.Add(first.Value.name);
                }
                pos_in_file++;
            }

            return names;
        }

        /// <summary>
        /// Uses the same file-order walk as GetAllNames, limited to rows whose column 8 was ANGLE.
        /// GetNames_PolarGraph_Meas does the same for MEAS.
        /// </summary>
        public List<string> GetNames_PolarGraph_Angle()
        {
            List<string> names = new List<string>();

            int pos_in_file = 0;
            int count = m_raw_meas_cfg_data.Count;
            while (pos_in_file < count)
            {
                var first = m_raw_meas_cfg_data.First(ms => ms.Value.pos_in_file == pos_in_file);
                if (first.Value.id > MEAS_ID_NONE && first.Value.is_polar_angle)
                {
                    names.Add(first.Value.name);
                }
                pos_in_file++;
            }

            return names;
        }

        public List<string> GetNames_PolarGraph_Meas()
        {
            List<string> names = new List<string>();

            int pos_in_file = 0;
            int count = m_raw_meas_cfg_data.Count;
            while (pos_in_file < count)
            {
                var first = m_raw_meas_cfg_data.First(ms => ms.Value.pos_in_file == pos_in_file);
                if (first.Value.id > MEAS_ID_NONE && first.Value.is_polar_meas)
                {
                    names.Add(first.Value.name);
                }
                pos_in_file++;
            }

            return names;
        }

        /// <summary>
        /// Compares upper-cased names, so "power" matches "Power". Entries are scanned in ascending
        /// id order, so if two names differ only by case, the smaller id is returned.
        /// </summary>
        public int GetIdFromName(string name)
        { 
            foreach(KeyValuePair<int, PWR_MEAS_CFG_DATA> pair in m_raw_meas_cfg_data)
            {
                if (pair.Value.name.ToUpper() == name.ToUpper())
                {
                    return pair.Key;
                }
            }

            throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + name);
        }

        public string GetUnitFromName(string name)
        {
            int id = GetIdFromName(name);
            return GetMeasCfgDataFromId(id, true).units;
        }

        /// <summary>
        /// With error_if_not_found set to false, a missing id returns null instead of throwing.
        /// </summary>
        public PWR_MEAS_CFG_DATA GetMeasCfgDataFromId(int id, bool error_if_not_found = true)
        {
            PWR_MEAS_CFG_DATA meas_cfg;
            if (m_raw_meas_cfg_data.TryGetValue(id, out meas_cfg))
            {
                return meas_cfg;
            }

            if (error_if_not_found)
            {
                throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + id.ToString());
            }

            return null;
        }

        public string GetNameFromId(int id)
        {
            return GetMeasCfgDataFromId(id, true).name;
        }

        /// <summary>
        /// Example: dig_value 1234 with a divisor of 10 gives 123.4. The division is done in
        /// double, so a divisor of 0 gives infinity or NaN rather than an exception.
        /// </summary>
        public double GetRealValue(int id, long dig_value)
        {
            PWR_MEAS_CFG_DATA meas_cfg = GetMeasCfgDataFromId(id, true);
            return (double)dig_value / meas_cfg.divisor;
        }
        #endregion

        #region ReadFile
        /// <summary>
        /// Keyed by id, so it enumerates in ascending id order. ReadFile refuses duplicate ids.
        /// </summary>
        SortedList<int, PWR_MEAS_CFG_DATA> m_raw_meas_cfg_data = new SortedList<int, PWR_MEAS_CFG_DATA>();


        /// <summary>
        /// The using block disposes the reader when reading ends, including when ReadFile throws.
        /// </summary>
        private CPWRMeasMgr(Stream stream, string id_file)
        {
            using (CsvFileReader file_reader = new CsvFileReader(stream, ','))
            {
                ReadFile(file_reader, id_file);
            }
        }

        private CPWRMeasMgr(string cfg_file)
        {
            using (CsvFileReader file_reader = new CsvFileReader(cfg_file, ','))
            {
                ReadFile(file_reader, cfg_file);
            }
        }

        /// <summary>
        /// Rows with fewer than eight cells are skipped and do not advance pos_in_file. A row whose
        /// first cell begins with # is treated as a comment. A malformed number makes Convert
        /// throw, which aborts construction.
        /// </summary>
        private void ReadFile(CsvFileReader reader, string cfg_file)
        {
            int pos_in_file = 0;
            CsvRow rowcsv = new CsvRow();
            while (reader.ReadRow(rowcsv))
            {
                if((rowcsv.Count >= 8) && (rowcsv[0][0] != '#'))
                {
                    PWR_MEAS_CFG_DATA meas_cfg_data = new PWR_MEAS_CFG_DATA();
                    meas_cfg_data.id = Convert.ToInt32(rowcsv[0]);
                    meas_cfg_data.pos_in_file = pos_in_file;
                    meas_cfg_data.name = rowcsv[1];
                    meas_cfg_data.desc = rowcsv[2];
                    meas_cfg_data.units = rowcsv[3];
                    // Numeric columns are parsed with the invariant culture, so "0.5" reads the
                    // same in any locale. The id in column 0 is converted without an explicit
                    // culture.
                    meas_cfg_data.divisor = Convert.ToDouble(rowcsv[4], CultureInfo.InvariantCulture);
                    meas_cfg_data.dig_type = rowcsv[5];
                    meas_cfg_data.real_min = Convert.ToDouble(rowcsv[6], CultureInfo.InvariantCulture);
                    meas_cfg_data.real_max = Convert.ToDouble(rowcsv[7], CultureInfo.InvariantCulture);
                    meas_cfg_data.is_polar_angle = false;
                    meas_cfg_data.is_polar_meas = false;

                    // Column 8 is compared case-insensitively, and any value other than ANGLE or
                    // MEAS leaves both flags false.
                    if (rowcsv.Count >= 9)
                    {
                        if (rowcsv[8].ToUpper() == "ANGLE")
                        {
                            meas_cfg_data.is_polar_angle = true;
                        }
                        if (rowcsv[8].ToUpper() == "MEAS")
                        {
                            meas_cfg_data.is_polar_meas = true;
                        }
                    }

                    // A duplicate id throws with the id and the file name, and no further rows are
                    // read.
                    if (m_raw_meas_cfg_data.ContainsKey(meas_cfg_data.id))
                    {
                        throw new Exception(UserSoftware.MsgLocale.error_duplicate_id + " " + meas_cfg_data.id + " (" + cfg_file + ")");
                    }

                    // 現時点ではINT16とUINT16のみ対応
                    if (meas_cfg_data.dig_type != "INT16" &&
                        meas_cfg_data.dig_type != "UINT16")
                    {
                        throw new Exception("digital type is not INT16 or UINT16 in " + cfg_file);
                    }

                    m_raw_meas_cfg_data.Add(meas_cfg_data.id, meas_cfg_data);

                    pos_in_file++;
                }
            }
        }
        #endregion //ReadFile
    }
}
