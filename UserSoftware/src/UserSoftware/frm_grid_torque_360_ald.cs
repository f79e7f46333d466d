/*
 * Builds the Torque 360 page on a frm_generic_param_grid_ald, with three device-status indicators,
 * two buttons, six single-parameter panels (time, heart rate, power, cadence, OCA, balance) and a
 * polar torque graph, all given colors and sample values in the constructor.
 * frm_EventOrientationChanged places the panel fields into the form's Grid. Portrait uses a 2×6
 * layout with the graph across the bottom half, and landscape a 4×3 layout with the graph on the
 * right half. Only the orientation event is subscribed; no panel-click or button handlers are
 * attached.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace UserSoftware
{
	public class frm_grid_torque_360_ald
	{
		frm_generic_param_grid_ald m_frm;

		/// <summary>
		/// Every panel here is a concrete type built directly, so its name, format, unit and color
		/// are set in this class.
		/// </summary>
		cntrl_panel_time m_cntrl_time;

		cntrl_panel_value m_cntrl_hr;
		cntrl_panel_value m_cntrl_power;
		cntrl_panel_value m_cntrl_cadence;
		cntrl_panel_value m_cntrl_oca;
		cntrl_panel_value2 m_cntrl_balance;
		cntrl_panel_graph_t360 m_cntrl_graph_t360;

		/// <summary>
		/// All colors are opaque (alpha 255); the OCA color is also used for the polar graph's
		/// arrow.
		/// </summary>
		Color m_time_backcolor = Color.White;
		Color m_hr_backcolor = Color.Gray;
		Color m_power_backcolor = Color.FromRgba(250, 174, 2, 255);
		Color m_cadence_backcolor = Color.FromRgba(127, 24, 231, 255);
		Color m_balance_backcolor = Color.FromRgba(231, 24, 214, 255);
		Color m_oca_backcolor = Color.FromRgba(134, 173, 0, 255);

		public frm_grid_torque_360_ald()
		{
			m_frm = new frm_generic_param_grid_ald(MsgLocale.TITLE_TORQUE_360);
			m_frm.EventOrientationChanged += frm_EventOrientationChanged;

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

			// Held as object, so the loop below dispatches on each entry's concrete type.
			List<object> list_ocp = new List<object>();

			m_cntrl_time = new cntrl_panel_time(ID_PARAM_NAME.TIME);
			list_ocp.Add(m_cntrl_time);
			m_cntrl_time.ParamName_string("Time");
			// "HH" in the format gives a 24-hour clock.
			m_cntrl_time.ParamValueFormat("HH:mm:ss");
			m_cntrl_time.ParamColor(m_time_backcolor);

			m_cntrl_hr = new cntrl_panel_value(ID_PARAM_NAME.HEART_RATE);
			list_ocp.Add(m_cntrl_hr);
			m_cntrl_hr.ParamName_string("Heart Rate");
			m_cntrl_hr.ParamValueFormat("###");
			m_cntrl_hr.ParamUnit_string("bpm");
			m_cntrl_hr.ParamColor(m_hr_backcolor);

			m_cntrl_power = new cntrl_panel_value(ID_PARAM_NAME.POWER);
			list_ocp.Add(m_cntrl_power);
			m_cntrl_power.ParamName_string("Power");
			m_cntrl_power.ParamValueFormat("###");
			m_cntrl_power.ParamUnit_string("Watts");
			m_cntrl_power.ParamColor(m_power_backcolor);

			m_cntrl_cadence = new cntrl_panel_value(ID_PARAM_NAME.CADENCE);
			list_ocp.Add(m_cntrl_cadence);
			m_cntrl_cadence.ParamName_string("Cadence");
			m_cntrl_cadence.ParamValueFormat("###");
			m_cntrl_cadence.ParamUnit_string("rpm");
			m_cntrl_cadence.ParamColor(m_cadence_backcolor);

			m_cntrl_oca = new cntrl_panel_value(ID_PARAM_NAME.OCA);
			list_ocp.Add(m_cntrl_oca);
			m_cntrl_oca.ParamName_string("OCA");
			m_cntrl_oca.ParamValueFormat("###");
			m_cntrl_oca.ParamUnit_string("deg");
			m_cntrl_oca.ParamColor(m_oca_backcolor);

			m_cntrl_balance = new cntrl_panel_value2(ID_PARAM_NAME.BALANCE);
			list_ocp.Add(m_cntrl_balance);
			m_cntrl_balance.ParamName_string("Balance");
			m_cntrl_balance.ParamValueFormat("###");
			m_cntrl_balance.ParamUnit_string("%");
			m_cntrl_balance.ParamColor(new Color(m_balance_backcolor.R, m_balance_backcolor.G, m_balance_backcolor.B, 255));

			m_cntrl_graph_t360 = new cntrl_panel_graph_t360();
			list_ocp.Add(m_cntrl_graph_t360);
			// The polar graph is configured through its PolarGraph member: first a legend label,
			// then an arrow registered under the key "oca", which ArrowValue_SetValue addresses by
			// that same key to set it to 90.
			m_cntrl_graph_t360.PolarGraph.SetLegend("Torque (Nm)");
			m_cntrl_graph_t360.PolarGraph.ArrowValue_Add("oca", "=ca", AppTheme.ToOxyColor(m_oca_backcolor));
			m_cntrl_graph_t360.PolarGraph.ArrowValue_SetValue("oca", 90);

			OxyPlot.OxyColor.FromAColor(128, AppTheme.ToOxyColor(AppTheme.OcpBackColor_Selected));
			OxyPlot.OxyColor.FromAColor(255, AppTheme.ToOxyColor(AppTheme.OcpForeColor_Selected));

			// Adds 480 points whose two arguments are equal: (0,0), (1,1) … (479,479).
			for (int i = 0; i < 480; i++)
			{
				m_cntrl_graph_t360.PolarGraph.AddValue(i, i);
			}


			//For testing
			m_cntrl_time.ParamValue(DateTime.Now);
			// Sample readings are heart rate 231, power 100, cadence 150 and OCA 45, with balance
			// split 52/48 through ParamValue1 and ParamValue2.
			m_cntrl_hr.ParamValue(231);
			m_cntrl_power.ParamValue(100);
			m_cntrl_cadence.ParamValue(150);
			m_cntrl_oca.ParamValue(45);
			m_cntrl_balance.ParamValue1(52);
			m_cntrl_balance.ParamValue2(48);

			// Only the linear-graph and bar-graph branches act, and none of the fields above is
			// declared as either type; the loop attaches no tags or click handlers.
			for (int i = 0; i < list_ocp.Count; i++)
			{
				object cntrl = list_ocp[i];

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
					cntrl_panel_graph_linear graph = (cntrl_panel_graph_linear)(list_ocp[i] as cntrl_panel_graph_linear);
					Random rnd = new Random();
					for(int j=0;j<=25;j++)
					{
						graph.DataSetValue(0, j, rnd.Next(1,250));//Power
						graph.DataSetValue(1, j, rnd.Next(1, 250));//Cadence
					}
				}
				else if (cntrl is cntrl_panel_graph_bar)
				{
					//For Testing
					(list_ocp[i] as cntrl_panel_graph_bar).DataSetValue(2, 25); // Balance
					(list_ocp[i] as cntrl_panel_graph_bar).DataSetValue(1, 50); // TE
					(list_ocp[i] as cntrl_panel_graph_bar).DataSetValue(0, 75); // PS
				}
			}
		}

		public ContentPage ContentPage
		{ 
			get { return m_frm.ContentPage; }
		}

		/// <summary>
		/// Clears and re-adds equal star-sized columns and rows, then places the panels two per
		/// row. Portrait uses 2 columns × 6 rows, with pairs in rows 0–2 and the polar graph
		/// spanning both columns of rows 3–5. Landscape uses 4 columns × 3 rows, with pairs in
		/// columns 0–1 and the graph in columns 2–3.
		/// </summary>
		void frm_EventOrientationChanged(frm_generic_param_grid_ald.PAGE_ORIENTATION page_orientation)
		{
			int same_width = 2;
			int first_height = 6;
			int column_ix;

			int row_ix = 0;
			int col_ix = 0;

			Grid grid = m_frm.GridParam;

			if (page_orientation == frm_generic_param_grid_ald.PAGE_ORIENTATION.PORTRAIT)
			{
				same_width = 2;
				first_height = 6;

				// Clearing first keeps repeated orientation events from adding columns or rows on
				// top of the previous layout.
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
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_time, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_hr, col_ix + 1, row_ix, 1, 1);

				row_ix = 1;
				col_ix = 0;

				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_power, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_cadence, col_ix + 1, row_ix, 1, 1);

				row_ix = 2;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_oca, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_balance, col_ix + 1, row_ix, 1, 1);

				row_ix = 3;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_t360, col_ix, row_ix, 2, 3);
			}
			else
			{
				same_width = 4;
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
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_time, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_hr, col_ix + 1, row_ix, 1, 1);

				row_ix = 1;
				col_ix = 0;

				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_power, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_cadence, col_ix + 1, row_ix, 1, 1);

				row_ix = 2;
				col_ix = 0;
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_oca, col_ix, row_ix, 1, 1);
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_balance, col_ix + 1, row_ix, 1, 1);

				row_ix = 0;
				col_ix = 2;
				// Starting the graph at column 2, row 0 makes its 2×3 span fill the right half of
				// the 4×3 grid.
				CntrlExtensions.AddCntrlToGrid(grid, m_cntrl_graph_t360, col_ix, row_ix, 2, 3);
			}
			m_frm.GridParam = grid;
		}
	}
}
