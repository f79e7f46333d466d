/*
 * Keeps seven settings sections in memory and stores each one in Settings under its own key. The
 * first read of Instance creates the manager and runs Load, which reads every section and stores
 * defaults for any section that comes back null or throws. Every getter and setter copies the
 * section by serializing it to XML and reading it back. So the cached object is never the one a
 * caller holds. The nested classes give the shape each section has in XML, plus small lookup
 * helpers for sensors, warning messages and web sign-ins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace UserSoftware
{
    /// <summary>
    /// The app's settings, one section per property. A section read from here is the caller's own
    /// copy: it is changed and then assigned back, which stores it (Settings, as XML). Sections
    /// never stored before start with their defaults.
    /// </summary>
    public class CfgDataMgr
    {
        /// <summary>
        /// Null until Instance is first read; after that it holds the one manager that every caller
        /// shares.
        /// </summary>
        private static CfgDataMgr singleton = null;

        /// <summary> Gets singleton instance; the first access loads every section </summary>
        public static CfgDataMgr Instance
        {
            get
            {
                // Creating and loading happen together only on this first read; later reads return
                // the same object without reading Settings again.
                if (singleton == null)
                {
                    singleton = new CfgDataMgr();
                    singleton.Load();
                }
                return singleton;
            }
        }

        /// <summary>
        /// Each key is the Settings entry of one section; after a key is renamed, values stored
        /// under the old key are no longer read.
        /// </summary>
        private const string KEY_RIDE = "CfgRide";
        private const string KEY_SENSORS = "CfgSensors";
        private const string KEY_SYSTEM = "CfgSystem";
        private const string KEY_USER_PROFILE = "CfgUserProfile";
        private const string KEY_HISTORY = "CfgHistory";
        private const string KEY_WARNING_MESSAGES = "CfgWarningMessages";
        private const string KEY_WEB_UPLOAD = "CfgWebUpload";

        /// <summary>
        /// The cached sections; the getters and setters never hand these objects out, only XML
        /// copies of them.
        /// </summary>
        private Cfg_Ride m_cfg_ride;
        private Cfg_Sensors m_cfg_sensors;
        private Cfg_System m_cfg_system;
        private Cfg_User_Profile m_cfg_user_profile;
        private Cfg_History m_cfg_history;
        private Cfg_Warning_Messages m_cfg_warning_messages;
        private Cfg_Web_Upload m_cfg_web_upload;

        /// <summary> Reads every section from the settings, storing the defaults of those not found </summary>
        public void Load()
        {
            // Ride and user profile start from GetDefault, which fills in a first page and profile
            // values; the other sections start from the field initializers of a new instance.
            // Calling Load again re-reads Settings and replaces all seven cached sections.
            m_cfg_ride = LoadSection(KEY_RIDE, Cfg_Ride.GetDefault);
            m_cfg_sensors = LoadSection(KEY_SENSORS, () => new Cfg_Sensors());
            m_cfg_system = LoadSection(KEY_SYSTEM, () => new Cfg_System());
            m_cfg_user_profile = LoadSection(KEY_USER_PROFILE, Cfg_User_Profile.GetDefault);
            m_cfg_history = LoadSection(KEY_HISTORY, () => new Cfg_History());
            m_cfg_warning_messages = LoadSection(KEY_WARNING_MESSAGES, () => new Cfg_Warning_Messages());
            m_cfg_web_upload = LoadSection(KEY_WEB_UPLOAD, () => new Cfg_Web_Upload());
        }

        public Cfg_Ride CfgRide
        {
            // Each read makes a new copy, so a caller who reads CfgRide twice, edits the first
            // copy and assigns the second one back stores the unedited values.
            get { return Copy(m_cfg_ride); }
            // SaveSection stores and caches a copy of value, so changes made to value afterwards
            // reach neither the cache nor Settings until it is assigned again.
            set { m_cfg_ride = SaveSection(KEY_RIDE, value); }
        }

        public Cfg_Sensors CfgSensors
        {
            get { return Copy(m_cfg_sensors); }
            set { m_cfg_sensors = SaveSection(KEY_SENSORS, value); }
        }

        public Cfg_System CfgSystem
        {
            get { return Copy(m_cfg_system); }
            set { m_cfg_system = SaveSection(KEY_SYSTEM, value); }
        }

        public Cfg_User_Profile CfgUserProfile
        {
            get { return Copy(m_cfg_user_profile); }
            set { m_cfg_user_profile = SaveSection(KEY_USER_PROFILE, value); }
        }

        public Cfg_History CfgHistory
        {
            get { return Copy(m_cfg_history); }
            set { m_cfg_history = SaveSection(KEY_HISTORY, value); }
        }

        public Cfg_Warning_Messages CfgWarninggMessages
        {
            get { return Copy(m_cfg_warning_messages); }
            set { m_cfg_warning_messages = SaveSection(KEY_WARNING_MESSAGES, value); }
        }

        public Cfg_Web_Upload CfgWebUpload
        {
            get { return Copy(m_cfg_web_upload); }
            set { m_cfg_web_upload = SaveSection(KEY_WEB_UPLOAD, value); }
        }

        /// <summary>
        /// Works for any section class; get_default is called only when nothing usable was read.
        /// </summary>
        private static T LoadSection<T>(string key, Func<T> get_default) where T : class
        {
            // Starts as null so that a read that leaves it untouched counts as not found.
            T section = null;
            try
            {
                Settings.LoadSettingsValue<T>(null, key, ref section);
            }
            catch (Exception)
            {
                // An unreadable section (e.g. from an older version) starts again from its defaults.
                section = null;
            }
            // Reached both when the key is absent and after the catch above; the defaults are
            // stored at once, so the next start reads them back instead of building them again.
            if (section == null)
            {
                section = SaveSection(key, get_default());
            }
            return section;
        }

        /// <summary>
        /// Stores a copy, not section itself, and returns that copy, so the cache and Settings get
        /// the same object while the caller's object stays separate.
        /// </summary>
        private static T SaveSection<T>(string key, T section) where T : class
        {
            T stored = Copy(section);
            Settings.SaveSettingsValue<T>(stored, key);
            return stored;
        }

        /// <summary>
        /// Deep copy by XML round trip: only what the serializer writes survives, so a member
        /// marked XmlIgnore comes back at its initializer value unless another member carries it,
        /// as param_values_si_stored does for param_values_si.
        /// </summary>
        private static T Copy<T>(T section) where T : class
        {
            return section.SerializeToXml<T>().DeserializeFromXml<T>();
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_Ride
        {
            public Cfg_Auto_Pause AutoPause = new Cfg_Auto_Pause();
            public Cfg_Ride_Pages RidePages = new Cfg_Ride_Pages();

            /// <summary> One page with every data field, auto-pause off </summary>
            public static Cfg_Ride GetDefault()
            {
                // Builds one enabled page named by formatting the localized page name with 1 (Page
                // 1 in English), holding the default names for RidePageDesignHelper.MAX_PARAMS
                // fields.
                var cfg = new Cfg_Ride();
                cfg.RidePages.list_pages.Add(new Cfg_Ride_Page_Item()
                {
                    is_enabled = true,
                    page_name = string.Format(MsgLocale.frm_training_page_setup_page_name, 1),
                    param_names = RidePageDesignHelper.GetDefaultPageParamNames(RidePageDesignHelper.MAX_PARAMS),
                });
                return cfg;
            }
        }

        public class Cfg_Auto_Pause
        {
            public bool auto_pause_enabled;
            public bool when_stoped_enabled;
        }

        public class Cfg_Ride_Pages
        {
            public List<Cfg_Ride_Page_Item> list_pages = new List<Cfg_Ride_Page_Item>();
        }

        public class Cfg_Ride_Page_Item
        {
            public bool is_enabled;
            public string page_name = "";
            public List<ID_PARAM_NAME> param_names = new List<ID_PARAM_NAME>();
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_Sensors
        {
            public enum SENSOR_TYPE
            {
                NONE,
                UNKNOWN,
                HEART_RATE,
                POWER_METER_ROTOR_2INPOWER,
                POWER_METER_ROTOR_INPOWERDM,
                POWER_METER_ROTOR_INSPIDER,
            }

            public List<Cfg_Sensors_Item> Sensors = new List<Cfg_Sensors_Item>();

            public List<Cfg_Sensors_Item> GetCfgPowerRateSensors()
            {
                // Power meters are the three POWER_METER_ROTOR types; items of type NONE or
                // UNKNOWN are returned by neither this filter nor the heart-rate one. Both return
                // new lists, so removing items from a result leaves Sensors unchanged.
                return Sensors.Where(x => x.sensor_type == SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER ||
                                          x.sensor_type == SENSOR_TYPE.POWER_METER_ROTOR_INPOWERDM ||
                                          x.sensor_type == SENSOR_TYPE.POWER_METER_ROTOR_INSPIDER).ToList();
            }

            public List<Cfg_Sensors_Item> GetCfgHearRateSensors()
            {
                return Sensors.Where(x => x.sensor_type == SENSOR_TYPE.HEART_RATE).ToList();
            }
        }

        public class Cfg_Sensors_Item
        {
            public string bluetooth_name = "";
            public string bluetooth_address = "";
            /// <summary>
            /// NONE until a type is set, which keeps a new item out of both sensor filters.
            /// </summary>
            public Cfg_Sensors.SENSOR_TYPE sensor_type = Cfg_Sensors.SENSOR_TYPE.NONE;
            public string serial_number = "";
            public string user_device_name = "";
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_System
        {
            public METRIC_SYSTEM Metrics = METRIC_SYSTEM.INTERNATIONAL;
            /// <summary> Culture name of the user interface </summary>
            public string Language = "en";
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_User_Profile
        {
            public string UserName = "";
            /// <summary> In the user's weight unit </summary>
            public int UserWeight;
            public int UserFtp;
            public int UserMaxHr;
            public int UserRestingPulses;
            /// <summary> Zones in % of FTP </summary>
            public Cfg_User_Profile_Zones UserPowerZones = new Cfg_User_Profile_Zones();
            /// <summary> Zones in % of the maximum heart rate </summary>
            public Cfg_User_Profile_Zones UserHrZones = new Cfg_User_Profile_Zones();

            public static Cfg_User_Profile GetDefault()
            {
                var cfg = new Cfg_User_Profile();
                // Weight is in the user's unit, and FTP is in watts as the power zones use it.
                cfg.UserWeight = 70;
                cfg.UserFtp = 200;
                cfg.UserMaxHr = 190;
                cfg.UserRestingPulses = 60;
                // Eight limits give seven power zones: 0–55, 55–75, 75–90, 90–105, 105–120,
                // 120–150 and 150–1000 % of FTP.
                cfg.UserPowerZones = Cfg_User_Profile_Zones.FromLimits(0, 55, 75, 90, 105, 120, 150, 1000);
                // Six limits give five heart-rate zones, from 0–60 up to 90–100 % of the maximum.
                cfg.UserHrZones = Cfg_User_Profile_Zones.FromLimits(0, 60, 70, 80, 90, 100);
                return cfg;
            }
        }

        public class Cfg_User_Profile_Zones
        {
            public List<Cfg_User_Profile_Zone_Item> list_zones = new List<Cfg_User_Profile_Zone_Item>();

            /// <summary> Zones 1, 2, ... between consecutive limits; neighbours share a limit </summary>
            public static Cfg_User_Profile_Zones FromLimits(params int[] limits)
            {
                var zones = new Cfg_User_Profile_Zones();
                // n limits give n−1 zones, and fewer than two limits give an empty list. The
                // limits are not sorted, so limits given out of rising order give zones whose min
                // is above their max.
                for (int i = 0; i + 1 < limits.Length; i++)
                {
                    zones.list_zones.Add(new Cfg_User_Profile_Zone_Item() { zone_id = i + 1, min = limits[i], max = limits[i + 1] });
                }
                return zones;
            }
        }

        public class Cfg_User_Profile_Zone_Item
        {
            public int zone_id;
            public int min;
            public int max;
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_History
        {
            public Cfg_History_Files HistoryFiles = new Cfg_History_Files();
        }

        public class Cfg_History_Files
        {
            public List<Cfg_History_File_Item> list_files = new List<Cfg_History_File_Item>();
        }

        public class Cfg_History_File_Item
        {
            public class Cfg_History_File_Data
            {
                public string file_name = "";
                public RECORDING_FILE_TYPE file_type;
            }

            public List<Cfg_History_File_Data> files = new List<Cfg_History_File_Data>();
            public List<WEB_NAME> files_uploaded_to = new List<WEB_NAME>();
            public RECORDING_MODE recording_mode;

            /// <summary> The training summary, in SI units </summary>
            [XmlIgnore]
            public List<CParamValue> param_values_si = new List<CParamValue>();

            /// <summary> param_values_si as the settings store it </summary>
            [XmlArray("param_values_si")]
            public Cfg_Param_Value[] param_values_si_stored
            {
                // Converts each value for writing, so every Copy of a history section rebuilds
                // these values twice.
                get { return param_values_si.Select(Cfg_Param_Value.From).ToArray(); }
                // Called when reading back from XML; it replaces the whole list rather than adding
                // to it.
                set { param_values_si = value.Select(x => x.ToParamValue()).ToList(); }
            }
        }

        /// <summary> A stored CParamValueDouble or CParamValueDateTime </summary>
        public class Cfg_Param_Value
        {
            public ID_PARAM_NAME param_name;
            public ID_PARAM_UNIT param_unit;
            public int num_values;
            public bool is_date_time;
            /// <summary>
            /// Only the pair that matches is_date_time is set; the other pair stays null.
            /// </summary>
            public double? double_value1;
            public double? double_value2;
            public DateTime? date_time_value1;
            public DateTime? date_time_value2;

            public static Cfg_Param_Value From(CParamValue param_value)
            {
                var stored = new Cfg_Param_Value() { param_name = param_value.ParamName, param_unit = param_value.ParamUnit, num_values = param_value.NumValues };
                // Anything that is not a CParamValueDateTime is cast to CParamValueDouble, so only
                // these two kinds can be stored.
                if (param_value is CParamValueDateTime date_time_value)
                {
                    stored.is_date_time = true;
                    stored.date_time_value1 = date_time_value.Value1;
                    stored.date_time_value2 = date_time_value.Value2;
                }
                else
                {
                    var double_value = (CParamValueDouble)param_value;
                    stored.double_value1 = double_value.Value1;
                    stored.double_value2 = double_value.Value2;
                }
                return stored;
            }

            public CParamValue ToParamValue()
            {
                // is_date_time picks the type to rebuild; it defaults to false, so an item without
                // the flag comes back as a double value.
                if (is_date_time)
                {
                    return new CParamValueDateTime(param_name, param_unit, num_values) { Value1 = date_time_value1, Value2 = date_time_value2 };
                }
                return new CParamValueDouble(param_name, param_unit, num_values) { Value1 = double_value1, Value2 = double_value2 };
            }
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_Warning_Messages
        {
            public class Cfg_Warning_Message_Item
            {
                public string msg_id = "";
                public bool show_again;
            }

            public List<Cfg_Warning_Message_Item> list_messages = new List<Cfg_Warning_Message_Item>();

            /// <summary> A message is shown until the user turns it off </summary>
            public bool GetShowAgain(string msg_id)
            {
                // Takes the first item with this id; since SetShowAgain updates an existing item
                // instead of adding another, each id appears once as long as items are added only
                // there.
                var item = list_messages.Find(x => x.msg_id == msg_id);
                return (item == null) ? true : item.show_again;
            }

            public void SetShowAgain(string msg_id, bool show_again)
            {
                // An unknown id gets a new item, so turning a message off the first time adds one
                // entry.
                var item = list_messages.Find(x => x.msg_id == msg_id);
                if (item == null)
                {
                    item = new Cfg_Warning_Message_Item() { msg_id = msg_id };
                    list_messages.Add(item);
                }
                item.show_again = show_again;
            }
        }

        //------------------------------------------------------------------------------------------
        public class Cfg_Web_Upload
        {
            public List<Cfg_Web_Upload_Item> list_items = new List<Cfg_Web_Upload_Item>();

            /// <summary> The sign-in of a web service; an empty one when the user never signed in </summary>
            public Cfg_Web_Upload_Item GetItem(WEB_NAME web_name)
            {
                // The empty item returned when none is found is not added to list_items; it is
                // stored only if passed to SetItem.
                var item = list_items.Find(x => x.web_name == web_name);
                return item ?? new Cfg_Web_Upload_Item() { web_name = web_name };
            }

            public void SetItem(Cfg_Web_Upload_Item item)
            {
                // Removing every item with the same web_name before adding keeps at most one per
                // service; the item replaced moves to the end of the list.
                list_items.RemoveAll(x => x.web_name == item.web_name);
                list_items.Add(item);
            }
        }

        public class Cfg_Web_Upload_Item
        {
            public WEB_NAME web_name;
            public string oauth_token = "";
            public string refresh_token = "";
            public DateTime? expiration_date;
        }
    }
}
