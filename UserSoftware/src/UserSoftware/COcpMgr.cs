using System;
using System.Collections.Generic;
using Support;
using Ixrora.SupportLib;

namespace UserSoftware
{
    /// <summary>
    /// Controlas las posibles calibraciones OCP
    /// </summary>
    public class COcpMgr
    {
        public const string OCP_NAME_PREFIX = "OCP";
        public struct OCP_CFG_DATA
        {
            public int id;
            public string name;
            public double center_value;
            public double range_min;
            public double range_max;
        }

        public static readonly int FIRST_ID = 1;

        //parameters
        private List<OCP_CFG_DATA> m_ocp_cfg_data = new List<OCP_CFG_DATA>();

        //single instance for start
        private static COcpMgr singleton = null;

        /// <summary>
        /// Initalizes a new instance
        /// </summary>
        public static void Initialize()
        {
            singleton = new COcpMgr();
        }

        /// <summary>
        /// True if class has been initialized
        /// </summary>
        public static bool IsInitialized()
        {
            if (singleton == null) return false;
            return true;
        }

        /// <summary>
        /// Returns ref to singleton instance
        /// </summary>
        public static COcpMgr Instance
        {
            get
            {
                if (singleton == null) throw new Exception(MsgLocale.error_class_not_initialized + " COcpMgr");
                return singleton;
            }
        }

        private COcpMgr()
        {
            // The centres are 6.5 apart and each range is ±4, so neighbouring ranges overlap by
            // 1.5, for example 79.5–81 lies in both OCP 1 and OCP 2.
            m_ocp_cfg_data.Add(new OCP_CFG_DATA() { id = FIRST_ID, name = "OCP 1", center_value = 77, range_min = 73, range_max = 81 });
            m_ocp_cfg_data.Add(new OCP_CFG_DATA() { id = FIRST_ID + 1, name = "OCP 2", center_value = 83.5, range_min = 79.5, range_max = 87.5 });
            m_ocp_cfg_data.Add(new OCP_CFG_DATA() { id = FIRST_ID + 2, name = "OCP 3", center_value = 90, range_min = 86, range_max = 94 });
            m_ocp_cfg_data.Add(new OCP_CFG_DATA() { id = FIRST_ID + 3, name = "OCP 4", center_value = 96.5, range_min = 92.5, range_max = 100.5 });
            m_ocp_cfg_data.Add(new OCP_CFG_DATA() { id = FIRST_ID + 4, name = "OCP 5", center_value = 103, range_min = 99, range_max = 107 });
        }

        /// <summary>
        /// Returns all ocps
        /// </summary>
        public List<OCP_CFG_DATA> GetAll()
        {
            // Returns the internal list itself, so callers can change the presets.
            return m_ocp_cfg_data;
        }

        /// <summary>
        /// Returns the ocp near a certain range
        /// </summary>
        public OCP_CFG_DATA? GetNearestOcp(double oca)
        {
            // 9999 is the starting distance, so a value further than that from every centre
            // matches nothing.
            double min_diff = 9999;
            OCP_CFG_DATA? data = null;

            foreach (OCP_CFG_DATA ocp in m_ocp_cfg_data)
            {
                double diff = Math.Abs(oca - ocp.center_value);
                // The comparison is strict, so at a tie the lower id wins, for example 80.25 maps
                // to OCP 1.
                if(diff < min_diff)
                {
                    min_diff = diff;
                    data = ocp;
                }
              }

            //check if out of range
            if(data != null)
            {
                // A value below 73, above 107 or otherwise outside the nearest preset's range
                // returns null, for example 72 returns null even though OCP 1 is nearest.
                if (oca < data.Value.range_min || oca > data.Value.range_max)
                {
                    data = null;
                }
            }
            return data;
        }

        /// <summary>
        /// The OCP position of an angle: the preset id at a preset's centre, in between linearly
        /// (for example 80.25 gives 1.5), and beyond the first and last presets along their
        /// neighbouring step.
        /// </summary>
        public double GetOcp(double oca)
        {
            int inx = 0;
            while (inx < m_ocp_cfg_data.Count - 2 && oca > m_ocp_cfg_data[inx + 1].center_value) inx++;
            OCP_CFG_DATA low = m_ocp_cfg_data[inx];
            OCP_CFG_DATA high = m_ocp_cfg_data[inx + 1];
            return low.id + (high.id - low.id) * (oca - low.center_value) / (high.center_value - low.center_value);
        }

        /// <summary>
        /// An OCP position to the nearest half step, for example 2.3 gives 2.5.
        /// </summary>
        public double RoundOcp(double ocp)
        {
            return Math.Round(ocp * 2, MidpointRounding.AwayFromZero) / 2;
        }
    }
}
