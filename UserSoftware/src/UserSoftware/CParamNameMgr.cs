/*
 * Loads display names for parameter groups and parameters from a comma-separated translation
 * stream and answers lookups by enum value. Initialize builds the single shared instance, and its
 * constructor reads every row once into two sorted dictionaries, one keyed by group and one by
 * parameter. Instance must be used for all lookups and throws until Initialize has run. A fixed
 * table, independent of the file, maps each listed group to its ordered parameters. Lookup methods
 * throw rather than return a default when a key is absent.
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
    public class CParamNameMgr
    {
        /// <summary> Instances </summary>
        private static CParamNameMgr singleton = null;

        /// <summary>
        /// Initializes the instance with translation file
        /// </summary>
        public static void Initialize(Stream translation_stream, string translation_id_file)
        {
            // Each call replaces the shared instance with a fresh one built from the given stream,
            // so names loaded earlier are dropped; the file name is only used to tag read errors.
            singleton = new CParamNameMgr(translation_stream, translation_id_file);
        }

        /// <summary> Gets singleton instance </summary>
        public static CParamNameMgr Instance
        {
            get
            {
                // Reading before Initialize fails here with a locale error message rather than
                // returning null.
                if (singleton == null)
                {
                    throw new Exception(MsgLocale.error_class_not_initialized + " CParamName");
                }

                return singleton;
            }
        }

        /// <summary>gets all params group name</summary>
        public List<ID_PARAM_GROUP_NAME> GetAllParamGroupName()
        {
            // Lists every declared group value, whether or not the file supplied a translation for
            // it, so asking for the translated name of a listed group can still hit the not-found
            // exception.
            return Enum.GetValues(typeof(ID_PARAM_GROUP_NAME)).Cast<ID_PARAM_GROUP_NAME>().ToList();
        }

        /// <summary>gets params name per group</summary>
        public List<ID_PARAM_NAME> GetParamNamePerGroup(ID_PARAM_GROUP_NAME param_group_name)
        {
            // Linear search over the fixed group table; the first entry for the group wins.
            foreach (PARAM_PER_GROUP pair in m_list_param_per_group)
            {
                if (pair.param_group_name == param_group_name)
                {
                    // Returns a new list, so callers can modify it without altering the shared
                    // table.
                    return pair.list_param_name.ToList();
                }
            }

            // Reached for any group with no entry in the table, such as a group value present in
            // the enum but not in the table.
            throw new Exception(MsgLocale.error_value_not_found + " param_group_name=" + param_group_name.ToString());
        }

        //---------------------------------------------------------
        public string GetParamGroupName_Translated(ID_PARAM_GROUP_NAME param_group_name)
        {
            CParamNameMgr.TRANSLATION_DATA translation = null;
            // Only groups whose GROUP_ row appeared in the file are present; a missing one throws
            // instead of falling back to the enum name.
            if (!m_list_param_group_name_translation.TryGetValue(param_group_name, out translation))
            {
                throw new Exception(MsgLocale.error_value_not_found + " param_group_name=" + param_group_name.ToString());
            }

            // Returns the second column of the matching row as read, without trimming.
            return translation.name_long;
        }

        public string GetParamName_Translated(ID_PARAM_NAME param_name)
        {
            CParamNameMgr.TRANSLATION_DATA translation = null;
            if (!m_list_param_name_translation.TryGetValue(param_name, out translation))
            {
                throw new Exception(MsgLocale.error_value_not_found + " param_name=" + param_name.ToString());
            }

            return translation.name_long;
        }

        /// <summary>
        /// Gives the third column when the row had exactly three columns, otherwise the long name,
        /// as decided in ReadFile.
        /// </summary>
        public string GetParamName_short_Translated(ID_PARAM_NAME param_name)
        {
            CParamNameMgr.TRANSLATION_DATA translation = null;
            if (!m_list_param_name_translation.TryGetValue(param_name, out translation))
            {
                throw new Exception(MsgLocale.error_value_not_found + " param_name=" + param_name.ToString());
            }

            return translation.name_short;
        }

        /*--------------------------------------------------------------------------*/
        private struct PARAM_PER_GROUP
        {
            public ID_PARAM_GROUP_NAME param_group_name;
            public ID_PARAM_NAME[] list_param_name;
        }

        /*--------------------------------------------------------------------------*/
        private class TRANSLATION_DATA
        {
            public string name_long;
            public string name_short;
        }

        private SortedDictionary<ID_PARAM_GROUP_NAME, TRANSLATION_DATA> m_list_param_group_name_translation = new SortedDictionary<ID_PARAM_GROUP_NAME, TRANSLATION_DATA>();
        private SortedDictionary<ID_PARAM_NAME, TRANSLATION_DATA> m_list_param_name_translation = new SortedDictionary<ID_PARAM_NAME, TRANSLATION_DATA>();
        /// <summary>
        /// Static grouping used by GetParamNamePerGroup; the order of each array is the order
        /// callers receive. A parameter belongs to a group only through this table, never through
        /// the translation file.
        /// </summary>
        private List<PARAM_PER_GROUP> m_list_param_per_group = new List<PARAM_PER_GROUP>
        {
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.CADENCE,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.CADENCE, ID_PARAM_NAME.CADENCE_AVG, ID_PARAM_NAME.CADENCE_LAP } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.CALORIES,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.CALORIES } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.DISTANCE,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.DISTANCE, ID_PARAM_NAME.DISTANCE_LAP } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.ELEVATION,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.ELEVATION, ID_PARAM_NAME.GRADE, ID_PARAM_NAME.ASCENT, ID_PARAM_NAME.DESCENT } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.GENERAL,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.TIME_OF_DAY } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.HEART_RATE,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.HEART_RATE, ID_PARAM_NAME.HR_PERCENTHRR, ID_PARAM_NAME.HR_PERCENTMAX,
                        ID_PARAM_NAME.HR_AVG, ID_PARAM_NAME.HR_AVG_PERCENTHRR, ID_PARAM_NAME.HR_AVG_PERCENTMAX,
                        ID_PARAM_NAME.HR_LAP, ID_PARAM_NAME.HR_LAP_PERCENTHRR, ID_PARAM_NAME.HR_LAP_PERCENTMAX, ID_PARAM_NAME.HR_ZONE } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.POWER,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.POWER, ID_PARAM_NAME.POWER_PERCENTFTP,
                        ID_PARAM_NAME.POWER_3S_AVG, ID_PARAM_NAME.POWER_10S_AVG, ID_PARAM_NAME.POWER_30S_AVG,
                        ID_PARAM_NAME.POWER_AVG, ID_PARAM_NAME.POWER_LAP, ID_PARAM_NAME.POWER_IF, ID_PARAM_NAME.POWER_NP,
                        ID_PARAM_NAME.POWER_TSS, ID_PARAM_NAME.POWER_WATTSPERKG, ID_PARAM_NAME.POWER_ZONE,
                        ID_PARAM_NAME.BALANCE, ID_PARAM_NAME.BALANCE_AVG, ID_PARAM_NAME.BALANCE_LAP,
                        ID_PARAM_NAME.TORQUE_EFFECTIVENESS, ID_PARAM_NAME.PEDAL_SMOOTHNESS } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.OCA,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.OCA, ID_PARAM_NAME.OCA_AVG, ID_PARAM_NAME.OCA_LAP,
                        ID_PARAM_NAME.OCP, ID_PARAM_NAME.OCP_AVG, ID_PARAM_NAME.OCP_LAP } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.SPEED,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.SPEED, ID_PARAM_NAME.SPEED_AVG, ID_PARAM_NAME.SPEED_LAP } },
            new PARAM_PER_GROUP{ param_group_name = ID_PARAM_GROUP_NAME.TIMER,
                list_param_name = new ID_PARAM_NAME[] { ID_PARAM_NAME.TIME, ID_PARAM_NAME.TIME_LAP, ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_NAME.LAPS } },
        };

        /// <summary>
        /// Prepended to a group enum name to form its key in the first column, so group CADENCE is
        /// read from a row keyed GROUP_CADENCE. It is read during ReadFile, so a change only
        /// affects instances built afterwards.
        /// </summary>
        public static String GROUP_PREFIX = "GROUP_";

        /// <summary>
        /// Constructor 
        /// </summary>
        private CParamNameMgr(Stream translation_stream, string translation_id_file)
        {
            // The whole stream is parsed in the constructor, so an instance exists only if reading
            // succeeded.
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
                // Enum member lists are built once per file rather than once per row.
                List<ID_PARAM_GROUP_NAME> list_param_group_name = Enum.GetValues(typeof(ID_PARAM_GROUP_NAME)).Cast<ID_PARAM_GROUP_NAME>().ToList();
                List<ID_PARAM_NAME> list_param_name = Enum.GetValues(typeof(ID_PARAM_NAME)).Cast<ID_PARAM_NAME>().ToList();

                CsvRow row = new CsvRow();
                while (reader.ReadRow(row))
                {
                    if ((row.Count >= 2) && (row[0][0] != '#')) // comment line
                    {
                        string param = row[0];
                        string name_long = row[1];
                        // The short name falls back to the long name when the third column is
                        // missing or more columns follow; for example a row CADENCE,Cadence gives
                        // Cadence for both. Only the short name is trimmed.
                        string name_short = (row.Count == 3) ? row[2] : name_long;
                        name_short = name_short.Trim();

                        foreach (ID_PARAM_GROUP_NAME param_group_name in list_param_group_name)
                        {
                            // A row keyed GROUP_SPEED matches group SPEED here; rows matching no
                            // enum name are skipped silently.
                            if (param == (GROUP_PREFIX + param_group_name.ToString()))
                            {
                                // Duplicate keys keep the first row read; later rows for the same
                                // group are ignored instead of throwing from Add.
                                if (this.m_list_param_group_name_translation.ContainsKey(param_group_name))
                                {
                                    break;
                                }

                                TRANSLATION_DATA translation = new TRANSLATION_DATA();
                                translation.name_long = name_long;
                                translation.name_short = name_short;
                                this.m_list_param_group_name_translation.Add(param_group_name, translation);
                                break;
                            }
                        }

                        // Checked independently of the group loop, so the same row is also
                        // compared against every parameter name.
                        foreach (ID_PARAM_NAME param_name in list_param_name)
                        {
                            if (param == param_name.ToString())
                            {
                                if (this.m_list_param_name_translation.ContainsKey(param_name))
                                {
                                    break;
                                }

                                TRANSLATION_DATA translation = new TRANSLATION_DATA();
                                translation.name_long = name_long;
                                translation.name_short = name_short;
                                this.m_list_param_name_translation.Add(param_name, translation);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or parse error is rethrown with the file name appended to the message,
                // keeping the original as the inner exception.
                throw new Exception(ex.Message + " (" + cfg_file + ")", ex);
            }
        }

    }
}
