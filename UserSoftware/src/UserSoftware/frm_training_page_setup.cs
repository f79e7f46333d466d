/*
 * Lets the user choose how many values a single ride page shows and which parameter goes in each
 * slot, editing the page item's param_names list in place. The constructor adds a settings toolbar
 * button and draws the page, and it opens the count picker at once if the page has no parameters.
 * Choosing a count rebuilds the list from the old names plus defaults. Tapping a panel opens a
 * group menu and then a parameter menu, and stores the choice at that panel's index. After each
 * change, RefreshData redraws one page whose panels carry their slot index and the tap handler.
 */
namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static UserSoftware.CfgDataMgr;
    using Usersoftware.FrmExtensions;
    using Xamarin.Forms;

    /// <summary>
    /// Setup page, choose the fields to display
    /// </summary>
    internal class frm_training_page_setup : frm_generic_param_grid_1w
    {
        private NavigationPage m_navigation_page;

        /// <summary>
        /// This is the configuration item being edited. Changes go straight into its list, so
        /// whoever passed it in sees them without any save step here.
        /// </summary>
        private Cfg_Ride_Page_Item m_page_item;

        public frm_training_page_setup(NavigationPage navigation_page, string title, Cfg_Ride_Page_Item page_item)
            : base(title)
        {
            this.m_navigation_page = navigation_page;
            this.m_page_item = page_item;
            this.CreateButtonSettings();
            this.RefreshData();

            // A page with no parameters draws no panels to tap, so the count menu opens right
            // away. It is async void, and the constructor does not wait for it.
            if (this.m_page_item.param_names.Count == 0)
            {
                this.btn_settings_Clicked();
            }
        }

        private void CreateButtonSettings()
        {
            string imageSource;

            imageSource = "btn_settings.png";
            var toolbarItemSettings = new ToolbarItem
                (
                    MsgLocale.btn_Settings,
                    imageSource,
                    () =>
                    {
                        this.btn_settings_Clicked();
                    },
                    ToolbarItemOrder.Primary,
                    0
                );

            this.ToolbarItems.Add(toolbarItemSettings);
        }

        private async void btn_settings_Clicked()
        {
            try
            {
                List<string> list_actions = new List<string>();

                int i;
                string selected_action;

                // Every count from MIN_PARAMS to MAX_PARAMS inclusive is offered as text, and the
                // chosen text is parsed back with Convert.ToInt32.
                for (i = RidePageDesignHelper.MIN_PARAMS; i <= RidePageDesignHelper.MAX_PARAMS; i++)
                {
                    list_actions.Add(i.ToString());
                }

                string Title = MsgLocale.frm_training_page_setup_btn_settings_Clicked_menu_title;
                selected_action = await UserWindows.ShowMenuAsync(this, Title, list_actions);

                if (UserWindows.IsBtnCancel(selected_action))
                {
                    return;
                }

                int new_param_count = Convert.ToInt32(selected_action);
                List<ID_PARAM_NAME> old_param_names;
                List<ID_PARAM_NAME> default_param_names;
                int i_param;

                // A copy is taken first because the item's own list is emptied just below.
                old_param_names = new List<ID_PARAM_NAME>(this.m_page_item.param_names);
                default_param_names = RidePageDesignHelper.GetDefaultPageParamNames(new_param_count);

                // first, erase all params
                i_param = 0;
                this.m_page_item.param_names.Clear();

                // copy where mathing fields are (bot not more than param_count);
                for (i_param = 0; i_param < new_param_count && i_param < old_param_names.Count; i_param++)
                {
                    // The first min(new count, old count) names stay in their places. For example,
                    // old A,B,C with a count of 5 keeps A,B,C, and with a count of 2 keeps A,B.
                    this.m_page_item.param_names.Add(old_param_names[i_param]);
                }

                // add param not created
                for (; i_param < new_param_count && i_param < default_param_names.Count; i_param++)
                {
                    // The remaining slots are filled with defaults taken at the same positions, so
                    // A,B,C with a count of 5 and defaults d0..d4 becomes A,B,C,d3,d4. If the
                    // default list is shorter than the count, the page ends up shorter.
                    this.m_page_item.param_names.Add(default_param_names[i_param]);
                }

                // The page is redrawn from the new list, and slot tags are reassigned starting at
                // 0.
                this.RefreshData();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        /// <summary>
        /// Update the pages
        /// </summary>
        private void RefreshData()
        {
            Icntrl_panel new_cntrl_panel;
            List<PagePanels> list_page_panels;
            List<PageDesign> list_page_designs;
            CUserCntrlPanelCfg user_control_panel_cfg;
            Cfg_Ride_Page_Item ride_page;
            List<Icntrl_panel> list_cntrl_panels;
            int i_param;

            list_page_panels = new List<PagePanels>();
            list_page_designs = new List<PageDesign>();
            user_control_panel_cfg = new CUserCntrlPanelCfg();

            ride_page = this.m_page_item;

            list_cntrl_panels = new List<Icntrl_panel>();

            i_param = 0;
            foreach (var id_param_name in ride_page.param_names)
            {
                new_cntrl_panel = user_control_panel_cfg.GetUserCntrlPanel(id_param_name);
                new_cntrl_panel.PanelColor = RidePageDesignHelper.GetParamColor(i_param);
                // The slot index stored on the panel tells PanelClicked which entry of param_names
                // to replace.
                new_cntrl_panel.CustomTag = i_param;
                // New panels are created on every refresh, so each panel is subscribed exactly
                // once.
                new_cntrl_panel.PanelClicked += this.PanelClicked;
                list_cntrl_panels.Add(new_cntrl_panel);
                i_param++;
            }

            if (list_cntrl_panels.Count > 0)
            {
                list_page_panels.Add(new PagePanels()
                {
                    cntrl_panels = list_cntrl_panels.ToArray(),
                });
            }

            foreach (var page_panel in list_page_panels)
            {
                int count;
                PageDesign page_design;

                count = page_panel.cntrl_panels.Length;
                page_design = RidePageDesignHelper.GetPageDesign(count);

                list_page_designs.Add(page_design);
            }

            // With no parameters, SetPages is not called and whatever was shown before stays on
            // screen.
            if (list_page_panels.Count > 0)
            {
                this.SetPages(list_page_panels.ToArray(), list_page_designs.ToArray());
            }
        }

        private async void PanelClicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is a panel built by RefreshData, and its CustomTag holds the slot
                // index.
                Icntrl_panel cntr_panel = sender as Icntrl_panel;
                List<string> list_actions = new List<string>();
                ID_PARAM_GROUP_NAME[] arr_param_group_name;

                {
                    //// select the param group name
                    arr_param_group_name = this.GetAllParamGroupName();

                    list_actions.Clear();
                    // The menu entries are the translated group names, and the chosen text is
                    // mapped back to a group by FromString.
                    foreach (var param_group_name in arr_param_group_name)
                    {
                        list_actions.Add(this.Totring(param_group_name));
                    }

                    string Title;
                    string selected_action;

                    Title = MsgLocale.frm_training_page_setup_PanelClicked_select_param_group_name;
                    selected_action = await UserWindows.ShowMenuAsync(this, Title, list_actions);

                    if (UserWindows.IsBtnCancel(selected_action))
                    {
                        return;
                    }

                    {
                        ID_PARAM_GROUP_NAME param_group_name_selected;
                        ID_PARAM_NAME[] arr_param_name;

                        // This is a reverse lookup by text. If no group translates to the selected
                        // string it throws, and the catch below shows the error as a warning.
                        this.FromString(selected_action, out param_group_name_selected);

                        //// select the param name
                        arr_param_name = this.GetAllParamName(param_group_name_selected);

                        list_actions.Clear();
                        foreach (var param_name in arr_param_name)
                        {
                            list_actions.Add(this.Totring(param_name));
                        }

                        Title = MsgLocale.frm_training_page_setup_PanelClicked_select_param_name;
                        selected_action = await UserWindows.ShowMenuAsync(this, Title, list_actions);

                        if (UserWindows.IsBtnCancel(selected_action))
                        {
                            return;
                        }

                        ID_PARAM_NAME param_name_selected;

                        this.FromString(param_group_name_selected, selected_action, out param_name_selected);

                        // Only the tapped slot is replaced, so the length of the list stays the
                        // same.
                        this.m_page_item.param_names[(int)cntr_panel.CustomTag] = param_name_selected;
                        this.RefreshData();
                    }
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex);
            }
        }

        private ID_PARAM_GROUP_NAME[] GetAllParamGroupName()
        {
            // Returns every value declared in the enum, cast back to the enum type.
            return Enum.GetValues(typeof(ID_PARAM_GROUP_NAME)).Cast<ID_PARAM_GROUP_NAME>().ToArray();
        }

        private void FromString(string value, out ID_PARAM_GROUP_NAME param_group_name)
        {
            ID_PARAM_GROUP_NAME[] arr_param_group_name;

            arr_param_group_name = this.GetAllParamGroupName();

            // The first group whose translation equals the text wins, so two groups with the same
            // translation cannot be told apart.
            foreach (var item in arr_param_group_name)
            {
                if (value == CParamNameMgr.Instance.GetParamGroupName_Translated(item))
                {
                    param_group_name = item;
                    return;
                }
            }

            throw new Exception(MsgLocale.error_value_not_found + " " + value);
        }

        private string Totring(ID_PARAM_GROUP_NAME value)
        {
            return CParamNameMgr.Instance.GetParamGroupName_Translated(value);
        }

        private ID_PARAM_NAME[] GetAllParamName(ID_PARAM_GROUP_NAME param_name_group)
        {
            return CParamNameMgr.Instance.GetParamNamePerGroup(param_name_group).ToArray();
        }

        private void FromString(ID_PARAM_GROUP_NAME param_name_group, string value, out ID_PARAM_NAME param_name)
        {
            ID_PARAM_NAME[] arr_param_name;

            arr_param_name = this.GetAllParamName(param_name_group);

            // The search covers only the given group, so a parameter from any other group is not
            // found and the method throws.
            foreach (var item in arr_param_name)
            {
                if (value == CParamNameMgr.Instance.GetParamName_Translated(item))
                {
                    param_name = item;
                    return;
                }
            }

            throw new Exception(MsgLocale.error_value_not_found + " " + value);
        }

        private string Totring(ID_PARAM_NAME value)
        {
            return CParamNameMgr.Instance.GetParamName_Translated(value);
        }
    }
}
