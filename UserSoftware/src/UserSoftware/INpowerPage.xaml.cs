/*
 * Connects to a power meter found over Bluetooth by its serial number, sends it reset and download
 * commands, and uploads a firmware image embedded in the assembly. Log text from the meter goes to
 * OnAntLog, which writes it to a log file and adds it to a queue. The refresh timer empties that
 * queue into the events editor on the main thread, and both sides lock on the page so they never
 * touch the queue at the same moment. A connect first tears down any earlier session, then
 * subscribes to the new meter and connects it, and only after that opens the log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using Ixrora.SupportLib.XamarinForms.DependencyServices;

using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Bth;

using Plugin.Geolocator;

using FileMode = Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode;
using FileAccess = Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess;

namespace UserSoftware
{
    public partial class INpowerPage : ContentPage, IxroraBikePowerMeter_FwLoadProgressEvents
    {

        /// <summary>
        /// Gate checked by OnAntLog. While it is false, meter log text is dropped rather than
        /// queued. A firmware load clears it, and both the load's finally block and every connect
        /// set it again.
        /// </summary>
        private bool m_log_enabled = true;
        /// <summary>
        /// Queue of log text waiting to be shown. OnAntLog fills it from the meter's callbacks and
        /// the timer tick empties it oldest first, both under lock(this).
        /// </summary>
        private List<string> m_list_log_msg = new List<string>();

        /// <summary>
        /// Meter of the current session, or null when there is none. The command buttons call it
        /// directly.
        /// </summary>
        private IIxroraBikePowerMeter m_power_meter = null;

        ITimer m_refresh_timer;

        /// <summary>
        /// The log stream and its writer exist only between a successful connect and the next
        /// disconnect. While they are null, OnAntLog skips the file.
        /// </summary>
        private IFileStream m_fs_log;
        private StreamWriter m_writer_log;

        public INpowerPage()
        {
            InitializeComponent();

            // NewInstance gives this page its own timer, so toggling it and its Tick handler
            // affect only this page.
            m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);

            m_refresh_timer.Enabled = true;
            m_refresh_timer.Interval = 20;
            m_refresh_timer.Tick += refresh_timer_Tick;


            //events
            btn_connect.Clicked += btn_connect_Clicked;
            btn_disconnect.Clicked += btn_disconnect_Clicked;
            btn_timer_enable.Clicked += btn_timer_enable_Clicked;
            btn_clear_events.Clicked += btn_clear_events_Clicked;

            btn_cmd_reset.Clicked += btn_cmd_reset_Clicked;
            btn_cmd_reset_download.Clicked += btn_cmd_reset_download_Clicked;



            btn_load_fw.Clicked += btn_load_fw_Clicked;
            
        }

        private async void btn_connect_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty or non-numeric serial throws FormatException, and a value outside the
                // uint range throws OverflowException. Both reach the outer catch and are shown as
                // a warning.
                uint inpower_sn = Convert.ToUInt32(txt_inpower_sn.Text);

                IBthDevice bth_device = await BthMgr.Instance.ScanForDeviceInpower(inpower_sn, 5000);
                
                // A null device means the scan found nothing, so the user is told and the current
                // session is left untouched.
                if(bth_device == null)
                {
                    await UserWindows.ShowInfoAsync(this, "timeout searching device");
                    return;
                }

                // Any earlier session is closed first: its meter and its log file.
                btn_disconnect_Clicked(sender, e);
                // The disconnect handler releases a meter only if it reports itself connected. A
                // meter left over from a failed or dropped session is therefore unsubscribed and
                // disposed here.
                if (m_power_meter != null)
                {
                    m_power_meter.ev_connect -= OnAntConnected;
                    m_power_meter.ev_disconnect -= OnAntDisconnected;
                    m_power_meter.ev_log -= OnAntLog;
                    m_power_meter.ev_ant_msg -= OnAntMsg;
                    if (m_power_meter is System.IDisposable)
                        (m_power_meter as System.IDisposable).Dispose();
                    m_power_meter = null;
                }

                m_power_meter = new IxroraBikePowerMeter_BthDev();


                // If Connect throws, the handlers just added are removed and the exception is
                // rethrown. The outer catch then disposes the meter, and no log file is opened.
                try
                {
                    m_power_meter.ev_connect += OnAntConnected;
                    m_power_meter.ev_disconnect += OnAntDisconnected;
                    m_power_meter.ev_log += OnAntLog;
                    m_power_meter.ev_ant_msg += OnAntMsg;
                    // Logging is turned back on here in case an earlier firmware load left it off.
                    m_log_enabled = true;
                    ((IxroraBikePowerMeter_BthDev)m_power_meter).Connect(bth_device);
                }
                catch (Exception)
                {
                    m_power_meter.ev_connect -= OnAntConnected;
                    m_power_meter.ev_disconnect -= OnAntDisconnected;
                    m_power_meter.ev_log -= OnAntLog;
                    m_power_meter.ev_ant_msg -= OnAntMsg;
                    throw;
                }

                //open log text file
                IDirectory iDirectory = DependencyService.Get<IDirectory>();
                string dir_name = "Northwind";
                // The log directory lives under the app base directory and is created on first
                // use.
                string dir_base = iDirectory.AppBaseDirectory(dir_name);
                if (!iDirectory.DirectoryExists(dir_base))
                    iDirectory.DirectoryCreate(dir_base);


                string full_file_path = Path.Combine(dir_base, "log_inpower.txt");

                m_fs_log = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
                // An existing log file is appended to, so text from earlier sessions is kept;
                // otherwise a new file is created.
                if (iDirectory.FileExists(full_file_path))
                {
                    //append
                    m_fs_log.Initialize(full_file_path, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    //create
                    m_fs_log.Initialize(full_file_path, FileMode.OpenOrCreate, FileAccess.Write);
                }

                // Until this writer exists, OnAntLog sends text only to the on-screen queue, so
                // log lines raised during Connect never reach the file.
                m_writer_log = new System.IO.StreamWriter(m_fs_log.Stream);


            }
            catch (Exception ex)
            {
                // Any failure from the scan onward ends up here. The half-built meter is disposed
                // and cleared so the command buttons see no session.
                if (m_power_meter != null)
                {
                    if (m_power_meter is System.IDisposable)
                        (m_power_meter as System.IDisposable).Dispose();
                    m_power_meter = null;
                }
                UserWindows.ShowWarning(this, ex);
            }
        }

        /// <summary>
        /// Closes the current session in a fixed order. The meter is disconnected before it is
        /// unsubscribed and disposed, and the writer is flushed before the stream under it is
        /// closed, so buffered text gets written. Every connect also calls this first.
        /// </summary>
        private void btn_disconnect_Clicked(object sender, EventArgs e)
        {

            try
            {

                if (m_power_meter != null && m_power_meter.IsConnected())
                {
                    m_power_meter.Disconnect();
                    m_power_meter.ev_connect -= OnAntConnected;
                    m_power_meter.ev_disconnect -= OnAntDisconnected;
                    m_power_meter.ev_log -= OnAntLog;
                    m_power_meter.ev_ant_msg -= OnAntMsg;

                    if (m_power_meter is System.IDisposable)
                        (m_power_meter as System.IDisposable).Dispose();
                    m_power_meter = null;
                }

                if (m_writer_log != null)
                {
                    m_writer_log.Flush();
                    m_writer_log = null;
                }
                if (m_fs_log != null)
                {
                    m_fs_log.Close();
                    m_fs_log = null;
                }

            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }


        }

        private void btn_timer_enable_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pausing the timer only stops the screen refresh. OnAntLog keeps queuing text,
                // and the whole backlog appears on the first tick after the timer is turned back
                // on.
                m_refresh_timer.Enabled = !m_refresh_timer.Enabled;
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        private void btn_clear_events_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    txt_device_events.Text = "";
                });
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        private void btn_cmd_reset_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no session the meter field is null, so the call throws and the catch shows
                // a warning. The download command below behaves the same way.
                m_power_meter.CmdReset();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        private void btn_cmd_reset_download_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_power_meter.CmdStartDownload();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        #region IxroraBikePowerMeter_FwLoadProgressEvents

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_SetCaption(string caption)
        {
        }

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(string retry_msg)
        {
            // FwLoadFile calls this from the worker task, so the label update is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                lbl_retry_msg.Text = retry_msg;
            });
        }

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_SetMin(int value)
        {

        }

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_SetMax(int value)
        {
        }

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(int value)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                lbl_progress_value.Text = value.ToString();
            });
        }

        void IxroraBikePowerMeter_FwLoadProgressEvents.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(string msg)
        {
            // Takes the same lock as the log queue, but the text is appended later on the main
            // thread.
            lock (this)
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    AddLineToTextBox(msg, txt_load_fw_log, 1000);
                });

            }
        }

        #endregion IxroraBikePowerMeter_FwLoadProgressEvents

        private void btn_load_fw_Clicked(object sender, EventArgs e)
        {
            try
            {

                byte[] file_bytes;
                // The whole firmware image is read from an embedded resource. If the resource name
                // does not match, the stream is null and CopyTo throws into the catch below.
                Stream fwStream = typeof(INpowerPage).GetTypeInfo().Assembly.GetManifestResourceStream("UserSoftware.resources.test_2INpower_Ant_BLE_1_041.fw");

                using (var ms = new MemoryStream())
                {
                    fwStream.CopyTo(ms);
                    file_bytes = ms.ToArray();
                }


                // FwLoadFile blocks, so it runs on a worker task and this handler returns at once.
                // Results and exceptions are posted back to the main thread.
                Task.Run(() =>
               {
                   try
                   {
                       // Silences meter log output for the whole load. The finally block turns it
                       // back on whether the load succeeds, fails or throws.
                       m_log_enabled = false;
                       // The page is passed as the progress sink, so its interface methods above
                       // receive the retry message, progress value and log text during the load.
                       bool res = m_power_meter.FwLoadFile(file_bytes, this, true, "prueba");

                       Device.BeginInvokeOnMainThread(() =>
                       {
                           if (res)
                           {
                               UserWindows.ShowInfoAsync(this, "Ok");
                           }
                           else
                           {
                               UserWindows.ShowWarningAsync(this, "Failed");
                           }
                       });
                   }
                   catch (IxroraBikePowerMeterFwLoadSwVersionException ex)
                   {
                       Device.BeginInvokeOnMainThread(() =>
                       {
                           UserWindows.ShowWarning(this, ex);
                       });
                   }
                   catch (Exception ex)
                   {
                       Device.BeginInvokeOnMainThread(() =>
                       {
                           UserWindows.ShowWarning(this, ex);
                       });
                   }
                   finally
                   {
                       m_log_enabled = true;
                   }
               });

            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }


        }

        void OnAntConnected()
        {
        }

        void OnAntDisconnected(bool signal_lost)
        {
        }

        /// <summary>
        /// Runs from the meter's callbacks. Holding lock(this) stops it from adding to the queue
        /// while the timer tick is emptying it. Text is written and flushed to the file at once,
        /// then queued for the screen.
        /// </summary>
        void OnAntLog(string text)
        {
            lock (this)
            {

                if (!m_log_enabled)
                    return;

                if (m_writer_log != null)
                {
                    m_writer_log.Write(text);
                    m_writer_log.Flush();
                }


                m_list_log_msg.Add(text);
            }
        }


        void OnAntMsg(ANT_MSG msg)
        {
            lock (this)
            {
            }

        }

        #region Refresh Timer

        /// <summary>
        /// Each tick posts a drain to the main thread. Under the lock, it moves messages from the
        /// front of the queue into the events editor until none are left. For example, with "a",
        /// "b" and "c" queued, the editor gains "abc" and the queue ends empty.
        /// </summary>
        void refresh_timer_Tick(System.Object sender, EventArgs e)
        {

            try
            {


                Device.BeginInvokeOnMainThread(() =>
                {
                    lock (this)
                    {
                        while (m_list_log_msg.Count > 0)
                        {
                            AddLineToTextBox(m_list_log_msg[0], txt_device_events, 1000);
                            m_list_log_msg.RemoveAt(0);
                        }
                    }
                });
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region Auxilirar Methods

        /// <summary>
        /// Appends the text exactly as given, adding no line break, so any line breaks must already
        /// be in the message.
        /// </summary>
        static void AddLineToTextBox(String stringToPrint, Editor boxToPrintTo, Int32 max_lines = -1)
        {
            boxToPrintTo.Text += stringToPrint;

        }

        #endregion
    }


}
