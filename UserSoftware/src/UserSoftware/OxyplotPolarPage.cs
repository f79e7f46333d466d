/*
 * Builds a test screen with a polar graph above a heart-rate panel, plus Start and Stop buttons
 * that switch a platform timer on and off. The constructor seeds the graph with one point and one
 * arrow, styles the plot view and lays out the page. It creates the timer disabled, with an
 * interval of 20. Each tick posts work to the main thread that appends a point built from a
 * running counter and redraws the graph.
 */
using System;

using System.Threading;

using Xamarin.Forms;

using OxyPlot.Xamarin.Forms;

using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using OxyPlot;

namespace UserSoftware
{
    public class OxyplotPolarPage : ContentPage
    {
        // SCreen for testing graphs a polar graphs
		private Support.CPolarGraph m_polar_graph;
		/// <summary>
		/// A new instance is requested from DependencyService, so this page gets its own timer and
		/// does not share one with other pages.
		/// </summary>
		private ITimer m_refresh_timer;

		/// <summary>
		/// Starts at 1, so the first tick adds (10, 1), the second (20, 2), and so on. It is never
		/// reset, so pressing Stop and then Start carries on from the last value.
		/// </summary>
		private int curr_value = 1;

		public OxyplotPolarPage()
		{
			PlotView v_plot_view = new PlotView();
			m_polar_graph = new Support.CPolarGraph(v_plot_view, "Ejemplo polar", OxyColors.Red, 10, 3,5,true);
			m_polar_graph.SetLegend("ejemplo (units()");
			m_polar_graph.AddValue(0, 0);
			m_polar_graph.SetLastLoops(1);
			m_polar_graph.ArrowValue_Add("oca", "oca", OxyColor.FromArgb(255, 134, 173, 0));
			m_polar_graph.ArrowValue_SetValue("oca", 90);
			OxyColor _fill = OxyColors.LightCyan, _stroke = OxyColor.FromArgb(255, 102, 102, 102);

			m_polar_graph.RefreshGraph();

			//*** COLORES PLOT AREA ***//
			v_plot_view.Model.PlotMargins = new OxyThickness(10, 10, 10, 10);
			v_plot_view.VerticalOptions = LayoutOptions.Fill;
			v_plot_view.HorizontalOptions = LayoutOptions.Fill;
			// Colores gráfica
			v_plot_view.Model.Background = OxyColor.FromArgb(255, 74, 74, 74);
			v_plot_view.Model.PlotAreaBackground = OxyColor.FromArgb(255, 74, 74, 74);
			v_plot_view.Model.PlotAreaBorderColor = OxyColor.FromArgb(255, 74, 74, 74);

			m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
			// The timer stays off until Start is pressed, so no points are added while the page is
			// only being built.
			m_refresh_timer.Enabled = false;
			m_refresh_timer.Interval = 20;
			m_refresh_timer.Tick += timerElapsed;

			Button bot_start = new Button
			{
				Text = "Start",
			};
			bot_start.Clicked += (sender, e) =>
			{
				m_refresh_timer.Enabled = true;
			};

			Button bot_stop = new Button
			{
				Text = "Stop",
			};
			bot_stop.Clicked += (sender, e) =>
			{
				m_refresh_timer.Enabled = false;
			};

			Label v_training_time = new Label()
			{
				Text = MsgLocale.TITLE_RIDE.Replace("\\n", Environment.NewLine),
				BackgroundColor = Color.FromRgba(74, 74, 74, 1),
				TextColor = Color.White,
			};

			StackLayout v_courses_bot_layout = new StackLayout
			{
				Children = { bot_start, bot_stop, v_training_time }, // Si no se declaran el canvas no se hace hasta que se llama
				Orientation = StackOrientation.Horizontal,
			};

			cntrl_panel_value v_heart_rate = new cntrl_panel_value(ID_PARAM_NAME.HEART_RATE);
			v_heart_rate.ParamName_string("Heart Rate");
			v_heart_rate.ParamValueFormat("###");
			v_heart_rate.ParamUnit_string("bpm");

			v_plot_view.HeightRequest = 300;
			StackLayout v_master_layout = new StackLayout
			{
				Children = { v_courses_bot_layout, v_plot_view, v_heart_rate }, // Si no se declaran el canvas no se hace hasta que se llama
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.Black
			};

			Title = "Polar test page";
			Padding = new Thickness(0, 20, 0, 0);
			Content = v_master_layout;

			

        }

		public void timerElapsed(object o, EventArgs e)
		{
			// The tick may arrive off the UI thread, so the graph update and the counter increment
			// run inside this main-thread callback.
			Device.BeginInvokeOnMainThread(() =>
			{
				m_polar_graph.AddValue(curr_value*10, curr_value);
				curr_value++;
				m_polar_graph.RefreshGraph();
			});
		}
	}
}
