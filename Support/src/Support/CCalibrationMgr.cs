/*
 * Loads calibration parameter definitions from comma-separated rows into one process-wide
 * instance, and keeps two value tables keyed by the same ids: one for values read back and one for
 * values to write. One of the Initialize overloads must run before Instance is used, or Instance
 * throws. Each Initialize call parses afresh and replaces the previous instance. Parsing fills the
 * definition table and seeds both value tables in one pass, so every loaded id starts with an
 * entry in each. Lookups that find nothing throw instead of returning a default.
 */
using Ixrora.SupportLib;
using System;
using System.Collections.Generic;
using System.IO;


namespace Support {
    public class CCalibrationMgr {
        public struct CAL_CFG_TYPE {
            public int id;
            public string name;
            public string desc;
            public bool is_hex;

            public Int64 def_value;
            public Int64 min_value;
            public Int64 max_value;
            /// <summary>
            /// The is_limit_min and is_limit_max flags are true only when their optional column is
            /// present and non-empty; otherwise the paired limit value stays zero and means
            /// nothing.
            /// </summary>
            public bool is_limit_min;
            public Int64 limit_min_value;
            public bool is_limit_max;
            public Int64 limit_max_value;
        }

        public struct CAL_VALUE {
            public int id;
            public bool is_valid;
            public Int64 value; // Use signed int because some values are negative. 
        }

        private SortedList<int, CAL_CFG_TYPE> m_cal_types = new SortedList<int, CAL_CFG_TYPE>();
        /// <summary>
        /// m_set_val starts each id at def_value with is_valid false; m_get_val starts each id at 0
        /// with is_valid false.
        /// </summary>
        private SortedList<int, CAL_VALUE> m_set_val = new SortedList<int, CAL_VALUE>();
        private SortedList<int, CAL_VALUE> m_get_val = new SortedList<int, CAL_VALUE>();
        private static CCalibrationMgr singleton;
        public static void Initialize(Stream stream, string id_file) {
            singleton = new CCalibrationMgr(stream, id_file);
        }
        public static void Initialize(string cfg_file) {
            singleton = new CCalibrationMgr(cfg_file);
        }
        public static bool IsInitialized() {
            if (singleton == null) {
                return false;
            }
            return true;
        }
        public static CCalibrationMgr Instance {
            get {
                if (singleton == null) {
                    throw new Exception(SupportMsgLocale.error_class_not_initialized + " CCalibrationMgr");
                }
                return singleton;
            }
        }

