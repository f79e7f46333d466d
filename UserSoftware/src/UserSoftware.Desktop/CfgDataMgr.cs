using System;
using System.Collections.Generic;
using System.IO;
using Ixrora.BikePowerMeter_Interfaces;

namespace UserSoftware
{
    /// <summary>
    /// The desktop's settings, kept in CGlobal.CFG_FILE (cfg_data.xml, beside the working
    /// directory) and written with defaults when that file is missing. Each section is handed out
    /// as a copy: callers edit it and give it back through the setter, which saves the file.
    /// </summary>
    public class CfgDataMgr
    {
        #region Sections
        public class Cfg_PWR_Data
        {
            public POWER_MODEL power_model = POWER_MODEL.POWER_MODEL_Unknown;
            public CConnectionStatusMgr.CONNECTION_CommType comm_type = CConnectionStatusMgr.CONNECTION_CommType.COMMTYPE_ANTPLUS;
            public uint power_sn = 0;
        }

        public class Cfg_Setup_Data
        {
            public bool is_log_enabled = false;
        }

        public class Cfg_Basic_Training_Data
        {
        }

        public enum Cfg_Advanced_Training_Data_GraphType { LINEAR, POLAR }

        /// <summary>
        /// meas_id is a CPWRMeasMgr id (0 = none).
        /// </summary>
        public class Cfg_Advanced_Training_Data_Item
        {
            public bool is_meas_selected;
            public int meas_id;
        }

        /// <summary>
        /// Each list holds one item per slot (CGlobal.PWR_FREQ_ADVACED_meas_max): two fast-data
        /// slots, then the slow-data ones. In the polar list the first two are the angle and the
        /// magnitude.
        /// </summary>
        public class Cfg_Advanced_Training_Data
        {
            public Cfg_Advanced_Training_Data_GraphType graph_type = Cfg_Advanced_Training_Data_GraphType.LINEAR;
            public List<Cfg_Advanced_Training_Data_Item> linear_meas_list = new List<Cfg_Advanced_Training_Data_Item>();
            public List<Cfg_Advanced_Training_Data_Item> polar_meas_list = new List<Cfg_Advanced_Training_Data_Item>();
        }

        public class Cfg_Documentation_Item
        {
            public string url_name;
            public string url_link;
        }

        public class Cfg_Documentation
        {
            public List<Cfg_Documentation_Item> url_list = new List<Cfg_Documentation_Item>();
        }

        /// <summary>
        /// The file's root element.
        /// </summary>
        public class Cfg_Data
        {
            public Cfg_PWR_Data pwr_data = new Cfg_PWR_Data();
            public Cfg_Setup_Data setup_data = new Cfg_Setup_Data();
            public Cfg_Basic_Training_Data basic_training_data = new Cfg_Basic_Training_Data();
            public Cfg_Advanced_Training_Data advanced_training_data;
            public Cfg_Documentation documentation_data;
        }
        #endregion

        #region Singleton
        public static CfgDataMgr Instance
        {
            get
            {
                if (singleton == null) singleton = new CfgDataMgr();
                return singleton;
            }
        }

        private static CfgDataMgr singleton = null;
        #endregion

        private Cfg_Data m_cfg_data;

        private CfgDataMgr()
        {
            if (File.Exists(CGlobal.CFG_FILE))
            {
                m_cfg_data = File.ReadAllText(CGlobal.CFG_FILE).DeserializeFromXml<Cfg_Data>();
            }
            else
            {
                m_cfg_data = new Cfg_Data();
            }
            // Sections missing from an older file get their defaults.
            if (m_cfg_data.advanced_training_data == null) m_cfg_data.advanced_training_data = DefaultAdvancedTrainingData();
            if (m_cfg_data.documentation_data == null) m_cfg_data.documentation_data = DefaultDocumentationData();
            Save();
        }

        public Cfg_PWR_Data CfgPwrData
        {
            get { return Copy(m_cfg_data.pwr_data); }
            set { m_cfg_data.pwr_data = Copy(value); Save(); }
        }

        public Cfg_Setup_Data CfgSetupData
        {
            get { return Copy(m_cfg_data.setup_data); }
        }

        public Cfg_Basic_Training_Data CfgBasicTrainingData
        {
            get { return Copy(m_cfg_data.basic_training_data); }
        }

        public Cfg_Advanced_Training_Data CfgAdvancedTrainingData
        {
            get { return Copy(m_cfg_data.advanced_training_data); }
            set { m_cfg_data.advanced_training_data = Copy(value); Save(); }
        }

        public Cfg_Documentation CfgDocumentationData
        {
            get { return Copy(m_cfg_data.documentation_data); }
        }

        /// <summary>
        /// Edits a copy of the advanced-training set-up in its dialog; OK stores and saves it.
        /// </summary>
        public bool EditAdvancedTrainingData()
        {
            using (frm_edit_cfg_data_advanced_training frm = new frm_edit_cfg_data_advanced_training())
            {
                frm.CfgAdvancedTrainingData = CfgAdvancedTrainingData;
                frm.ShowWindow(MainForm.Instance);
                if (!frm.DialogResult_) return false;
                CfgAdvancedTrainingData = frm.CfgAdvancedTrainingData;
                return true;
            }
        }

        private void Save()
        {
            File.WriteAllText(CGlobal.CFG_FILE, m_cfg_data.SerializeToXml());
        }

        private static T Copy<T>(T section) where T : class
        {
            return section.SerializeToXml().DeserializeFromXml<T>();
        }

        /// <summary>
        /// Ids that every raw_meas_cfg table holds: linear shows the torque and the crank angle fast
        /// and power, cadence, OCA and balance slow; polar draws the torque against the crank angle.
        /// </summary>
        private static Cfg_Advanced_Training_Data DefaultAdvancedTrainingData()
        {
            Cfg_Advanced_Training_Data data = new Cfg_Advanced_Training_Data();
            int[] linear_ids = { 2, 1, 5, 6, 8, 7 };
            int[] polar_ids = { 1, 2, 5, 6, 8, 7 };
            for (int i = 0; i < CGlobal.PWR_FREQ_ADVACED_meas_max; i++)
            {
                data.linear_meas_list.Add(new Cfg_Advanced_Training_Data_Item() { is_meas_selected = true, meas_id = linear_ids[i] });
                data.polar_meas_list.Add(new Cfg_Advanced_Training_Data_Item() { is_meas_selected = true, meas_id = polar_ids[i] });
            }
            return data;
        }

        /// <summary>
        /// The owner lists the manuals in cfg_data.xml; the default entry is a placeholder.
        /// </summary>
        private static Cfg_Documentation DefaultDocumentationData()
        {
            Cfg_Documentation data = new Cfg_Documentation();
            data.url_list.Add(new Cfg_Documentation_Item() { url_name = "User manual", url_link = "https://example.com/user-manual" });
            return data;
        }
    }
}
