/*
 * Records geolocator position updates into a new text file and shows the latest sample on screen,
 * while keeping two running distance estimates. StartRecordering resets the totals, opens a
 * timestamped file in the app directory named "rotor" through the IFileStream dependency service,
 * subscribes Current_PositionChanged and starts listening. Each position event formats one
 * semicolon-separated line. It adds distance only between consecutive fixes with accuracy of 10 or
 * better, writes the line, and updates the label on the main thread. StopRecordering unsubscribes,
 * stops listening, and flushes and closes the file; it runs from the Stop button, the back button
 * and OnDisappearing.
 */
using CarouselView.FormsPlugin.Abstractions;
using Ixrora.SupportLib;
using Ixrora.SupportLib.XamarinForms;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using Xamarin.Forms;

namespace UserSoftware
{
    public class GpsTestPage : ContentPage
    {
        /// <summary>
        /// Last accepted fix. DataValid decides whether the next accepted fix may add distance, and
        /// MsgTimeReceived is the local UTC receive time used to measure the interval for the
        /// speed-based total.
        /// </summary>
        class GPS_DATA
        {
            public bool DataValid { get; set; }
            public DateTime MsgTimeReceived { get; set; }
            public Position Position { get; set; }
        }

        private Label m_gps_data;

        /// <summary>
        /// Running total of reported speed multiplied by the seconds between accepted fixes, so its
        /// unit follows whatever unit pos.Speed uses.
        /// </summary>
        private double m_distance_speed;
        /// <summary>
        /// Running total of DistanceFrom between consecutive accepted fixes.
        /// </summary>
        private double m_distance_latlong;
        /// <summary>
        /// A single instance, updated in place by the position handler for the page's whole
        /// lifetime.
        /// </summary>
        private GPS_DATA m_last_position;

        /// <summary>
        /// m_fs and m_writer are set only while recording; StopRecordering sets both back to null,
        /// and the position handler checks m_writer before writing.
        /// </summary>
        private IFileStream m_fs;       // output directory file
        private StreamWriter m_writer;

        public GpsTestPage()
        {
            // Created here because the position handler reads DataValid from it on its first
            // event.
            m_last_position = new GPS_DATA();

            Button btn_start = new Button { Text = "Start" };
            btn_start.Clicked += (sender, e) =>
            {
                StartRecordering();
            };
            Button btn_stop = new Button { Text = "Stop" };
            btn_stop.Clicked += (sender, e) =>
            {
                StopRecordering();
            };
            StackLayout stack_buttons = new StackLayout
            {
                Children =
                {
                    btn_start,
                    btn_stop
                },
                Orientation = StackOrientation.Vertical,
            };

            // add content to page
            m_gps_data = new Label { Text = "", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), TextColor = Color.Black };
            StackLayout stacklayout = new StackLayout
            {
                Children =
                {
                    stack_buttons,
                    m_gps_data
                },
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.White             // paint the background
            };

            // -------------------------
            // define pading to ContentPage
            this.Title = "Polar test page";
            this.Padding = new Thickness(0, 20, 0, 0);

