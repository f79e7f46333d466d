/*
 * Builds the ride recording screen from the enabled ride pages in the configuration and keeps its
 * panels updated from recording messages. CreatePages turns each enabled page's parameter names
 * into coloured control panels and picks a layout from each page's panel count. It hands all pages
 * to the base class and also collects every panel in one flat list. Each data update message then
 * writes the current value into every collected panel, and rewrites the lap button text when the
 * lap count changes.
 */
namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using static UserSoftware.CfgDataMgr;
    using Usersoftware.FrmExtensions;
    using Xamarin.Forms;

    /// <summary>
    /// Ride recording page
    /// </summary>
    internal class frm_ride_recording : frm_generic_recording_task_cv
    {
        /// <summary>
        /// This flat list spans all pages and is what the update handler walks, so a panel not
        /// added here never receives values.
        /// </summary>
        private List<Icntrl_panel> m_list_cntrl_panels = new List<Icntrl_panel>();

        public frm_ride_recording(NavigationPage navigation_page)
            : base(navigation_page, MsgLocale.TITLE_RIDE, RECORDING_MODE.RIDE)
        {
            this.CreatePages();

        }

        private void CreatePages()
        {
            Icntrl_panel new_cntrl_panel;
            List<PagePanels> list_page_panels;
            List<PageDesign> list_page_designs;
            CUserCntrlPanelCfg user_control_panel_cfg;

            list_page_panels = new List<PagePanels>();
            list_page_designs = new List<PageDesign>();
            user_control_panel_cfg = new CUserCntrlPanelCfg();

            // Disabled pages and pages with no parameter names add nothing. Panel colour depends
            // on the position within its own page, so the first panel of every page gets the same
            // colour.
            foreach (var item in CfgDataMgr.Instance.CfgRide.RidePages.list_pages)
            {
                if (item.is_enabled == false)
                {
                    continue;
                }

                List<Icntrl_panel> list_cntrl_panels;
                int i_param;

                list_cntrl_panels = new List<Icntrl_panel>();

                i_param = 0;
                foreach (var id_param_name in item.param_names)
                {
                    new_cntrl_panel = user_control_panel_cfg.GetUserCntrlPanel(id_param_name);
                    new_cntrl_panel.PanelColor = RidePageDesignHelper.GetParamColor(i_param);
                    list_cntrl_panels.Add(new_cntrl_panel);
                    i_param++;
                }

                if (list_cntrl_panels.Count > 0)
                {
                    list_page_panels.Add(new PagePanels()
                    {
                        cntrl_panels = list_cntrl_panels.ToArray(),
                    });

                    this.m_list_cntrl_panels.AddRange(list_cntrl_panels);
                }
            }

            // Designs are added in the same order as the pages, so the two arrays passed to
            // SetPages line up by index.
            foreach (var page_panel in list_page_panels)
            {
                int count;
                PageDesign page_design;

                count = page_panel.cntrl_panels.Length;
                page_design = RidePageDesignHelper.GetPageDesign(count);

                list_page_designs.Add(page_design);
            }

            if (list_page_panels.Count > 0)
            {
                this.SetPages(list_page_panels.ToArray(), list_page_designs.ToArray());
            }
            else
            {
                // The warning task is not awaited, so the constructor goes on while the warning is
                // shown.
                UserWindows.ShowWarningAsync(
                        this, 
                        MsgLocale.frm_ride_recording_warning_no_param_to_display, 
                        false);
            }

            int last_laps;

            // The last shown lap count is seeded with -1, so the first lap value received, such as
            // 0, differs and sets the button text.
            last_laps = -1;
            this.m_btn_lap.CustomTag = last_laps;
        }

        protected override void OnRecordingTaskDataUpdatedMessage(RecordingTaskDataUpdatedMessage message)
        {
            // The lock is held only while the update is queued. The body of the delegate runs
            // later on the main thread, which is where the panels and the button are changed.
            lock (this)
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    foreach (var cntrl_panel in this.m_list_cntrl_panels)
                    {
                        var param_name = cntrl_panel.ParamName;
                        // Each panel fetches its own parameter from the message buffer by name.
                        var param_value = message.UserMeasBuffer.Get(param_name);

                        cntrl_panel.ParamValue = param_value;
                    }

                    // The explicit cast passes null through, but throws if the buffer holds a
                    // different value type for LAPS.
                    var laps = (CParamValueDouble)message.UserMeasBuffer.Get(ID_PARAM_NAME.LAPS);

                    if (laps != null)
                    {
                        if (laps.Value1.HasValue)
                        {
                            int last_laps;
                            int laps_int;

                            // CustomTag holds the last lap count shown, and the double is
                            // truncated, so 3.9 shows as 3. The text is rebuilt only when the
                            // count changes: a tag of 2 and a value of 3.0 give the lap label
                            // followed by (3).
                            last_laps = (int)this.m_btn_lap.CustomTag;
                            laps_int = (int)laps.Value1.Value;

                            if (laps_int != last_laps)
                            {
                                this.m_btn_lap.Text = MsgLocale.btn_Lap + " (" + laps_int + ")";
                                this.m_btn_lap.Text = this.m_btn_lap.Text.TittleToUpper();

                                this.m_btn_lap.CustomTag = (Int32)laps_int;
                            }
                        }
                    }
                });
            }
        }
    }
}
