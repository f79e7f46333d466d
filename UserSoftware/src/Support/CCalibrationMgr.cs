/*
 * Loads calibration definitions from a CSV stream into one shared instance and keeps two value
 * tables keyed by the same ids: values read back (get) and values to write (set). Initialize must
 * run before Instance is used, or Instance throws. Each accepted row adds one definition, a get
 * entry marked invalid with value 0, and a set entry marked invalid that holds the row's default.
 * Callers then look up definitions by id or name and replace values through the Set_ methods.
 */
using Ixrora.SupportLib;
using System;
using System.Collections.Generic;

namespace Support
{
    public class CCalibrationMgr
    {
        /// <summary>
        /// Null until Initialize succeeds; a later Initialize call replaces it with a freshly
        /// loaded instance.
        /// </summary>
        private static CCalibrationMgr  singleton;

        /// <summary>
        /// One definition row; limit_min_value and limit_max_value only carry data when the
        /// matching is_limit flag is true, otherwise they stay 0.
        /// </summary>
        public struct CAL_CFG_TYPE
        {
            public int      id;
            public string   name;
            public string   desc;
            public bool     is_hex;
            public long     def_value;
            public long     min_value;
            public long     max_value;
            public bool     is_limit_min;
            public long     limit_min_value;
            public bool     is_limit_max;
            public long     limit_max_value;
        }

        /// <summary>
        /// is_valid tells a real value apart from the initial placeholder that loading puts in both
        /// tables.
        /// </summary>
        public struct CAL_VALUE
        {
            public int  id;
            public bool is_valid;
            public Int64 value;
        }


        //////////////////////////////////////////
        //
        //  Static Functions
        //
        //////////////////////////////////////////

        public static void Initialize(System.IO.Stream stream, string id_file)
        {
            // The constructor reads the whole stream first, so if parsing throws, singleton keeps
            // its previous value (null on the first call).
            singleton = new CCalibrationMgr(stream, id_file);
        }

        public static bool IsInitialized()
        {
            if(singleton == null)
            {
                return false;
            }
            return true;
        }

        public static CCalibrationMgr Instance
        {
            get
            {
                if(singleton == null)
                {
                    throw new Exception(UserSoftware.MsgLocale.error_class_not_initialized + " CCalibrationMgr");
                }

                return singleton;
            }
        }

        //////////////////////////////////////////
        //
        //  Object Functions
        //
        //////////////////////////////////////////

        public System.Collections.Generic.List<string> GetCalNames()
        {
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();

            // SortedDictionary enumerates in ascending key order, so names come out ordered by id,
            // not by their order in the file.
            foreach(var hdl in m_cal_types)
            {
                ret.Add(hdl.Value.name);
            }

            return ret;
        }
        
        public int GetIdFromCalName(string name)
        {
            // Linear scan; loading does not reject repeated names, so if a name repeats, the entry
            // with the lowest id is returned.
            foreach(var hdl in m_cal_types)
            {
                if(hdl.Value.name == name)
                {
                    return hdl.Key;
                }
            }

            throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + name);
        }

