/*
 * Presents a Bluetooth device supplied by the caller as a heart-rate meter. Connect hands the
 * device to OpenConnection, which subscribes to the device's events, connects it, marks the meter
 * connected and raises ev_connect. When the device reports that it is connected, a background task
 * looks up the heart-rate service and characteristic and turns on notifications. Each notification
 * is logged as hex; those from the measurement characteristic become a HEART_RATE_MSG that is
 * stored as LastMsg and raised through ev_hr_msg. Disconnect and Dispose both go through
 * ShutdownConnection, and every access to m_last_msg goes through lock(this).
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Ixrora.HeartRateMeter_Interfaces;
using Ixrora.BthDrv_Interfaces;

namespace Ixrora.HeartRateMeter_Bth
    {
    public class IxroraHeartRateMeter_BthDev : IDisposable, IIxroraHeartRateMeter
        {
        /// <summary>
        /// Both GUIDs use the Bluetooth base UUID form; the characteristic GUID is compared with
        /// each notification's UUID to decide whether the notification carries a measurement.
        /// </summary>
        Guid BTH_SERVICE_HEART_RATE                       = new Guid("0000180d-0000-1000-8000-00805f9b34fb");
        Guid BTH_CHARACTERISTIC_RECEIVE_HEART_RATE_MEASUREMENT  = new Guid("00002a37-0000-1000-8000-00805f9b34fb");

        public event dLog                       ev_log;
        public event dHeartRateMsg              ev_hr_msg;
        
        public event dConnect                   ev_connect;
        public event dDisconnect                ev_disconnect;

        /// <summary>
        /// Set by OpenConnection and cleared by ShutdownConnection, so it is null before the first
        /// Connect and after each completed shutdown.
        /// </summary>
        IBthDevice                              m_bth_device;

        /// <summary>
        /// Read without a lock by IsConnected, Connect, Disconnect and Dispose but written under
        /// lock(this); volatile keeps those unlocked reads current across threads.
        /// </summary>
        volatile bool                           m_device_is_connected;
        /// <summary>
        /// Stops a second notification-setup task from starting while one is running; the connected
        /// handler sets it, and the task's finally block, OpenConnection and ShutdownConnection
        /// clear it.
        /// </summary>
        bool                                    m_bth_configuring_notifications;

        /// <summary>
        /// Null until the first measurement arrives, and reset to null by OpenConnection when
        /// initialize_status is true.
        /// </summary>
        HEART_RATE_MSG                          m_last_msg;

        //=========================================================================================
        // ctor/dtor
        //=========================================================================================

        public IxroraHeartRateMeter_BthDev()
            {
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                // Shutdown runs only when a connection is recorded, so disposing a meter that was
                // never connected does nothing.
                if (m_device_is_connected)
                    {
                    Disconnect();
                    }
                }
            }

        //=========================================================================================
        //=========================================================================================

        public void Connect(IBthDevice bth_device)
            {
            string SOURCE_METHOD_NAME = "Connect";

            try
                {
                Log(SOURCE_METHOD_NAME + " to " + bth_device.BthDeviceName + " ...");

                // Connecting while already connected first tears down the previous device, and
                // ev_disconnect is raised for it because disable_events is false.
                if (m_device_is_connected)
                    {
                    ShutdownConnection(false);
                    }

                OpenConnection(bth_device);

                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (IxroraHeartRateMeterException ex)
                {
                // Only IxroraHeartRateMeterException is handled here; other exception types
                // rethrown by OpenConnection reach the caller. Clearing the flag makes IsConnected
                // report false after a handled failure.
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                m_device_is_connected = false;
                }
            }

        public void Disconnect()
            {
            string SOURCE_METHOD_NAME = "Disconnect";

            try
                {
                Log(SOURCE_METHOD_NAME + " ...");

                // With no recorded connection, Disconnect only logs.
                if (m_device_is_connected)
                    {
                    ShutdownConnection();
                    }

                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (IxroraHeartRateMeterException ex)
                {
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                // When we 'disconnect' we ignore the error(s) and return device to disconnected state
                }
            }

        public bool IsConnected()
            {
            return m_device_is_connected;
            }
        
        //=========================================================================================
        // Implementation
        //=========================================================================================

        public HEART_RATE_MSG LastMsg
            {
            get
                {
                // Takes the same lock that OpenConnection and the notification handler hold when
                // they write m_last_msg.
                lock (this)
                    {
                    return m_last_msg;
                    }
                }
            }

        //=========================================================================================
        // Implementation
        //=========================================================================================

        void Log(string text)
            {
            // Logging is skipped when nothing is subscribed; otherwise each text gets a newline
            // appended.
            if (ev_log != null)
                {
                ev_log(text + Environment.NewLine);
                }
            }

        /// <summary>
        /// Connect passes only the device, so the defaults apply: ev_connect is raised and LastMsg
        /// is reset. rate_hz appears only in the log text.
        /// </summary>
        void OpenConnection(IBthDevice bth_device, ushort rate_hz = 0, bool disable_events = false, bool initialize_status = true)
            {
            string SOURCE_METHOD_NAME = "OpenConnection";

            try
                {
                Log(SOURCE_METHOD_NAME + " device_name:" + bth_device.BthDeviceName + " rate_hz:" + rate_hz + " disable_events:" + disable_events + " initialize_status:" + initialize_status + " ...");

                m_bth_device = bth_device;

                // The handlers are attached before Connect so that a connected event raised while
                // Connect runs still reaches the setup handler.
                m_bth_device.BthCharacteristicNotified      += Bth_device_BthCharacteristicNotified;
                m_bth_device.BthDeviceConnected             += Bth_device_BthDeviceConnected;
                m_bth_device.BthDeviceDisconnected          += Bth_device_BthDeviceDisconnected;

                m_bth_device.Connect();

                lock (this)
                    {
                    m_device_is_connected = true;
                    m_bth_configuring_notifications = false;

                    if (initialize_status)
                        {
                        m_last_msg = null;
                        }
                    }

                if (!disable_events)
                    {
                    SendEventConnected();
                    }

                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (Exception ex)
                {
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                // On failure the handlers are detached again so the device no longer calls into
                // this object, and the exception is rethrown unchanged.
                if (m_bth_device != null)
                    {
                    m_bth_device.BthCharacteristicNotified      -= Bth_device_BthCharacteristicNotified;
                    m_bth_device.BthDeviceConnected             -= Bth_device_BthDeviceConnected;
                    m_bth_device.BthDeviceDisconnected          -= Bth_device_BthDeviceDisconnected;
                    }
                throw;
                }
            }

        void ShutdownConnection(bool disable_events = false, bool signal_lost = false)
            {
            string SOURCE_METHOD_NAME = "ShutdownConnection";

            try
                {
                Log(SOURCE_METHOD_NAME + " disable_events:" + disable_events + " signal_lost:" + signal_lost + " ...");

                // Unsubscribing first keeps events that the device raises during its own
                // Disconnect from reaching this object's handlers.
                m_bth_device.BthCharacteristicNotified      -= Bth_device_BthCharacteristicNotified;
                m_bth_device.BthDeviceConnected             -= Bth_device_BthDeviceConnected;
                m_bth_device.BthDeviceDisconnected          -= Bth_device_BthDeviceDisconnected;

                lock (this)
                    {
                    // The meter counts as disconnected before the device call, so a failure in
                    // m_bth_device.Disconnect still leaves IsConnected false.
                    m_device_is_connected = false;
                    m_bth_configuring_notifications = false;
                    }

                m_bth_device.Disconnect();
                // Cleared so that the next Connect attaches to a fresh device reference.
                m_bth_device = null;

                if (!disable_events)
                    {
                    SendEventDisconnected(signal_lost);
                    }

                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (IxroraHeartRateMeterException ex)
                {
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                // Rethrown after logging; Connect and Disconnect catch this type.
                throw;
                }
            }

        void SendEventConnected()
            {
            if (ev_connect != null)
                {
                ev_connect();
                }
            }

        void SendEventDisconnected(bool signal_lost = false)
            {
            if (ev_disconnect != null)
                {
                ev_disconnect(signal_lost);
                }
            }

        void _Sleep(int milliseconds)
            {
            // Blocks the calling thread until the driver's sleep task finishes; it needs
            // m_bth_device to be set.
            m_bth_device.BthDrv.SleepWithEvents(milliseconds).Wait();
            }

        //-------------------------------------------------------------------------------------------
        //-------------------------------------------------------------------------------------------
        #region Bluetooth Events

        void Bth_device_BthDeviceConnected(object sender, BthDeviceConnectEventArgs e)
            {
            string SOURCE_METHOD_NAME = "Bth_device_BthDeviceConnected";

            try
                {
                // Connected events that arrive while setup is already running are ignored.
                if (m_bth_configuring_notifications)
                    {
                    return;
                    }
                
                m_bth_configuring_notifications = true;

                // The service and characteristic lookups run on the thread pool, so this handler
                // returns at once; each lookup gets a timeout argument of 10 * 1000.
                Task.Run
                    (
                    () =>
                        {
                        try
                            {
                            IBthService service = m_bth_device.GetBthService(BTH_SERVICE_HEART_RATE, 10 * 1000);
                            // If the service or characteristic is missing, notifications are
                            // simply not enabled. Any exception is discarded, and the finally
                            // block clears the flag so a later connected event can retry.
                            if (service != null)
                                {
                                IBthCharacteristic characteristic = service.GetBthCharacteristic(BTH_CHARACTERISTIC_RECEIVE_HEART_RATE_MEASUREMENT, 10 * 1000);
                                if (characteristic != null)
                                    {
                                    characteristic.NotifyBthCharacteristic(true);
                                    }
                                }
                            }
                        catch (Exception)
                            {
                            }
                        finally
                            {
                            m_bth_configuring_notifications = false;
                            }
                        }                      
                    ); // Task.Run

                // This logs once the task has been queued, not once notifications are actually
                // enabled.
                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (Exception ex)
                {
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                }
            }

        void Bth_device_BthDeviceDisconnected(object sender, BthDeviceDisconnectEventArgs e)
            {
            string SOURCE_METHOD_NAME = "Bth_device_BthDeviceDisconnected";

            try
                {
                // Only logs. m_device_is_connected stays true and ev_disconnect is not raised when
                // the device itself reports a disconnect.
                Log(SOURCE_METHOD_NAME + " ok");
                }
            catch (Exception ex)
                {
                Log(SOURCE_METHOD_NAME + " failed " + ex.ToString());
                }
            }

        // Data is an (RXD) byte array.

        void Bth_device_BthCharacteristicNotified(object sender, BthCharacteristicNotifyEventArgs e)
            {
            // Every notification is logged with a local timestamp and its bytes in hex; for
            // example, bytes 6 and 72 become "06 48 ".
            StringBuilder sb = new StringBuilder(512);
            sb.AppendLine("<" + DateTime.Now.ToString("HH:mm:ss.ffffzzz") + ">");

            foreach (byte B in e.Data)
                {
                sb.Append(B.ToString("X2") + " ");
                }

            sb.AppendLine("");
            Log(sb.ToString());

            HEART_RATE_MSG msg;
            msg = null;

            // Notifications from other characteristics are logged but produce no message.
            if (e.BthCharacteristic.UuidBthCharacteristic == BTH_CHARACTERISTIC_RECEIVE_HEART_RATE_MEASUREMENT)
                {        
                DateTime timestamp = DateTime.Now; // Note: do this IMMEDIATELY
                msg = new HEART_RATE_MSG(e.Data, timestamp);
                }

            if (msg != null)
                {
                // The message is stored before the event is raised, so LastMsg already returns it
                // while handlers run.
                lock(this)
                    {
                    m_last_msg = msg;
                    }

                if (ev_hr_msg != null)
                    {
                    // Handlers run on whatever thread the device raises its notification on.
                    ev_hr_msg(msg);
                    }
                }
            }

        #endregion
        }
    }