            // -------------------------
            // define scroll view
            ScrollView scroll_view = new ScrollView
            {
                Content = stacklayout,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0)
            };
            this.Content = scroll_view;
        }

        // ------------------------------------------------------------------------
        protected override bool OnBackButtonPressed()
        {
            // Detaches the handler and closes the file before the page is left.
            StopRecordering();
            return base.OnBackButtonPressed();
        }

        protected override void OnDisappearing()
        {
            // StopRecordering can run twice on leaving, once from the back button and once here.
            // The null checks on the writer and stream make the second call skip the file close,
            // and removing a handler that is no longer attached has no effect.
            StopRecordering();
            base.OnDisappearing();
        }

        // ------------------------------------------------------------------------
        void StartRecordering()
        {
            // reset variables
            IGeolocator gps_drv = Program.GpsDrv;
            // Each recording starts both totals from zero.
            m_distance_speed = 0;
            m_distance_latlong = 0;
            // Cleared so the first fix of this recording adds no distance measured from a fix of
            // an earlier recording.
            m_last_position.DataValid = false;

            // create new file stream
            IDirectory d = DependencyService.Get<IDirectory>(DependencyFetchTarget.GlobalInstance);
            string base_dir_name = "rotor";
            string curr_dir = d.AppBaseDirectory(base_dir_name);
            if (d.DirectoryExists(curr_dir) == false)
            {
                d.DirectoryCreate(curr_dir);
            }

            // The name has one-second resolution: "gps_" plus yyyyMMdd_HHmmss plus ".txt".
            // Starting twice within the same second yields the same name, and the existence check
            // below then opens that file for appending instead of creating it.
            string file_data_name = "gps_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
            string full_file_data_name = Path.Combine(curr_dir, file_data_name);
            // NewInstance gives each recording its own stream object, which StopRecordering later
            // closes.
            m_fs = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
            if (d.FileExists(full_file_data_name))
            {
                m_fs.Initialize(full_file_data_name, Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode.Append, Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess.Write);
            }
            else
            {
                m_fs.Initialize(full_file_data_name, Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode.OpenOrCreate, Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess.ReadWrite);
            }

            // The writer buffers lines; they reach the file when the buffer fills or when
            // StopRecordering calls Flush.
            m_writer = new StreamWriter(m_fs.Stream);
            // Subscribed before listening starts, so the first update raised after the start is
            // handled.
            gps_drv.PositionChanged += Current_PositionChanged;

            ListenerSettings l = new ListenerSettings();
            l.AllowBackgroundUpdates = true;
            l.PauseLocationUpdatesAutomatically = false;
            l.ActivityType = ActivityType.Fitness;

            // GetPositionAsync() - A high level of accuracy requires a more powerful positioning technology such as GPS.
            // Getting a location fix using an accuracy of Low is significantly faster.
            gps_drv.DesiredAccuracy = 1;
            // Starts updates with a 1000 ms minimum interval, a minimum distance of 0 and no
            // heading, and waits synchronously on Result; the label then shows the boolean
            // outcome.
            bool res = gps_drv.StartListeningAsync(1000, 0, false, l).Result;
            
            m_gps_data.Text = "res=" + res.ToString();
        }

        // ------------------------------------------------------------------------
        void StopRecordering()
        {
            IGeolocator gps_drv = Program.GpsDrv;
            // Detached first so that no sample is formatted or written while the file is being
            // closed.
            gps_drv.PositionChanged -= Current_PositionChanged;
            bool res = gps_drv.StopListeningAsync().Result;
            m_gps_data.Text = "res=" + res.ToString();

            // close output file
            if (m_writer != null)
            {
                // Flush writes out the buffered lines before the writer is disposed.
                m_writer.Flush();
                m_writer.Dispose();
                m_writer = null;
            }
            if (m_fs != null)
            {
                m_fs.Close();
                m_fs = null;
            }
            return;
        }

        // ------------------------------------------------------------------------
        void Current_PositionChanged(object sender, PositionEventArgs e)
        {
            String txt = "";
            // Receive time in UTC, which differs from pos.Timestamp (the fix's own time); only
            // this receive time is used for the interval.
            DateTime utc_date = DateTime.UtcNow;
            Plugin.Geolocator.Abstractions.Position pos = e.Position;
            // Each line is a run of label;value pairs, e.g.
            // "Curr;101503;Time;101502;Lat;40.123456;...", ending with the two distance totals.
            txt += "Curr;" + utc_date.ToString("HHmmss") + ";";
            txt += "Time;" + pos.Timestamp.ToString("HHmmss") + ";";
            txt += "Lat;" + pos.Latitude.ToString("0.######") + ";";
            txt += "Long;" + pos.Longitude.ToString("0.######") + ";";
            txt += "Acc;" + pos.Accuracy.ToString("0.###") + ";";
            txt += "Speed;" + pos.Speed.ToString("0.###") + ";";
            txt += "Alt;" + pos.Altitude.ToString("0.###") + ";";
            txt += "AltAcc;" + pos.AltitudeAccuracy.ToString("0.###") + ";";
            // Only fixes with accuracy of 10 or better count. A worse fix clears DataValid, so the
            // next good fix becomes a new baseline and no distance is added across the gap.
            if (e.Position.Accuracy <= 10)
            {
                if (m_last_position.DataValid)
                {
                    m_distance_latlong += pos.DistanceFrom(m_last_position.Position);
                    // Calcula distancia en cada muestra interpolando la velocidad. Es más real que en el cálculo con ángulos (con muestras cada 3 seg.
                    // la correp. a un km tiene una incert. de 60 m que es mucho)
                    // En GP speed viene en Km/h en Geolocation en m/s
                    double delay_sec = (utc_date - m_last_position.MsgTimeReceived).TotalSeconds;
                    m_distance_speed += (pos.Speed * delay_sec);
                }
                // This fix becomes the baseline for the next one.
                m_last_position.DataValid = true;
                m_last_position.MsgTimeReceived = utc_date;
                m_last_position.Position = pos;
            }
            else
            {
                m_last_position.DataValid = false;
            }

            // The totals are appended to every line, including lines for rejected fixes, where
            // they stay unchanged.
            txt += "Dist_ll;" + m_distance_latlong.ToString("0.###") + ";";
            txt += "Dist_sp;" + m_distance_speed.ToString("0.###") + ";";

            // Null once StopRecordering has run, so a late event still updates the label but
            // writes nothing.
            if (m_writer != null)
            {
                m_writer.WriteLine(txt);
            }

            // display text
            Device.BeginInvokeOnMainThread(() =>
            {
                if (m_gps_data != null)
                {
                    // Each ';' becomes a line break, so every label and every value appears on its
                    // own line.
                    m_gps_data.Text = txt.Replace(";", Environment.NewLine);
                }
            });
        }

        // ------------------------------------------------------------------------
        void btn_start_clicked(object sender, EventArgs e)
        {
            // Same action as the Start button's handler set up in the constructor.
            StartRecordering();
        }

        void btn_stop_clicked(object sender, EventArgs e)
        {
            StopRecordering();
        }
    }   // end class
}
