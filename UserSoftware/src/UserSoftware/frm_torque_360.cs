/*
 * Shows a live torque-360 recording page: seven value panels (time, balance, power, cadence, heart
 * rate, OCA, OCP) plus a polar graph of torque against angle with an "oca" arrow. Recording
 * messages may arrive faster than the screen redraws, so each measurement buffer is queued under a
 * lock. A periodic timer then drains the queue and, on the main thread, plots every angle/torque
 * pair, shows the newest buffer's values in the panels and points the arrow at the latest OCA. The
 * timer is stopped while the page is hidden and restarted when it reappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixrora.SupportLib;
using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
    class frm_torque_360 : frm_generic_recording_task_1w
    {
        cntrl_panel_graph_t360 m_cntrl_graph_t360;

        /// <summary>
        /// Drives the redraw; it is enabled in the constructor, OnAppearing and OnDisappearing.
        /// </summary>
        ITimer m_refresh_timer;

        Color m_time_backcolor    = Color.White;
        Color m_balance_backcolor = Color.FromRgba(255, 109, 13, 255);
        /// <summary>
        /// The last argument is alpha, so the power colour (128) is about half transparent and
        /// cadence and heart rate (192) are three-quarters opaque.
        /// </summary>
        Color m_power_backcolor   = Color.FromRgba(127, 24, 231, 128);
        Color m_cadence_backcolor = Color.FromRgba(255, 146, 239, 192);
        Color m_hr_backcolor      = Color.FromRgba(210, 145, 245, 192);

        Color m_oca_backcolor = Color.FromRgba(134, 173, 0, 255);
        Color m_ocp_backcolor = Color.FromRgba(250, 174, 2, 255);

        /// <summary>
        /// The refresh loop walks this list and fills each panel from the newest buffer by the
        /// panel's own ParamName.
        /// </summary>
        List<Icntrl_panel> m_list_cntrl_panels = new List<Icntrl_panel>();

        /// <summary>
        /// Shared between the message handler and the timer tick; every access is guarded by
        /// lock(this).
        /// </summary>
        List<Meas_Buffer> m_list_meas_buffer = new List<Meas_Buffer>();

        public frm_torque_360(NavigationPage navigation_page) : base(navigation_page, MsgLocale.TITLE_TORQUE_360, RECORDING_MODE.TORQUE_360)
        {
            CUserCntrlPanelCfg user_cntrl_panel_cfg = new CUserCntrlPanelCfg();

            Icntrl_panel cntrl_panel;

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.TIME);
            cntrl_panel.PanelColor = m_time_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.BALANCE);
            cntrl_panel.PanelColor = m_balance_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.POWER);
            cntrl_panel.PanelColor = m_power_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.CADENCE);
            cntrl_panel.PanelColor = m_cadence_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.HEART_RATE);
            cntrl_panel.PanelColor = m_hr_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.OCA);
            cntrl_panel.PanelColor = m_oca_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            cntrl_panel = user_cntrl_panel_cfg.GetUserCntrlPanel(ID_PARAM_NAME.OCP);
            cntrl_panel.PanelColor = m_ocp_backcolor;
            m_list_cntrl_panels.Add(cntrl_panel);

            m_cntrl_graph_t360 = new cntrl_panel_graph_t360();

            string polar_title = CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.TORQUE) + "(" +
                                 CParamUnitMgr.Instance.GetSymbol_Translated(ID_PARAM_UNIT.NEWTON_METRE) + ")";

            m_cntrl_graph_t360.PolarGraph.SetLegend(polar_title);
            // The key "oca" must match the one used with ArrowValue_SetValue in the tick handler.
            m_cntrl_graph_t360.PolarGraph.ArrowValue_Add("oca", "oca", AppTheme.ToOxyColor(m_oca_backcolor));

            // The digits 0–7 match the eight entries of cntrl_panel_list built below, where the
            // polar graph, added last, is 7 and takes the largest area.
            PageDesign page_design = new PageDesign(8,
                       new string[] {
                            "000111", "223344",
                            "555666", "777777",
                            "777777", "777777" },
                       new string[] { "000111777777", "223344777777", "555666777777" }
            );

            List<Icntrl_panel> cntrl_panel_list = new List<Icntrl_panel>();

            cntrl_panel_list.AddRange(m_list_cntrl_panels);
            // The graph goes last so that it gets index 7 in the page design strings.
            cntrl_panel_list.Add(m_cntrl_graph_t360);

            List<PagePanels> page_panels = new List<PagePanels>();

            page_panels.Add(
                new PagePanels()
                {
                    cntrl_panels = cntrl_panel_list.ToArray()
                }
            );

            List<PageDesign> page_design_list = new List<PageDesign>();
            page_design_list.Add(page_design);

            this.SetPages(page_panels.ToArray(), page_design_list.ToArray());

            m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
            m_refresh_timer.Enabled = true;
            // The Tick handler is attached after this point and works on whatever has queued up
            // since the last tick.
            m_refresh_timer.Interval = 20;
            m_refresh_timer.Tick += refresh_timer_Tick;

        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            m_refresh_timer.Enabled = false;
        }

        /// <summary>
        /// Resumes the ticks when the page is shown again, so queued data is drained and displayed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            m_refresh_timer.Enabled = true;
        }

        protected override void OnRecordingTaskDataUpdatedMessage(RecordingTaskDataUpdatedMessage message)
        {
            lock(this)
            {
                // Only queues the buffer; all drawing happens in refresh_timer_Tick, so this
                // handler stays short for the thread delivering the messages.
                m_list_meas_buffer.Add(message.UserMeasBuffer);
            }
        }

        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                List<Meas_Buffer> list_meas_buffer = new List<Meas_Buffer>();

                lock (this)
                {
                    // The queue is copied and cleared inside the lock, so buffers arriving during
                    // the UI work go into the next batch and none is handled twice.
                    list_meas_buffer = m_list_meas_buffer.ToList();

                    m_list_meas_buffer.Clear();
                }

                // The closure captures the local copy, so the main-thread work never touches the
                // shared queue.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //Refresh Polar graph
                    //Update graphic
                    if (list_meas_buffer.Count > 0)
                    {
                        foreach (Meas_Buffer meas_buffer in list_meas_buffer)
                        {
                            CParamValueDouble angle = meas_buffer.Get(ID_PARAM_NAME.ANGLE, false) as CParamValueDouble;
                            CParamValueDouble torque = meas_buffer.Get(ID_PARAM_NAME.TORQUE, false) as CParamValueDouble;

                            // A sample is plotted only when both angle and torque exist and have a
                            // value; any other sample is skipped.
                            if(angle!=null)
                            {
                                if (angle.Value1.HasValue)
                                {
                                    if (torque != null)
                                    {
                                        if (torque.Value1.HasValue)
                                        {
                                            m_cntrl_graph_t360.PolarGraph.AddValue(angle.Value1.Value, torque.Value1.Value);
                                        }
                                    }
                                }
                            }
                        }

                        // Redrawn once per batch rather than once per point.
                        m_cntrl_graph_t360.PolarGraph.RefreshGraph();

                        //Update Panels
                        Meas_Buffer mb = list_meas_buffer.Last();

                        CParamValueDouble paramValueDouble_oca = null;

                        foreach(Icntrl_panel cntrl_panel in m_list_cntrl_panels)
                        {
                            ID_PARAM_NAME param_name = cntrl_panel.ParamName;

                            CParamValue paramValue = mb.Get(param_name, false);

                            cntrl_panel.ParamValue = paramValue;

                            if(param_name == ID_PARAM_NAME.OCA)
                            {
                                paramValueDouble_oca =  paramValue as CParamValueDouble;
                            }
                        }

                        //OCA value on polar graph
                        if (paramValueDouble_oca != null)
                        {
                            if (paramValueDouble_oca.Value1.HasValue)
                            {
                                m_cntrl_graph_t360.PolarGraph.ArrowValue_SetValue("oca", paramValueDouble_oca.Value1.Value);
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
