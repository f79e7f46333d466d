/*
 * Builds a Xamarin.Forms page that charts cycling values with OxyPlot: a scrolling time chart of
 * power and cadence above two mirrored bar charts of left and right pedal figures. The constructor
 * builds the three PlotViews, their models, a repeating timer and a grid layout. While the timer
 * is enabled, each tick advances synthetic values in the shared m_msg_data and hands them to
 * Msg10AddValueToGraph on the main thread, which appends line points, scrolls the time axis and
 * rewrites the bar values. Start clears the line data and enables the timer, Stop disables it, and
 * the page pauses and resumes it as it disappears and reappears.
 */
using System;

using Xamarin.Forms;

using OxyPlot.Axes;
using OxyPlot.Xamarin.Forms;
using OxyPlot.Series;
using OxyPlot;
using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
	public class OxyplotPolarPage_basic_training : ContentPage
    {
        /// <summary>
        /// One sample of ride data: the time it was received, an event counter, and the power,
        /// cadence, balance, torque effectiveness, pedal smoothness and OCA values, all held as
        /// doubles so they can be interpolated.
        /// </summary>
        class MSG_DATA
        {
            /// <summary>
            /// Everything starts at zero except right pedal power, which starts at 50 so the
            /// balance bars begin evenly split.
            /// </summary>
            public MSG_DATA()
            {
                time_received_sec = 0;
                update_event_count = 0;
                msg10_instantaneous_cadence_rpm = 0;
                msg10_instantaneous_power_w = 0;
                msg10_right_pedal_power_perc = 50;
                msg13_left_torque_effectiveness_perc = 0;
                msg13_right_torque_effectiveness_perc = 0;
                msg13_left_pedal_smoothness_perc = 0;
                msg13_right_pedal_smoothness_perc = 0;
                msg13_oca_deg = 0;
            }

            public MSG_DATA(MSG_DATA b)
            {
                time_received_sec = b.time_received_sec;
                update_event_count = b.update_event_count;
                msg10_instantaneous_cadence_rpm = b.msg10_instantaneous_cadence_rpm;
                msg10_instantaneous_power_w = b.msg10_instantaneous_power_w;
                msg10_right_pedal_power_perc = b.msg10_right_pedal_power_perc;
                msg13_left_torque_effectiveness_perc = b.msg13_left_torque_effectiveness_perc;
                msg13_right_torque_effectiveness_perc = b.msg13_right_torque_effectiveness_perc;
                msg13_left_pedal_smoothness_perc = b.msg13_left_pedal_smoothness_perc;
                msg13_right_pedal_smoothness_perc = b.msg13_right_pedal_smoothness_perc;
                msg13_oca_deg = b.msg13_oca_deg;
            }

            /// <summary>
            /// Returns a new sample at the given event count by linear interpolation between this
            /// sample and msg_data_to, using the fraction part_count / total_count for each field.
            /// Example: power 100 at count 10 and 200 at count 20, asked for count 14, gives total
            /// 10, part 4 and 100 + 100 * 4 / 10 = 140. A count outside the two endpoints
            /// extrapolates along the same line.
            /// </summary>
            public MSG_DATA Interpolate(MSG_DATA msg_data_to, long update_event_count)
            {
                double val_from, val_to;
                // When both samples share one count, total_count is zero and the double divisions
                // below yield infinity or NaN instead of throwing.
                long total_count = msg_data_to.update_event_count - this.update_event_count;
                long part_count = update_event_count - this.update_event_count;
                MSG_DATA msg_data_res = new MSG_DATA();

                msg_data_res.update_event_count = update_event_count;

                val_from = this.time_received_sec;
                val_to = msg_data_to.time_received_sec - val_from;
                // The multiply runs before the divide in double arithmetic, so the fraction is not
                // truncated to a whole number.
                msg_data_res.time_received_sec= val_from + val_to * part_count / total_count;

                val_from = this.msg10_instantaneous_cadence_rpm;
                val_to = msg_data_to.msg10_instantaneous_cadence_rpm - val_from;
                msg_data_res.msg10_instantaneous_cadence_rpm = val_from + val_to * part_count / total_count;
                val_from = this.msg10_instantaneous_power_w;
                val_to = msg_data_to.msg10_instantaneous_power_w - val_from;
                msg_data_res.msg10_instantaneous_power_w = val_from + val_to * part_count / total_count;
                val_from = this.msg10_right_pedal_power_perc;
                val_to = msg_data_to.msg10_right_pedal_power_perc - val_from;
                msg_data_res.msg10_right_pedal_power_perc = val_from + val_to * part_count / total_count;

                val_from = this.msg13_left_torque_effectiveness_perc;
                val_to = msg_data_to.msg13_left_torque_effectiveness_perc - val_from;
                msg_data_res.msg13_left_torque_effectiveness_perc = val_from + val_to * part_count / total_count;
                val_from = this.msg13_right_torque_effectiveness_perc;
                val_to = msg_data_to.msg13_right_torque_effectiveness_perc - val_from;
                msg_data_res.msg13_right_torque_effectiveness_perc = val_from + val_to * part_count / total_count;
                val_from = this.msg13_left_pedal_smoothness_perc;
                val_to = msg_data_to.msg13_left_pedal_smoothness_perc - val_from;
                msg_data_res.msg13_left_pedal_smoothness_perc = val_from + val_to * part_count / total_count;
                val_from = this.msg13_right_pedal_smoothness_perc;
                val_to = msg_data_to.msg13_right_pedal_smoothness_perc - val_from;
                msg_data_res.msg13_right_pedal_smoothness_perc = val_from + val_to * part_count / total_count;
                val_from = this.msg13_oca_deg;
                val_to = msg_data_to.msg13_oca_deg - val_from;
                msg_data_res.msg13_oca_deg = val_from + val_to * part_count / total_count;
                return msg_data_res;
            }

            /// <summary>
            /// Seconds since Start was pressed; used as the X value of the line points.
            /// </summary>
            public double time_received_sec;
            public long update_event_count;

            public double msg10_instantaneous_cadence_rpm;
            public double msg10_instantaneous_power_w;
            /// <summary>
            /// Percentage of power from the right pedal; the left balance bar displays 100 minus
            /// this value.
            /// </summary>
            public double msg10_right_pedal_power_perc;

            public double msg13_left_torque_effectiveness_perc;
            public double msg13_right_torque_effectiveness_perc;
            public double msg13_left_pedal_smoothness_perc;
            public double msg13_right_pedal_smoothness_perc;
            public double msg13_oca_deg;
        }

        /// <summary>
        /// The time chart goes in the wide middle row; the two bar charts share the bottom row,
        /// left and right.
        /// </summary>
        PlotView msg10_graph_linear;
        PlotView msg10_graph_bar_left;
        PlotView msg10_graph_bar_right;

        System.Random rnd = new System.Random();
        
		/// <summary>
		/// Tick drives every chart update; Enabled is the only run/stop switch used on this page.
		/// </summary>
		ITimer m_refresh_timer;
        /// <summary>
        /// Remembers whether the timer was running when the page disappeared, so OnAppearing
        /// restarts it only in that case.
        /// </summary>
        bool m_timer_was_running = false;
        string PARAM_TIME_NAME = "Time";
        string PARAM_TIME_UNIT = "sec";
        /// <summary>
        /// Cap on points per line series; Msg10AddValueToGraph drops the oldest ten once a series
        /// goes past it.
        /// </summary>
        const int GRAPH_MAX_POINTS = 200;

        string m_msg10_power_name = "";
        string m_msg10_power_unit = "";
        string m_msg10_cadence_name = "";
        string m_msg10_cadence_unit = "";
        string m_msg13_oca_name = "";
        string m_msg13_oca_unit = "";

        /// <summary>
        /// Single sample object mutated in place by each timer tick and read when the main-thread
        /// update runs; it is not reset by Start, so the synthetic values keep their progression
        /// across runs.
        /// </summary>
        MSG_DATA m_msg_data = new MSG_DATA();
        /// <summary>
        /// Origin for time_received_sec; Start resets it so a new run plots from zero seconds.
        /// </summary>
        DateTime m_start_time = DateTime.Now;

        // Colors
        Color m_timer_backcolor = Color.Gray;
        /// <summary>
        /// The full-alpha color draws the line and the same RGB with alpha 64 fills the area under
        /// it; the cadence pair follows the same pattern.
        /// </summary>
        Color m_power_backcolor = Color.FromRgba(134, 173, 0, 255);
        Color m_power_fillcolor = Color.FromRgba(134, 173, 0, 64);
        Color m_cadence_backcolor = Color.FromRgba(250, 174, 2, 255);
        Color m_cadence_fillcolor = Color.FromRgba(250, 174, 2, 64);

        /// <summary>
        /// Bar fills are partly transparent (alpha 128 or 192).
        /// </summary>
        Color m_balance_backcolor = Color.FromRgba(127, 24, 231, 128);
        Color m_torque_effectiveness_backcolor = Color.FromRgba(255, 146, 239, 192);
        Color m_pedal_smoothness_backcolor = Color.FromRgba(210, 145, 245, 192);

        /// <summary>
        /// Builds the graphs first, because the later lines write to each view's Model, which
        /// exists only after the Msg10CreateGraph methods assign it.
        /// </summary>
        public OxyplotPolarPage_basic_training()
		{
            m_msg10_power_name = "Power";
            m_msg10_power_unit = "W";
            m_msg10_cadence_name = "Cadence";
            m_msg10_cadence_unit = "rpm";
            m_msg13_oca_name = "OCA";
            m_msg13_oca_unit = "deg";

            msg10_graph_linear = new PlotView();
            msg10_graph_bar_left = new PlotView();
            msg10_graph_bar_right = new PlotView();
            Msg10CreateGraph_linear();
            Msg10CreateGraph_bar_left();
            Msg10CreateGraph_bar_right();
            // These white background settings overwrite what the create methods left on each
            // model.
            msg10_graph_linear.VerticalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_linear.HorizontalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_linear.Model.Background = OxyPlot.OxyColors.White;
            msg10_graph_linear.Model.PlotAreaBackground = OxyPlot.OxyColors.White;
            msg10_graph_linear.Model.PlotAreaBorderColor = OxyPlot.OxyColors.White;
            msg10_graph_bar_left.VerticalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_bar_left.HorizontalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_bar_left.Model.Background = OxyPlot.OxyColors.White;
            msg10_graph_bar_left.Model.PlotAreaBackground = OxyPlot.OxyColors.White;
            msg10_graph_bar_left.Model.PlotAreaBorderColor = OxyPlot.OxyColors.White;
            msg10_graph_bar_right.VerticalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_bar_right.HorizontalOptions = LayoutOptions.FillAndExpand;
            msg10_graph_bar_right.Model.Background = OxyPlot.OxyColors.White;
            msg10_graph_bar_right.Model.PlotAreaBackground = OxyPlot.OxyColors.White;
            msg10_graph_bar_right.Model.PlotAreaBorderColor = OxyPlot.OxyColors.White;

            // NewInstance gives this page its own timer object, so enabling or disabling it does
            // not touch timers used elsewhere.
            m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
            m_refresh_timer.Enabled = false;
            m_refresh_timer.Interval = 250;
            m_refresh_timer.Tick += timerElapsed;

            Button start_button = new Button() { Text = "Start" };
            // Starts a fresh run: resets the time origin, empties the power and cadence series,
            // restores the axes to their configured range so the time axis goes back to 0 to 30
            // seconds, redraws, and enables the timer.
            start_button.Clicked += (sender, e) => {
                m_start_time = DateTime.Now;
                // Indices 0 and 1 are power and cadence, in the order Msg10CreateGraph_linear
                // added them; the TwoColorAreaSeries objects are LineSeries subclasses, so the
                // cast succeeds.
                for (int c = 0; c < 2; c++)
                {
                    (msg10_graph_linear.Model.Series[c] as LineSeries).Points.Clear();
                }
                msg10_graph_linear.Model.ResetAllAxes();
                msg10_graph_linear.Model.InvalidatePlot(true);
                m_refresh_timer.Enabled = true;
            };

            Button stop_button = new Button() { Text = "Stop" };
            // Only stops new ticks; the plotted data stays on screen.
            stop_button.Clicked += (sender, e) => {
                m_refresh_timer.Enabled = false;
            };

            // The localized title holds literal backslash-n sequences, which are turned into real
            // line breaks here.
            Label title_label = new Label() { Text = MsgLocale.TITLE_RIDE.Replace("\\n", Environment.NewLine) };

            StackLayout timer_layout = new StackLayout
            {
                Children =
                {
                    start_button,
                    stop_button,
                    title_label
                },
                Orientation = StackOrientation.Horizontal
            };

            // Three columns (fixed 50, then two equal star columns) and three rows (fixed 50, then
            // a 60/40 star split); the yellow background shows through the 1-unit spacing and any
            // empty cell.
            Grid layout = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(40, GridUnitType.Star) }
                },
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                RowSpacing = 1,
                ColumnSpacing = 1,
                BackgroundColor = Color.Yellow
            };

            // Children.Add takes left, right, top and bottom as exclusive bounds: the buttons span
            // columns 0 and 1 of row 0, the time chart spans columns 1 and 2 of row 1, and each
            // bar chart takes one column of row 2.
            layout.Children.Add(timer_layout, 0, 2, 0, 1);
            layout.Children.Add(msg10_graph_linear, 1, 3, 1, 2);
            layout.Children.Add(msg10_graph_bar_left, 1, 2, 2, 3);
            layout.Children.Add(msg10_graph_bar_right, 2, 3, 2, 3);

            Title = "Polar test page";
            Padding = new Thickness(0, 20, 0, 0);
            Content = layout;
		}

        /// <summary>
        /// Restarts the timer only if it was running when the page was last hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (m_timer_was_running)
            {
                m_refresh_timer.Enabled = true;
            }
        }

        /// <summary>
        /// Saves the timer state before disabling it so the page does not update its charts while
        /// hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            m_timer_was_running = m_refresh_timer.Enabled;
            m_refresh_timer.Enabled = false;
            base.OnDisappearing();
        }
        
        /// <summary>
        /// Timer handler that fabricates a new sample by stepping each value, then schedules the
        /// chart update on the main thread, since the ITimer tick may arrive on another thread.
        /// </summary>
        public void timerElapsed(object o, EventArgs e)
        {
            // Timestamp in seconds since Start was pressed.
            m_msg_data.time_received_sec = (DateTime.Now - m_start_time).TotalSeconds;
            // Random.Next(1, 50) adds 1 to 49, so power climbs in random steps and wraps to 0 once
            // it reaches 200.
            m_msg_data.msg10_instantaneous_power_w += rnd.Next(1, 50);
            if (m_msg_data.msg10_instantaneous_power_w >= 200)
            {
                m_msg_data.msg10_instantaneous_power_w = 0;
            }
            // Cadence is a fresh random value from 1 to 999 each tick, not a stepped one.
            m_msg_data.msg10_instantaneous_cadence_rpm = rnd.Next(1, 1000);

            // Steps by 10 and wraps only after passing 100, so from the initial 50 it runs 60, 70,
            // 80, 90, 100, then 110 becomes 0.
            m_msg_data.msg10_right_pedal_power_perc += 10;
            if (m_msg_data.msg10_right_pedal_power_perc > 100)
            {
                m_msg_data.msg10_right_pedal_power_perc = 0;
            }
            
            // Steps by 20 and wraps to 0 past 100; the right value is always the complement, so
            // left 40 gives right 60.
            m_msg_data.msg13_left_torque_effectiveness_perc += 20;
            if (m_msg_data.msg13_left_torque_effectiveness_perc > 100)
            {
                m_msg_data.msg13_left_torque_effectiveness_perc = 0;
            }
            m_msg_data.msg13_right_torque_effectiveness_perc = 100 - m_msg_data.msg13_left_torque_effectiveness_perc;

            // Steps by 30: 30, 60, 90, then 120 wraps to 0, with the right side again set to 100
            // minus the left.
            m_msg_data.msg13_left_pedal_smoothness_perc += 30;
            if (m_msg_data.msg13_left_pedal_smoothness_perc > 100)
            {
                m_msg_data.msg13_left_pedal_smoothness_perc = 0;
            }
            m_msg_data.msg13_right_pedal_smoothness_perc = 100 - m_msg_data.msg13_left_pedal_smoothness_perc;

            // OCA is fixed at 50 and is not drawn by any chart here.
            m_msg_data.msg13_oca_deg = 50;

            // OxyPlot models and Xamarin views must be changed on the UI thread; after the data is
            // written each model is invalidated with its data flag so it redraws.
            Device.BeginInvokeOnMainThread(() =>
            {
                Msg10AddValueToGraph(m_msg_data);
                msg10_graph_linear.Model.InvalidatePlot(true);
                msg10_graph_bar_left.Model.InvalidatePlot(true);
                msg10_graph_bar_right.Model.InvalidatePlot(true);
            });
        }

        /// <summary>
        /// Returns its input unchanged; the time axis title is passed through it.
        /// </summary>
        string ApplyLanguage(string val)
        {
            string retval = val;
            return retval;
        }

        /// <summary>
        /// Builds the time chart model: a TimeSpanAxis along the top, a hidden axis, and two
        /// right-hand value axes that split the height into a power band and a cadence band, each
        /// with one area series. The order of axes and series matters, because Msg10AddValueToGraph
        /// and the Start button look them up by index.
        /// </summary>
        void Msg10CreateGraph_linear()
        {
            LinearAxis axis;
            string time_axis_title = "", power_axis_title = "", cadence_axis_title = "";

            PlotModel plotModel = new PlotModel();
            plotModel.PlotMargins = new OxyThickness(40, 20, 15, 10);

            // Must stay the first axis added: Msg10AddValueToGraph reads Axes[0] as the scrolling
            // time axis.
            axis = new TimeSpanAxis();
            axis.Position = AxisPosition.Top;
            axis.StringFormat = "hh:mm:ss";
            axis.MajorGridlineThickness *= 2;
            axis.MajorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;

            // A 30-second window with major ticks every 5 seconds and minor ticks every second;
            // Msg10AddValueToGraph reuses Maximum as the width of the scrolling window.
            axis.Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0));
            axis.Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(30));
            axis.MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(5));
            axis.MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1));

            // Used only in the tracker text below; the axis itself gets no Title.
            time_axis_title = ApplyLanguage(PARAM_TIME_NAME) + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            axis.Key = "X";
            axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axis);

            // Hidden axis with no key and no series bound to it, as the power and cadence series
            // bind by key to Y0 and Y1.
            axis = new LinearAxis();
            axis.IsAxisVisible = false;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;
            axis.Title = "YDummy";
            plotModel.Axes.Add(axis);

            //Power
            axis = new LinearAxis();
            // For a vertical axis StartPosition and EndPosition are fractions of the plot height
            // measured from the bottom, so power takes the top 45 percent (0.55 to 1) and cadence,
            // below, the bottom 45 percent (0 to 0.45), leaving a gap between them.
            axis.Position = AxisPosition.Right;
            axis.EndPosition = 1;
            axis.StartPosition = 0.55;
            power_axis_title = m_msg10_power_name + " (" + m_msg10_power_unit + ")";
            axis.Key = "Y0";
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;
            axis.MajorGridlineThickness *= 2;
            axis.MajorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.MinorGridlineStyle = OxyPlot.LineStyle.None;
            axis.MajorTickSize = 10;
            axis.MinorTickSize = 0;

            axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axis);

            // In the tracker format, {2} receives the point's X value and {4} its Y value, each
            // shown after the matching title.
            var series1 = new TwoColorAreaSeries()
            {
                YAxisKey = axis.Key,
                TrackerFormatString = time_axis_title + ": {2}\r\n" + power_axis_title + ": {4}",
                Color = AppTheme.ToOxyColor(m_power_backcolor),
                Color2 = AppTheme.ToOxyColor(m_power_backcolor),
                Fill = AppTheme.ToOxyColor(m_power_fillcolor),
                Fill2 = AppTheme.ToOxyColor(m_power_fillcolor)
            };
            // Series index 0 is power; the cadence series added next becomes index 1.
            plotModel.Series.Add(series1);

            //Cadence
            axis = new LinearAxis();
            axis.Position = AxisPosition.Right;
            axis.EndPosition = 0.45;
            axis.StartPosition = 0;
            cadence_axis_title = m_msg10_cadence_name + " (" + m_msg10_cadence_unit + ")";
            axis.Key = "Y1";
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;
            axis.MajorGridlineThickness *= 2;
            axis.MajorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.MinorGridlineStyle = OxyPlot.LineStyle.None;
            axis.MajorTickSize = 10;
            axis.MinorTickSize = 0;

            axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axis);

            var series2 = new TwoColorAreaSeries()
            {
                YAxisKey = axis.Key,
                TrackerFormatString = time_axis_title + ": {2}\r\n" + cadence_axis_title + ": {4}",
                Color = AppTheme.ToOxyColor(m_cadence_backcolor),
                Color2 = AppTheme.ToOxyColor(m_cadence_backcolor),
                Fill = AppTheme.ToOxyColor(m_cadence_fillcolor),
                Fill2 = AppTheme.ToOxyColor(m_cadence_fillcolor)
            };
            plotModel.Series.Add(series2);

            // Overwritten with white by the constructor after this method returns.
            plotModel.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            plotModel.IsLegendVisible = false;

            msg10_graph_linear.Model = plotModel;
            msg10_graph_linear.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds the left bar chart: a 0 to 100 percent axis along the top, a hidden axis, and a
        /// right-hand category axis carrying three single-bar series for smoothness, torque
        /// effectiveness and balance. Msg10AddValueToGraph updates the bars by series index, so the
        /// add order fixes which value each bar shows.
        /// </summary>
        void Msg10CreateGraph_bar_left()
        {
            LinearAxis axis;
            CategoryAxis cat_axis;
            BarSeries series;
            string power_axis_title = "", gear_axis_title = "";

            PlotModel plotModel = new PlotModel();
            plotModel.PlotMargins = new OxyThickness(40, 20, 5, 5);

            axis = new LinearAxis();
            axis.Position = AxisPosition.Top;
            // Appends a percent sign to each tick label.
            axis.LabelFormatter = (x) => { return string.Format("{0} %", x); };
            axis.MajorGridlineThickness *= 2;
            axis.MajorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;

            axis.Minimum = 0;
            axis.Maximum = 100;
            axis.MajorStep = 25;
            axis.MinorStep = 12.5;
            // StartPosition 1 and EndPosition 0 reverse the axis so 0 percent sits at the right
            // edge and bars grow leftwards, mirroring the right-hand chart.
            axis.StartPosition = 1;
            axis.EndPosition = 0;

            axis.Key = "X";
            axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axis);

            // Hidden axis with no key; the bar series bind to the category axis by its key, Y0.
            axis = new LinearAxis();
            axis.IsAxisVisible = false;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;
            axis.Title = "YDummy";
            plotModel.Axes.Add(axis);

            cat_axis = new CategoryAxis();
            cat_axis.Position = AxisPosition.Right;
            cat_axis.Key = "Y0";
            cat_axis.IsZoomEnabled = false;
            cat_axis.IsPanEnabled = false;

            cat_axis.AxisTitleDistance = 0;
            // GapWidth 0.05 leaves only a small gap around the single category, so the three bars
            // fill nearly the whole height.
            cat_axis.GapWidth = 0.05;

            cat_axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            // Category labels use the back color rather than the fore color used by the other axis
            // parts.
            cat_axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            cat_axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(cat_axis);

            //Pedal smoothness
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.TrackerFormatString = power_axis_title + ": {2}\r\n" + gear_axis_title + ": {4}";
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_pedal_smoothness_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            // CategoryIndex -1 places the item by its position in the series, so each series'
            // single item falls in category 0 and the three series stand side by side within it.
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);

            //Torque effectiveness
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.TrackerFormatString = power_axis_title + ": {2}\r\n" + gear_axis_title + ": {4}";
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_torque_effectiveness_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);

            //Balance graph
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.TrackerFormatString = power_axis_title + ": {2}\r\n" + gear_axis_title + ": {4}";
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);
            
            plotModel.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            plotModel.IsLegendVisible = false;

            msg10_graph_bar_left.Model = plotModel;
            msg10_graph_bar_left.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds the right bar chart with the same structure as the left one, except the percent
        /// axis runs in its normal direction, the margins are mirrored and no tracker text is set.
        /// </summary>
        void Msg10CreateGraph_bar_right()
        {
            LinearAxis axis;
            CategoryAxis cat_axis;
            BarSeries series;

            PlotModel plotModel = new PlotModel();
            // Left and right margins are swapped relative to the left chart so the two charts face
            // each other.
            plotModel.PlotMargins = new OxyThickness(5, 20, 40, 5);

            axis = new LinearAxis();
            axis.Position = AxisPosition.Top;
            axis.LabelFormatter = (x) => { return string.Format("{0} %", x); };
            axis.MajorGridlineThickness *= 2;
            axis.MajorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;

            axis.Minimum = 0;
            axis.Maximum = 100;
            axis.MajorStep = 25;
            axis.MinorStep = 12.5;

            axis.Key = "X";
            axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(axis);

            axis = new LinearAxis();
            axis.IsAxisVisible = false;
            axis.IsZoomEnabled = false;
            axis.IsPanEnabled = false;
            axis.Title = "YDummy";
            plotModel.Axes.Add(axis);

            cat_axis = new CategoryAxis();
            cat_axis.Position = AxisPosition.Right;
            cat_axis.Key = "Y0";
            cat_axis.IsZoomEnabled = false;
            cat_axis.IsPanEnabled = false;

            cat_axis.AxisTitleDistance = 0;
            cat_axis.GapWidth = 0.05;

            cat_axis.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            cat_axis.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            cat_axis.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            plotModel.Axes.Add(cat_axis);

            //Pedal smoothness
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_pedal_smoothness_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);

            //Torque effectiveness
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_torque_effectiveness_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);

            //Balance graph
            series = new BarSeries();
            series.YAxisKey = cat_axis.Key;
            series.StrokeThickness *= 3;
            series.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            series.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            series.StrokeThickness = 3;
            series.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            plotModel.Series.Add(series);
            
            plotModel.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            plotModel.IsLegendVisible = false;

            msg10_graph_bar_right.Model = plotModel;
            msg10_graph_bar_right.Model.InvalidatePlot(true);
        }

        /// <summary>
        /// Pushes one sample into all three charts: appends a power and a cadence point, trims old
        /// points and scrolls the time axis, then overwrites the single bar value in each bar
        /// series. The caller must invalidate the models afterwards for the changes to show.
        /// </summary>
        void Msg10AddValueToGraph(MSG_DATA msg_data)
        {
            double data;
            
            //Linear
            for (int c = 0; c < 2; c++)
            {
                // Index 0 is power and 1 is cadence, in the order Msg10CreateGraph_linear added
                // them.
                var series = msg10_graph_linear.Model.Series[c] as LineSeries;

                switch (c)
                {
                    case 0:
                        data = msg_data.msg10_instantaneous_power_w;
                        series.Points.Add(new DataPoint(msg_data.time_received_sec, data));
                        break;
                    case 1:
                        data = msg_data.msg10_instantaneous_cadence_rpm;
                        series.Points.Add(new DataPoint(msg_data.time_received_sec, data));
                        break;
                    default:
                        break;
                }
                // Removes the ten oldest points once the count exceeds the cap, so 201 points drop
                // to 191 and trimming happens in batches rather than on every tick.
                if (series.Points.Count > GRAPH_MAX_POINTS)
                {
                    series.Points.RemoveRange(0, 10);
                }

                // Axes[0] is the TimeSpanAxis, a LinearAxis subclass, so the cast succeeds.
                var linear_axis = msg10_graph_linear.Model.Axes[0] as LinearAxis;
                // Once a timestamp passes the visible end, the window slides to end at the newest
                // time while keeping the configured 30-second width; for example, at 31.2 seconds
                // it shows 1.2 to 31.2.
                if (msg_data.time_received_sec > linear_axis.ActualMaximum)
                {
                    bool backup_enabled = linear_axis.IsZoomEnabled;
                    linear_axis.IsZoomEnabled = true;
                    // Zoom is ignored while IsZoomEnabled is false, so zooming is switched on just
                    // for this call and the saved setting restored afterwards to keep user
                    // gestures locked out.
                    linear_axis.Zoom(
                        TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec - linear_axis.Maximum)),
                        TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec)));
                    linear_axis.IsZoomEnabled = backup_enabled;
                }
            }

            // Left chart series 0, 1 and 2 are smoothness, torque effectiveness and balance,
            // matching the add order in Msg10CreateGraph_bar_left.
            for (int c = 0; c < 3; c++)
            {
                var series = msg10_graph_bar_left.Model.Series[c] as BarSeries;
                switch (c)
                {
                    case 0:
                        data = msg_data.msg13_left_pedal_smoothness_perc;
                        series.Items[0].Value = data;
                        break;
                    case 1:
                        data = msg_data.msg13_left_torque_effectiveness_perc;
                        series.Items[0].Value = data;
                        break;
                    case 2: //These value need to be inverted
                        // The sample holds only the right share of power, so the left bar shows
                        // its complement; right 70 gives left 30.
                        data = 100 - msg_data.msg10_right_pedal_power_perc;
                        series.Items[0].Value = data;
                        break;
                    default:
                        break;
                }
            }

            // Right chart series use the same index order, filled from the right-side values.
            for (int c = 0; c < 3; c++)
            {
                var series = msg10_graph_bar_right.Model.Series[c] as BarSeries;
                switch (c)
                {
                    case 0: 
                        data = msg_data.msg13_right_pedal_smoothness_perc;
                        series.Items[0].Value = data;
                        break;
                    case 1:
                        data = msg_data.msg13_right_torque_effectiveness_perc;
                        series.Items[0].Value = data;
                        break;
                    case 2: 
                        // Shown directly; together with the left bar the two always total 100.
                        data = msg_data.msg10_right_pedal_power_perc;
                        series.Items[0].Value = data;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
