/*
 * Loads a platform-specific Bluetooth driver assembly on demand and scans for nearby devices
 * through it. GetBthDrv picks the driver file from the runtime and the Windows version. It loads
 * the driver into a separate AppDomain on the first call and returns the cached driver afterwards.
 * UnloadBthDrv disposes the driver and unloads that domain, so the next GetBthDrv loads it again.
 * Both scan methods start a scan and poll the discovered devices until the timeout, return the
 * strongest matching device, and stop scanning once it has started.
 */
using Ixrora.SupportLib;
using Ixrora.BthDrv_Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace UserSoftware
{
    class BthMgr
    {
        #region Singleton
        /// <summary>
        /// Must run before Instance is used.
        /// </summary>
        public static void Initialize()
        {
            m_singleton = new BthMgr();
        }

        public static bool IsInitialized()
        {
            if (m_singleton == null)
            {
                return false;
            }

            return true;
        }

        public static BthMgr Instance
        {
            get
            {
                if (m_singleton == null)
                {
                    throw new Exception(MsgLocale.error_class_not_initialized + " BthMgr");
                }

                return m_singleton;
            }
        }

        private static BthMgr m_singleton = null;
        #endregion //Singleton

        #region Public_method
        /// <summary>
        /// The file name is recomputed on every call but only used when no driver is loaded. Once a
        /// driver is cached, it is returned whatever the name would now be.
        /// </summary>
        public IBthDrv GetBthDrv()
        {
            string bth_drv_file = "Ixrora.BthDrv_Windows_win10.exe";

            if (OS.IsRunningOnMono())
            {
                bth_drv_file = "Ixrora.BthDrv_Mac.exe";
            }
            else
            {
                // The 1703 driver is chosen only when ProductName contains "10" and ReleaseId is
                // at least 1703. Otherwise the plain Windows 10 file is kept, including when
                // ReleaseId is absent and the default "0" applies. Example: 1607 keeps the
                // default, while 1809 switches.
                string ProductName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", "").ToString();
                int ReleaseId = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "0").ToString());

                if (ProductName != "" && ProductName.Contains("10"))
                {
                    if (ReleaseId >= 1703)
                    {
                        bth_drv_file = "Ixrora.BthDrv_Windows_win10.1703.exe";
                    }
                }
            }

            if (m_bth_drv == null)
            {
                _LoadBthDrv(bth_drv_file);
            }

            // Reached when the loaded assembly has no class implementing IBthDrv.
            if (m_bth_drv == null)
            {
                throw new Exception(string.Format(MsgLocale.BthMgr_err_bth_drv_not_loaded, bth_drv_file));
            }

            return m_bth_drv;
        }

        public void UnloadBthDrv()
        {
            _UnloadBthDrv();
        }

        //
        // 与えられた条件を満たしていればScan停止
        //  scanしていた装置を返す。
        //
        public IBthDevice ScanForDeviceInpower(uint device_sn, int timeout_msec)
        {
            // Obtained outside the try, so a failed driver load throws without calling
            // StopScanningForDevices.
            IBthDrv bth_drv = this.GetBthDrv();

            try
            {

                Guid power_sensor_service_uuid = new Guid("00001818-0000-1000-8000-00805f9b34fb");

                List<string> keywords = new List<string>();
                List<string> keywords1 = new List<string>();

                keywords.Add("INpower");
                keywords.Add("INspider");

                // A serial of 0 accepts any serial. Otherwise the name must also contain "_"
                // followed by the decimal serial: for 1234, "INpower_1234" matches but
                // "INspider_5678" does not.
                if (device_sn != 0)
                {
                    keywords1.Add("_" + device_sn.ToString());
                }

                bth_drv.StartScanningForDevices(power_sensor_service_uuid);

                DateTime start_time = DateTime.Now;
                // A timeout of 0 or less skips the loop, so the scan is started, stopped and null
                // is returned.
                while (DateTime.Now.Subtract(start_time).TotalMilliseconds < timeout_msec)
                {
                    // Each round calls SleepWithEvents(500) before looking, then fetches and
                    // re-sorts the discovered list afresh.
                    bth_drv.SleepWithEvents(500);

                    //
                    // RSSI -dbmの降順でソート
                    //
                    List<IBthDevice> discovered_bth_devices = bth_drv.GetDiscoveredBthDevices();

                    discovered_bth_devices.Sort(new CompareByRssi());
                    foreach (IBthDevice bth_device in discovered_bth_devices)
                    {
                        bool found = false;

                        // Family names are matched as case-insensitive substrings. Once one family
                        // matches, the serial check alone decides, and the loop ends either way.
                        foreach(string keyword in keywords)
                        { 
                            if (bth_device.BthDeviceName.ToUpper().Contains(keyword.ToUpper()))
                            { 
                                if (keywords1.Count == 0)
                                {
                                    found = true;
                                    break;
                                }
                                else
                                {
                                    foreach(string keyword1 in keywords1)
                                    {
                                        if (bth_device.BthDeviceName.ToUpper().Contains(keyword1.ToUpper()))
                                        {
                                            found = true;
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }
                        }

                        if (found)
                        { 
                            return bth_device;
                        }
                    }
                }


                return null;
            }
            finally
            {
                // Runs on every exit from the try: a match, a timeout or an exception.
                bth_drv.StopScanningForDevices();
            }
        }

        //
        // 与えられた条件を満たしていればScan停止
        //  scanしていた装置を返す。
        //
        public IBthDevice ScanForDeviceFirst(Guid scan_uuid_service, List<string> device_names, int timeout_msec)
        { 
            // Unlike ScanForDeviceInpower, a name must equal one of device_names apart from case.
            // Devices form the outer loop, so the strongest matching device wins whatever the
            // order of device_names.
            IBthDrv bth_drv = this.GetBthDrv();

            try
            {
                bth_drv.StartScanningForDevices(scan_uuid_service);

                DateTime start_time = DateTime.Now;
                while (DateTime.Now.Subtract(start_time).TotalMilliseconds < timeout_msec)
                {
                    bth_drv.SleepWithEvents(500);


                    //
                    // RSSI -dbmの降順でソート
                    //
                    List<IBthDevice> discovered_bth_devices = bth_drv.GetDiscoveredBthDevices();

                    discovered_bth_devices.Sort(new CompareByRssi());

                    foreach (IBthDevice bth_device in discovered_bth_devices)
                    {
                        foreach(string dev_name in device_names)
                        { 
                            if (bth_device.BthDeviceName.ToUpper() == dev_name.ToUpper())
                            { 
                                return bth_device;
                            }
                        }
                    }
                }


                return null;
            }
            finally
            {
                bth_drv.StopScanningForDevices();
            }
        }

        #endregion //Public_method

        #region inner_clas
        public class CompareByRssi : IComparer<IBthDevice>
        {
            /// <summary>
            /// A higher RSSI sorts first: -40 dBm against -70 dBm returns -1, which puts -40 first.
            /// When either value is null, the pair compares as equal.
            /// </summary>
            public int Compare(IBthDevice x, IBthDevice y)
            {
                if (x.BthDeviceRssi_dbm < y.BthDeviceRssi_dbm && (x.BthDeviceRssi_dbm != null && y.BthDeviceRssi_dbm != null))
                {
                    return 1; // yを先に表示する、降順
                }
                else if (x.BthDeviceRssi_dbm > y.BthDeviceRssi_dbm && (x.BthDeviceRssi_dbm != null && y.BthDeviceRssi_dbm != null))
                {
                    return -1; // xを先に表示する、降順
                }
                else
                {
                    return 0; //無変更
                }
            }
        }

        #endregion //inner_class

        #region Private_variable
        /// <summary>
        /// Remembers the domain the driver assembly was loaded into, so _UnloadBthDrv can unload
        /// it.
        /// </summary>
        AppDomain my_domain;
        IBthDrv m_bth_drv;
        #endregion

        #region Private_method
        private BthMgr()
        {
        }

        void _LoadBthDrv(string bth_drv_file)
        {
            // A new domain is created on each load, and _UnloadBthDrv releases it.
            my_domain = AppDomain.CreateDomain("MyDomain");

            // AssemblyNameを持つAssemblyインスタンスを生成する
            string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, bth_drv_file));
            // The path is resolved against the application's base directory, so the driver exe
            // must sit next to the program.
            AssemblyName assembly_name = AssemblyName.GetAssemblyName(path);

            Assembly assembly = my_domain.Load(assembly_name);

            // Assemblyから型を収得する
            m_bth_drv = null;

            // The first class found that implements IBthDrv is created through its parameterless
            // constructor. If there is none, m_bth_drv stays null and GetBthDrv throws.
            foreach (Type t in assembly.GetTypes())
            {
                if (t.IsClass && t.GetInterfaces().Contains(typeof(IBthDrv)))
                {
                    m_bth_drv = (IBthDrv)Activator.CreateInstance(t);
                    break;
                }
            }
        }

        /// <summary>
        /// Disposes the driver only if it implements IDisposable, then unloads the domain and
        /// forces a collection. Each step has its own null check, so with nothing loaded only
        /// GC.Collect runs.
        /// </summary>
        private void _UnloadBthDrv()
        {
            if (m_bth_drv != null)
            {
                var disposable_bth_drv = m_bth_drv as IDisposable;
                if (disposable_bth_drv != null)
                {
                    disposable_bth_drv.Dispose();
                }

                m_bth_drv = null;
            }

            if (my_domain != null)
            {
                AppDomain.Unload(my_domain);
                my_domain = null;
            }

            GC.Collect();
        }
        #endregion
    }
}
