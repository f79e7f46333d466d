/*
 * Loads unit symbols from a comma-separated translation stream into a sorted dictionary and
 * converts numeric values between a fixed set of unit pairs. Initialize builds the shared instance
 * by reading the stream in the constructor, and Instance throws until that has happened. Symbol
 * lookups depend on the file, while conversions use hard-coded factors and do not touch the loaded
 * data.
 */
using Ixrora.SupportLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UserSoftware
{
    /// <summary>
    /// convert translation_id to string
    /// </summary>
    public class CParamUnitMgr
    {
        /// <summary> Instances </summary>
        private static CParamUnitMgr singleton;

        /// <summary>
        /// Initializes the instance with translation file
        /// </summary>
        public static void Initialize(Stream translation_stream, string translation_id_file)
        {
            // Calling again replaces the instance and its loaded symbols.
            singleton = new CParamUnitMgr(translation_stream, translation_id_file);
        }

        /// <summary> Gets singleton instance </summary>
        public static CParamUnitMgr Instance
        {
            get
            {
                if (singleton == null)
                {
                    throw new Exception(MsgLocale.error_class_not_initialized + " CParamUnitMgr");
                }

                return singleton;
            }
        }

        //---------------------------------------------------------
        public string GetSymbol_Translated(ID_PARAM_UNIT param_unit)
        {
            string param_unit_symbol = "";
            // The empty initial value is overwritten by TryGetValue; a unit listed in the file
            // without a symbol is present and returns an empty string rather than throwing.
            if (!m_list_param_unit_translation.TryGetValue(param_unit, out param_unit_symbol))
            {
                throw new Exception(MsgLocale.error_value_not_found + " param_unit=" + param_unit.ToString());
            }

            return param_unit_symbol;
        }

        //---------------------------------------------------------
        public double ConvertValue(double value, ID_PARAM_UNIT param_unit_from, ID_PARAM_UNIT param_unit_to)
        {
            // A target of NONE means no conversion, so the value passes through untouched whatever
            // the source unit.
            if ((param_unit_from == param_unit_to) || (param_unit_to == ID_PARAM_UNIT.NONE))
            {
                return value;
            }
            else if (param_unit_from == ID_PARAM_UNIT.METRES)
            {
                if (param_unit_to == ID_PARAM_UNIT.FEET)
                {
                    // For example 1000 metres gives 3280.8 feet.
                    return value * 3.2808;
                }
                else if (param_unit_to == ID_PARAM_UNIT.KILOMETRES)
                {
                    return value / 1000.0;
                }
                else if (param_unit_to == ID_PARAM_UNIT.MILES)
                {
                    // Metres go straight to miles: 10000 m gives 6.2137.
                    return value * 0.00062137;
                }
            }
            else if (param_unit_from == ID_PARAM_UNIT.METRES_PER_SECOND)
            {
                if (param_unit_to == ID_PARAM_UNIT.KILOMETRES_PER_HOUR)
                {
                    // For example 10 m/s gives 36 km/h.
                    return value * 3.6;
                }
                else if (param_unit_to == ID_PARAM_UNIT.MILES_PER_HOUR)
                {
                    return value * 2.236936;
                }
            }
            else if (param_unit_from == ID_PARAM_UNIT.DEGREES_CELSIUS)
            {
                if (param_unit_to == ID_PARAM_UNIT.DEGREES_FAHRENHEIT)
                {
                    // For example 20 degrees Celsius gives 20 * 1.8 + 32 = 68.
                    return value * 1.8 + 32.0;
                }
            }
            else if (param_unit_from == ID_PARAM_UNIT.KILOGRAMS)
            {
                if (param_unit_to == ID_PARAM_UNIT.POUNDS)
                {
                    return value * 2.2046;
                }
            }
            else if (param_unit_from == ID_PARAM_UNIT.POUNDS)
            {
                if (param_unit_to == ID_PARAM_UNIT.KILOGRAMS)
                {
                    // Uses the same factor as the kilogram branch, so a round trip returns the
                    // start value up to floating-point rounding.
                    return value / 2.2046;
                }
            }
            else if (param_unit_from == ID_PARAM_UNIT.WATTS_PER_KILOGRAM)
            {
                if (param_unit_to == ID_PARAM_UNIT.WATTS_PER_POUND)
                {
                    // Per-kilogram to per-pound divides by the factor: 4 W/kg gives about 1.814
                    // W/lb.
                    return value / 2.2046;
                }
            }

            // Any pair without a branch ends here, including feet to metres, km/h to m/s and a
            // source of NONE with a real target.
            throw new Exception(MsgLocale.error_value_not_found + " param_unit_from=" + param_unit_from.ToString() + " param_unit_to=" + param_unit_to.ToString());
        }

        /*--------------------------------------------------------------------------*/
        private SortedDictionary<ID_PARAM_UNIT, String> m_list_param_unit_translation = new SortedDictionary<ID_PARAM_UNIT, String>();

        /*-------------------------------------------------------------------------*/
        private CParamUnitMgr(Stream translation_stream, string translation_id_file)
        {
            using (var reader = new CsvFileReader(translation_stream, ','))
            {
                ReadFile(reader, translation_id_file);
            }
        }

        /// <summary>
        /// Reads tanslation file
        /// </summary>
        void ReadFile(CsvFileReader reader, string cfg_file)
        {
            try
            {
                List<ID_PARAM_UNIT> list_param_unit = Enum.GetValues(typeof(ID_PARAM_UNIT)).Cast<ID_PARAM_UNIT>().ToList();

                CsvRow row = new CsvRow();
                while (reader.ReadRow(row))
                {
                    // Rows of one or two cells are accepted; longer rows are ignored entirely
                    // rather than truncated.
                    if ((row.Count == 1) || (row.Count == 2))
                    {
                        if (row[0][0] != '#') // comment line
                        {
                            string param_unit_str = row[0];
                            // A one-cell row registers the unit with an empty symbol.
                            string param_unit_symbol = (row.Count == 2) ? row[1] : "";

                            foreach (ID_PARAM_UNIT param_unit in list_param_unit)
                            {
                                if (param_unit.ToString() == param_unit_str)
                                {
                                    // The first row for a unit wins; later duplicates are skipped.
                                    if (this.m_list_param_unit_translation.ContainsKey(param_unit))
                                    {
                                        break;
                                    }

                                    this.m_list_param_unit_translation.Add(param_unit, param_unit_symbol);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are rethrown with the file name appended, keeping the original as the
                // inner exception.
                throw new Exception(ex.Message + " (" + cfg_file + ")", ex);
            }
        }
    }
}
