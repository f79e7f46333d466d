/*
 * Builds the basic-training page on a frm_generic_param_grid_ald. It adds three device-status
 * indicators, two buttons and ten panels: time, heart rate, power, cadence, balance, torque
 * effectiveness, pedal smoothness, a two-series line graph and two three-series bar graphs. The
 * panels are kept in fields so that frm_EventOrientationChanged can place them in the form's Grid,
 * with a 4×6 layout in portrait and an 8×3 layout in landscape. Every panel in the construction
 * list gets a CustomTag equal to its list position and shares one click handler, which shows that
 * tag and the parameter name in an info dialog. The form's button-click event swaps the time panel
 * for a separately built latitude panel.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace UserSoftware
{
	public class frm_grid_basic_training_ald
	{
		/// <summary>
		/// Generic grid form driven by this class; its GridParam is rebuilt on every orientation
		/// event, and its ContentPage is what the ContentPage property hands out.
		/// </summary>
		frm_generic_param_grid_ald m_frm;

		/// <summary>
		/// Panels typed as Icntrl_panel come from CUserCntrlPanelCfg, so only interface members
		/// (PanelColor, ParamValue, CustomTag, PanelClicked) are used on them; the concrete-typed
		/// panels are built here and set up through their own methods.
		/// </summary>
		Icntrl_panel m_cntrl_time;

		cntrl_panel_value m_cntrl_hr;
		Icntrl_panel m_cntrl_power;
		cntrl_panel_value m_cntrl_cadence;
		Icntrl_panel m_cntrl_balance;
		cntrl_panel_value2 m_cntrl_torque_effectiveness;
		cntrl_panel_value2 m_cntrl_pedal_smoothness;

		cntrl_panel_graph_linear m_cntrl_graph_linear;
		cntrl_panel_graph_bar m_cntrl_graph_bar_right;
		cntrl_panel_graph_bar m_cntrl_graph_bar_left;

		/// <summary>
		/// The *_fillcolor variants keep the line color's RGB at alpha 64 for the line-graph fill,
		/// and balance, torque effectiveness and pedal smoothness keep partial alpha (128, 192,
		/// 192) for the bar graphs while their value panels get opaque copies.
		/// </summary>
		Color m_time_backcolor = Color.White;
		Color m_hr_backcolor = Color.Gray;
		Color m_power_backcolor = Color.FromRgba(134, 173, 0, 255);
		Color m_power_fillcolor = Color.FromRgba(134, 173, 0, 64);
		Color m_cadence_backcolor = Color.FromRgba(250, 174, 2, 255);
		Color m_cadence_fillcolor = Color.FromRgba(250, 174, 2, 64);
		Color m_balance_backcolor = Color.FromRgba(127, 24, 231, 128);
		Color m_torque_effectiveness_backcolor = Color.FromRgba(255, 146, 239, 192);
		Color m_pedal_smoothness_backcolor = Color.FromRgba(210, 145, 245, 192);

        /// <summary>
        /// Latitude panel built up front but never added to list_ocp, so it gets no CustomTag and
        /// no click handler; it appears only when frm_EventOnButtonClicked puts it in cell (0,0).
        /// </summary>
        Icntrl_panel m_cntrl_new;

		public frm_grid_basic_training_ald()
		{
			m_frm = new frm_generic_param_grid_ald(MsgLocale.TITLE_BASIC_TRAINING);
			// frm_EventOrientationChanged reads every panel field, so the layout depends on all of
			// them having been created in this constructor before the form raises that event.
			m_frm.EventOrientationChanged += frm_EventOrientationChanged;
			m_frm.EventButtonClicked += frm_EventOnButtonClicked;

			// Indicators are added in the order PWR, HR, GPS, reusing one local for each new
			// instance.
			cntrl_panel_device_status device_status = new cntrl_panel_device_status();
			device_status.DeviceName = "PWR";
			m_frm.AddDeviceStatus(device_status);
			device_status = new cntrl_panel_device_status();
			device_status.DeviceName = "HR";
			m_frm.AddDeviceStatus(device_status);
			device_status = new cntrl_panel_device_status();
			device_status.DeviceName = "GPS";
			m_frm.AddDeviceStatus(device_status);

			m_frm.AddButton("Lap", "Lap");
			m_frm.AddButton("Start", "Start");

			// Insertion order sets each CustomTag in the loop below: time 0, heart rate 1, power
			// 2, cadence 3, balance 4, torque effectiveness 5, pedal smoothness 6, line graph 7,
			// left bar 8, right bar 9.
			List<Icntrl_panel> list_ocp = new List<Icntrl_panel>();

			CUserCntrlPanelCfg cntrl_cfg = new CUserCntrlPanelCfg();

            m_cntrl_new = cntrl_cfg.GetUserCntrlPanel(ID_PARAM_NAME.LATITUDE);

            // For config-built panels only PanelColor is set here; their other display settings
            // are whatever GetUserCntrlPanel returns.
            m_cntrl_time = cntrl_cfg.GetUserCntrlPanel(ID_PARAM_NAME.TIME_OF_DAY);
			m_cntrl_time.PanelColor = m_time_backcolor;
			list_ocp.Add(m_cntrl_time);

			m_cntrl_hr = new cntrl_panel_value(ID_PARAM_NAME.HEART_RATE);
			list_ocp.Add(m_cntrl_hr);
			m_cntrl_hr.ParamName_string("Heart Rate");
			m_cntrl_hr.ParamValueFormat("###");
			m_cntrl_hr.ParamUnit_string("bpm");
			m_cntrl_hr.ParamColor(m_hr_backcolor);

			m_cntrl_power = cntrl_cfg.GetUserCntrlPanel(ID_PARAM_NAME.POWER);
			m_cntrl_power.PanelColor = m_power_backcolor;
			list_ocp.Add(m_cntrl_power);

			m_cntrl_cadence = new cntrl_panel_value(ID_PARAM_NAME.CADENCE);
			list_ocp.Add(m_cntrl_cadence);
			m_cntrl_cadence.ParamName_string("Cadence");
			m_cntrl_cadence.ParamValueFormat("###");
			m_cntrl_cadence.ParamUnit_string("rpm");
			m_cntrl_cadence.ParamColor(m_cadence_backcolor);

			m_cntrl_balance = cntrl_cfg.GetUserCntrlPanel(ID_PARAM_NAME.BALANCE);
			// Rebuilding the color with alpha 255 gives the panel an opaque version of the balance
			// hue, while the bar graphs below use the 128-alpha original.
			m_cntrl_balance.PanelColor = new Color(m_balance_backcolor.R, m_balance_backcolor.G, m_balance_backcolor.B, 255);
			list_ocp.Add(m_cntrl_balance);

			m_cntrl_torque_effectiveness = new cntrl_panel_value2(ID_PARAM_NAME.TORQUE_EFFECTIVENESS);
			list_ocp.Add(m_cntrl_torque_effectiveness);
			m_cntrl_torque_effectiveness.ParamName_string("Torque Effectiveness");
			m_cntrl_torque_effectiveness.ParamValueFormat("###");
			m_cntrl_torque_effectiveness.ParamUnit_string("%");
			m_cntrl_torque_effectiveness.ParamColor(new Color(m_torque_effectiveness_backcolor.R, m_torque_effectiveness_backcolor.G, m_torque_effectiveness_backcolor.B, 255));

			m_cntrl_pedal_smoothness = new cntrl_panel_value2(ID_PARAM_NAME.PEDAL_SMOOTHNESS);
			list_ocp.Add(m_cntrl_pedal_smoothness);
			m_cntrl_pedal_smoothness.ParamName_string("Pedal Smoothness");
			m_cntrl_pedal_smoothness.ParamValueFormat("###");
			m_cntrl_pedal_smoothness.ParamUnit_string("%");
			m_cntrl_pedal_smoothness.ParamColor(new Color(m_pedal_smoothness_backcolor.R, m_pedal_smoothness_backcolor.G, m_pedal_smoothness_backcolor.B, 255));

			
			// Data set 0 is power and 1 is cadence, matching the order of the constructor
			// arguments and the indices used by DataSetColor and DataSetValue.
			m_cntrl_graph_linear = new cntrl_panel_graph_linear(ID_PARAM_NAME.POWER, ID_PARAM_NAME.CADENCE);
			list_ocp.Add(m_cntrl_graph_linear);
			m_cntrl_graph_linear.XAxisDefinition(10, 10, 1);
			m_cntrl_graph_linear.DataSetColor(0, m_power_backcolor, m_power_fillcolor);
			m_cntrl_graph_linear.DataSetColor(1, m_cadence_backcolor, m_cadence_fillcolor);

			// Both bar graphs take the same three parameters and are configured identically apart
			// from the boolean argument; the index-to-color mapping (2 balance, 1 torque
			// effectiveness, 0 pedal smoothness) matches the indices of the sample values in the
			// loop.
			m_cntrl_graph_bar_left = new cntrl_panel_graph_bar(new ID_PARAM_NAME[] { ID_PARAM_NAME.BALANCE, ID_PARAM_NAME.TORQUE_EFFECTIVENESS, ID_PARAM_NAME.PEDAL_SMOOTHNESS }, false);
            list_ocp.Add(m_cntrl_graph_bar_left);
			m_cntrl_graph_bar_left.XAxisDefinition(50, 25);
			m_cntrl_graph_bar_left.DataSetColor(2, m_balance_backcolor);
			m_cntrl_graph_bar_left.DataSetColor(1, m_torque_effectiveness_backcolor);
			m_cntrl_graph_bar_left.DataSetColor(0, m_pedal_smoothness_backcolor);

			m_cntrl_graph_bar_right = new cntrl_panel_graph_bar(new ID_PARAM_NAME[] { ID_PARAM_NAME.BALANCE, ID_PARAM_NAME.TORQUE_EFFECTIVENESS, ID_PARAM_NAME.PEDAL_SMOOTHNESS }, true);
			list_ocp.Add(m_cntrl_graph_bar_right);
			m_cntrl_graph_bar_right.XAxisDefinition(50, 25);
			m_cntrl_graph_bar_right.DataSetColor(2, m_balance_backcolor);
			m_cntrl_graph_bar_right.DataSetColor(1, m_torque_effectiveness_backcolor);
			m_cntrl_graph_bar_right.DataSetColor(0, m_pedal_smoothness_backcolor);

			//For testing
			m_cntrl_time.ParamValue = new CParamValueDateTime(1) { Value1 = DateTime.Now };
			// Heart rate gets 231 and cadence 150; the power and balance panels get no value in
			// this constructor.
			m_cntrl_hr.ParamValue(231);
			m_cntrl_cadence.ParamValue(150);

			// Two-value panels receive separate figures through ParamValue1 and ParamValue2, here
			// 45 and 55.
			m_cntrl_torque_effectiveness.ParamValue1(45);
			m_cntrl_torque_effectiveness.ParamValue2(55);
			m_cntrl_pedal_smoothness.ParamValue1(45);
			m_cntrl_pedal_smoothness.ParamValue2(55);

			for (int i = 0; i < list_ocp.Count; i++)
			{
				Icntrl_panel cntrl = list_ocp[i];

				// All listed panels share It_PanelClicked, which tells them apart by CustomTag and
				// concrete type.
				cntrl.PanelClicked += It_PanelClicked;

				//Assign tag to all controls
				cntrl.CustomTag = i;

				// Only the two graph branches do anything; value, value2 and time panels pass
				// through unchanged.
				if (cntrl is cntrl_panel_value)
				{

				}
				else if (cntrl is cntrl_panel_value2)
				{

				}
				else if (cntrl is cntrl_panel_time)
				{

				}
				else if (cntrl is cntrl_panel_graph_linear)
				{
					//For Testing
					cntrl_panel_graph_linear graph = (cntrl_panel_graph_linear)(cntrl as cntrl_panel_graph_linear);
					// Fills 26 points per series (j = 0..25) with Random.Next(1, 250), which gives
					// integers from 1 to 249 because the upper bound is exclusive.
					Random rnd = new Random();
					for (int j=0;j<=25;j++)
					{
						graph.DataSetValue(0, j, rnd.Next(1,250));//Power
						graph.DataSetValue(1, j, rnd.Next(1, 250));//Cadence
					}
				}
				else if (cntrl is cntrl_panel_graph_bar)
				{
					//For Testing
					(cntrl as cntrl_panel_graph_bar).DataSetValue(2, 25); // Balance
					(cntrl as cntrl_panel_graph_bar).DataSetValue(1, 50); // TE
					(cntrl as cntrl_panel_graph_bar).DataSetValue(0, 75); // PS
				}
			}
		}

		/// <summary>
		/// Shows "Id=&lt;CustomTag&gt;,&lt;name&gt; Clicked !!!" for the tapped panel. Value,
		/// value2 and time panels report their ParamName, and the graphs report their class name.
		/// Any other panel class leaves the name empty. For example, tapping the line graph shows
		/// "Id=7,cntrl_panel_graph_linear Clicked !!!".
		/// </summary>
		async void It_PanelClicked(object sender, EventArgs e)
		{
            // The sender must be an Icntrl_panel, because cntrl is dereferenced for CustomTag
            // without a null check.
            Icntrl_panel cntrl = sender as Icntrl_panel;
			string new_param_name = "";

			if (cntrl is cntrl_panel_value)
			{
				new_param_name = ((Icntrl_panel)(cntrl as cntrl_panel_value)).ParamName.ToString();
			}
			else if (cntrl is cntrl_panel_value2)
			{
				new_param_name = ((Icntrl_panel)(cntrl as cntrl_panel_value2)).ParamName.ToString();
			}
			else if (cntrl is cntrl_panel_time)
			{
				new_param_name = ((Icntrl_panel)(cntrl as cntrl_panel_time)).ParamName.ToString();
			}
			else if (cntrl is cntrl_panel_graph_linear)
			{
				new_param_name = "cntrl_panel_graph_linear";
			}
			else if (cntrl is cntrl_panel_graph_bar)
			{
				new_param_name = "cntrl_panel_graph_bar";
			}
			
			string msg = "Id=" + cntrl.CustomTag.ToString() + "," + new_param_name;
			// Because the handler is async void, the code that raised PanelClicked does not wait
			// for the dialog to close.
			await UserWindows.ShowInfoAsync(m_frm.ContentPage, msg + " Clicked !!!");
		}

		public ContentPage ContentPage
		{
			get { return m_frm.ContentPage; }
		}

		/// <summary>
		/// Rebuilds the grid for the new orientation by clearing it and re-adding equal star-sized
		/// columns and rows. Each panel is then placed by column, row, column span and row span,
		/// the argument order AddCntrlToGrid is called with here. Portrait (4×6) stacks the balance
		/// block under the power block; landscape (8×3) puts that block beside it in columns 4–7.
		/// </summary>
		void frm_EventOrientationChanged(frm_generic_param_grid_ald.PAGE_ORIENTATION page_orientation)
		{
			// same_width is the column count and first_height the row count; column_ix serves as
			// the loop counter for both.
			int same_width = 4;
			int first_height = 6;
			int column_ix;

			int row_ix = 0;
			int col_ix = 0;

			Grid grid = m_frm.GridParam;

			if (page_orientation == frm_generic_param_grid_ald.PAGE_ORIENTATION.PORTRAIT)
			{
				same_width = 4;
				first_height = 6;

				// Clearing first stops repeated orientation events from piling extra columns or
				// rows onto the previous layout.
				grid.ColumnDefinitions.Clear();
				for (column_ix = 0; column_ix < same_width; column_ix++)
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				}
				grid.RowDefinitions.Clear();
				for (column_ix = 0; column_ix < first_height; column_ix++)
				{
					grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
				}

				row_ix = 0;
				col_ix = 0;
				// Portrait row 0: time in columns 0–1, heart rate in columns 2–3.
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_time as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_hr, col_ix + 2, row_ix, 2, 1);

				row_ix = 1;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_power as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_cadence, col_ix, row_ix + 1, 2, 1);
				// The line graph spans columns 2–3 and rows 1–2, beside power (row 1) and cadence
				// (row 2).
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_linear, col_ix + 2, row_ix, 2, 2);

				row_ix = 3;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_balance as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_torque_effectiveness, col_ix, row_ix + 1, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_pedal_smoothness, col_ix, row_ix + 2, 2, 1);
				// Each bar graph is one column wide and three rows tall (rows 3–5), matching the
				// three stacked value panels.
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_bar_left, col_ix + 2, row_ix, 1, 3);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_bar_right, col_ix + 3, row_ix, 1, 3);
			}
			else
			{
				same_width = 8;
				first_height = 3;

				grid.ColumnDefinitions.Clear();
				for (column_ix = 0; column_ix < same_width; column_ix++)
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				}
				grid.RowDefinitions.Clear();
				for (column_ix = 0; column_ix < first_height; column_ix++)
				{
					grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
				}

				row_ix = 0;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_time as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_hr, col_ix + 2, row_ix, 2, 1);

				row_ix = 1;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_power as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_cadence, col_ix, row_ix + 1, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_linear, col_ix + 2, row_ix, 2, 2);

				// Landscape lays out columns 0–3 exactly like portrait rows 0–2, then starts the
				// balance block at row 0, column 4, so it fills columns 4–7 across all three rows.
				row_ix = 0;
				col_ix = 4;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_balance as View, col_ix, row_ix, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_torque_effectiveness, col_ix, row_ix + 1, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_pedal_smoothness, col_ix, row_ix + 2, 2, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_bar_left, col_ix + 2, row_ix, 1, 3);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_bar_right, col_ix + 3, row_ix, 1, 3);
			}

			m_frm.GridParam = grid;
		}

        /// <summary>
        /// Runs for the form's button event without checking which button was pressed. It removes
        /// the time panel and puts the latitude panel in cell (0,0) with a 1×1 span, one column
        /// narrower than the time panel's 2-column slot.
        /// </summary>
        void frm_EventOnButtonClicked(object sender, EventArgs e)
        {
            Grid grid = m_frm.GridParam;
			grid.Children.Remove(m_cntrl_time as View);
			CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_new as View, 0, 0, 1, 1);
        }

    }
}