        /// <summary>
        /// Names come back in ascending id order, because SortedList enumerates by key.
        /// </summary>
        public List<string> GetCalNames() {
            List<string> cal_name = new List<string>();
            foreach (KeyValuePair<int, CAL_CFG_TYPE> t in m_cal_types) {
                cal_name.Add(t.Value.name);
            }
            return cal_name;
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive matching; if two rows share a name, the lowest id
        /// wins.
        /// </summary>
        public int GetIdFromCalName(string name) {
            foreach (KeyValuePair<int, CAL_CFG_TYPE> t in m_cal_types) {
                if (t.Value.name == name) {
                    return t.Key;
                }
            }
            throw new Exception(SupportMsgLocale.error_value_not_found + " " + name);
        }
        public CAL_CFG_TYPE GetCalTypeFromId(int id) {
            CAL_CFG_TYPE val;
            if (m_cal_types.TryGetValue(id, out val)) {
                return val;
            }
            throw new Exception(SupportMsgLocale.error_value_not_found + " " + id.ToString());
        }

        public CAL_VALUE Get_GetValue(int id) {
            CAL_VALUE val;
            if (m_get_val.TryGetValue(id, out val)) {
                return val;
            }
            throw new Exception(SupportMsgLocale.error_value_not_found + " " + id.ToString());
        }

        /// <summary>
        /// Indexer assignment adds the id when absent, so unlike the getters this never throws and
        /// can store ids that have no definition; Set_SetValue behaves the same way.
        /// </summary>
        public void Set_GetValue(int id, CAL_VALUE value) {
            m_get_val[id] = value;
        }

        public CAL_VALUE Get_SetValue(int id) {
            CAL_VALUE val;
            if (m_set_val.TryGetValue(id, out val)) {
                return val;
            }
            throw new Exception(SupportMsgLocale.error_value_not_found + " " + id.ToString());
        }

        public void Set_SetValue(int id, CAL_VALUE value) {
            m_set_val[id] = value;
        }

        // Some values cannot be read, find which ones are they
        public bool IsWriteOnly(int id) {
            // Only id 200 is reported as write-only; the loaded definitions are not consulted.
            switch (id) {
            case 200:
                return true;
            default:
                return false;
            }
        }

        #region Private
        /// <summary>
        /// id_file serves only as the label in the duplicate-id error, since a stream carries no
        /// file name.
        /// </summary>
        private CCalibrationMgr(Stream stream, string id_file) {
            using (CsvFileReader reader = new CsvFileReader(stream, ',')) {
                ReadFile(reader, id_file);
            }
        }
        private CCalibrationMgr(string cfg_file) {
            using (CsvFileReader reader = new CsvFileReader(cfg_file, ',')) {
                ReadFile(reader, cfg_file);
            }
        }
        /// <summary>
        /// Rows with fewer than seven columns are skipped without error.
        /// </summary>
        private void ReadFile(CsvFileReader reader, string cfg_file) {
            CsvRow row = new CsvRow();
            while (reader.ReadRow(row)) {
                if (row.Count >= 7) {
                    // The first character of the first column is read directly, so that column
                    // must be non-empty.
                    if (row[0][0] != '#') { // Is this a comment
                        CAL_CFG_TYPE cal_type = new CAL_CFG_TYPE();
                        cal_type.id = System.Convert.ToInt32(row[0]);
                        cal_type.name = row[1];
                        cal_type.desc = row[2];
                        // Convert.ToBoolean accepts "true" or "false" in any letter case; any
                        // other text throws FormatException.
                        cal_type.is_hex = Convert.ToBoolean(row[3]);
                        // Convert.ToInt32 confines these values to the 32-bit range even though
                        // the fields are Int64; larger text throws OverflowException.
                        cal_type.def_value = Convert.ToInt32(row[4]);
                        cal_type.min_value = Convert.ToInt32(row[5]);
                        cal_type.max_value = Convert.ToInt32(row[6]);

                        cal_type.is_limit_min = false;
                        // For example, the row "5,gain,x,false,10,0,100,,50" gives is_limit_min
                        // false and is_limit_max true with limit_max_value 50.
                        if (row.Count >= 8) {
                            if (row[7].Length > 0) {
                                cal_type.is_limit_min = true;
                                cal_type.limit_min_value = Convert.ToInt32(row[7]);
                            }
                        }
                        cal_type.is_limit_max = false;
                        if (row.Count >= 9) {
                            if (row[8].Length > 0) {
                                cal_type.is_limit_max = true;
                                cal_type.limit_max_value = Convert.ToInt32(row[8]);
                            }
                        }

                        // A duplicate aborts the whole load. Initialize assigns singleton only
                        // after construction succeeds, so the earlier instance stays in place.
                        if (m_cal_types.ContainsKey(cal_type.id)) {
                            throw new Exception(SupportMsgLocale.error_duplicate_id + " " + cal_type.id + " (" + cfg_file + ")");
                        }

                        // Add data
                        m_cal_types.Add(cal_type.id, cal_type);

                        //add empty values with ID from cal_types
                        CAL_VALUE c_val = new CAL_VALUE();
                        c_val.id = cal_type.id;
                        c_val.is_valid = false;
                        c_val.value = 0;
                        // The duplicate check above guarantees this id is new, so these Add calls
                        // cannot collide.
                        m_get_val.Add(c_val.id, c_val);

                        //add empty values with ID from cal_types
                        CAL_VALUE s_val = new CAL_VALUE();
                        s_val.id = cal_type.id;
                        s_val.is_valid = false;
                        s_val.value = cal_type.def_value;
                        m_set_val.Add(s_val.id, s_val);
                    }
                }
            }
        }
        #endregion Private
    }
}