        public CAL_CFG_TYPE GetCalTypeFromId(int id)
        {
            CAL_CFG_TYPE    ret;
            if(m_cal_types.TryGetValue(id, out ret))
            {
                return ret;
            }

            throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + id.ToString());
        }


        /// <summary>
        /// CAL_VALUE is a struct, so the caller gets a copy; a change only takes effect after it is
        /// passed back through Set_GetValue.
        /// </summary>
        public CAL_VALUE Get_GetValue(int id)
        {
            CAL_VALUE    ret;
            if( m_get_val.TryGetValue( id, out ret ) )
            {
                return ret;
            }

            throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + id.ToString());
        }

        public void Set_GetValue(int id, CAL_VALUE value)
        {
            // The indexer overwrites an existing entry or adds a new one, so ids not loaded from
            // the file can also be stored here.
            m_get_val[id] = value;
        }

        public CAL_VALUE Get_SetValue(int id)
        {
            CAL_VALUE    ret;
            if( m_set_val.TryGetValue( id, out ret ) )
            {
                return ret;
            }
            
            throw new Exception(UserSoftware.MsgLocale.error_value_not_found + " " + id.ToString());
        }

        public void Set_SetValue(int id, CAL_VALUE value)
        {
            m_set_val[id] = value;
        }

        public bool IsWriteOnly(int id)
        {
            // Id 200 is the only id reported as write-only; every other id returns false.
            if(id == 200)
            {
                return true;
            }

            return false;
        }

        //////////////////////////////////////////////////////////////////
        // Private Data
        //////////////////////////////////////////////////////////////////

        private System.Collections.Generic.SortedDictionary<int, CAL_CFG_TYPE> m_cal_types = new System.Collections.Generic.SortedDictionary<int, CAL_CFG_TYPE>();
        private System.Collections.Generic.SortedDictionary<int, CAL_VALUE>   m_set_val = new System.Collections.Generic.SortedDictionary<int, CAL_VALUE>();
        private System.Collections.Generic.SortedDictionary<int, CAL_VALUE>   m_get_val = new System.Collections.Generic.SortedDictionary<int, CAL_VALUE>();

        //////////////////////////////////////////////////////////////////
        // Private Functions
        //////////////////////////////////////////////////////////////////

        private CCalibrationMgr(System.IO.Stream stream, string id_file)
        {
            using(var csvfile = new CsvFileReader(stream, ','))
            {
                ReadFile(csvfile, id_file);
            }
        }

        private void ReadFile(CsvFileReader reader, string cfg_file)
        {
            // A single row object is refilled by each ReadRow call.
            CsvRow row = new CsvRow();

            // Rows with fewer than seven fields are skipped without error.
            while(reader.ReadRow(row))
            {
                //  Comment Lines are for documentation in the file
                if((row.Count >= 7) && ( row[0][0] != '#' ))
                {
                    var cfg     = new CAL_CFG_TYPE();


                    // Example row "5,Gain,text,false,10,0,100" gives id 5, default 10, range 0 to
                    // 100, no limits. The numeric columns are parsed as 32-bit ints and widened to
                    // long, and a bad number or boolean throws from Convert.
                    cfg.id      = Convert.ToInt32(row[0]);
                    cfg.name    = row[1];
                    cfg.desc    = row[2];
                    cfg.is_hex  = Convert.ToBoolean(row[3]);

                    cfg.def_value  = Convert.ToInt32(row[4]);
                    cfg.min_value  = Convert.ToInt32(row[5]);
                    cfg.max_value  = Convert.ToInt32(row[6]);

                    cfg.is_limit_min  = false;
                    // An optional eighth field turns on the lower limit; if it is missing or
                    // empty, the flag stays false.
                    if( (row.Count >= 8) && (row[7].Length > 0) )
                    {
                        cfg.is_limit_min     = true;
                        cfg.limit_min_value  = Convert.ToInt32(row[7]);
                    }

                    cfg.is_limit_max  = false;
                    if( (row.Count >= 9) && (row[8].Length > 0) )
                    {
                        cfg.is_limit_max     = true;
                        cfg.limit_max_value = Convert.ToInt32(row[8]);
                    }

                    // A repeated id aborts the whole load; cfg_file is used only to name the file
                    // in this message.
                    if(m_cal_types.ContainsKey(cfg.id) == true)
                    {
                        throw new Exception(UserSoftware.MsgLocale.error_duplicate_id + " " + cfg.id + " ("+ cfg_file + ")");
                    }

                    // The id check above keeps these Add calls from throwing, because all three
                    // tables get the same keys.
                    m_cal_types.Add(cfg.id, cfg);

                    {
                        var getval  = new CAL_VALUE();

                        getval.id = cfg.id;
                        getval.is_valid = false;
                        getval.value    = 0;

                        m_get_val.Add(getval.id, getval);
                    }

                    {
                        var setval  = new CAL_VALUE();

                        setval.id = cfg.id;
                        setval.is_valid = false;
                        // The set entry already holds the default value, but it stays marked
                        // invalid until a caller stores a value.
                        setval.value    = cfg.def_value;

                        m_set_val.Add(setval.id, setval);
                    }
                }
            }
        }
    }
}
