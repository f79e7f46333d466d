/*
 * Edits the boundaries of an ordered list of training zones passed in by the caller, shown beneath
 * optional read-only reference rows. Each zone row's Id is its list index, while reference rows
 * are forced to Id -1 so taps on them are ignored. Changing a boundary updates both the zone and
 * its neighbour, keeping adjacent zones joined so that zone i's min equals zone i-1's max. It then
 * calls the caller's save action and rebuilds the list with RefreshData. The first zone is shown
 * only by its upper bound and the last only by its lower bound.
 */
using System;
using System.Collections.Generic;


using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
    {
    // ------------------------------------------------
    internal class frm_training_zones : frm_generic_list_grouped
        {
        NavigationPage m_navigation_page;
        /// <summary>
        /// Edited in place: the zone items it holds are changed directly, so the save action only
        /// has to store the profile that owns them.
        /// </summary>
        CfgDataMgr.Cfg_User_Profile_Zones m_zone;
        /// <summary>
        /// Appended verbatim after each number, so it must include any leading space the display
        /// needs.
        /// </summary>
        string m_zone_units;
        Action m_save_zone;
        /// <summary>
        /// Shown above the zones. It may be null or empty, in which case no reference group
        /// appears.
        /// </summary>
        List <VMListSimple> m_reference_values;


        // ------------------------------------------------
        public frm_training_zones(
            NavigationPage navigation_page, 
            string title, 
            CfgDataMgr.Cfg_User_Profile_Zones zone, 
            string zone_units, 
            Action save_zone,
            List<VMListSimple> reference_values = null) : base(title)
            {
            this.m_navigation_page  = navigation_page;
            this.m_zone             = zone;
            this.m_zone_units       = zone_units;
            this.m_save_zone        = save_zone;
            this.m_reference_values = reference_values;

            this.ListView.ItemTapped += ItemListTapped;

            RefreshData();
            }


        // ------------------------------------------------
        async private void ItemListTapped(object sender, ItemTappedEventArgs e)
            {
            try
                {
                VMListSimple selectedItem = e.Item as VMListSimple;

                ListView.SelectedItem = null;

                // Returns before the delay, so taps on reference rows do nothing.
                if (selectedItem.Id < 0) return;

                await System.Threading.Tasks.Task.Delay(250);

                int inx_top_zone    = 0;
                int inx_bot_zone    = m_zone.list_zones.Count - 1;
                int inx             = selectedItem.Id;

                CfgDataMgr.Cfg_User_Profile_Zone_Item up_zone = m_zone.list_zones[inx];

                bool edit_min   = false;
                bool edit_max   = false;

                // The first zone has only an upper bound and the last only a lower bound, so they
                // skip the choice menu. Middle zones ask which bound to change.
                if (inx == inx_top_zone)
                    {
                    //  Top zone, only edit maximum.
                    edit_max = true;
                    }
                else if (inx == inx_bot_zone)
                    {
                    // Last zone, only edit minimum
                    edit_min = true;
                    }
                else
                    {
                    string title = selectedItem.Name;

                    string opt_minimum  = MsgLocale.frm_training_zones_edit_zone_min_value + " " + up_zone.min.ToString();
                    string opt_maximum  = MsgLocale.frm_training_zones_edit_zone_max_value + " " + up_zone.max.ToString();

                    var list_options = new List<string>();
                    list_options.AddRange(new string[] { opt_minimum, opt_maximum });

                    string opc = await UserWindows.ShowMenuAsync(this, title, list_options);
                    if (UserWindows.IsBtnCancel(opc) == true)
                        {
                        // User has pressed button CANCEL
                        return;
                        }

                    // If the returned text matches neither option, no bound is edited, but the
                    // zone is still saved and redrawn below.
                    if (opc == opt_minimum) edit_min = true;
                    else if (opc == opt_maximum) edit_max = true;
                    }

                if (edit_min)
                    {
                    string msg                  = string.Format(MsgLocale.popup_message_input_value, MsgLocale.frm_training_zones_edit_zone_min_value);
                    string default_value        = up_zone.min.ToString();
                    // A new lower bound must stay between the previous zone's min and this zone's
                    // max. For example, with a previous zone of 40-55 and this zone at 55-75, the
                    // allowed range is 40..75.
                    int range_min_value         = this.m_zone.list_zones[inx - 1].min;
                    int range_max_value         = up_zone.max;

                    int new_value = Convert.ToInt32(
                        await EnterValue(msg, default_value, range_min_value, range_max_value) );

                    up_zone.min                 = new_value;
                    // The previous zone's max is set to the same value so the boundary stays
                    // shared.
                    m_zone.list_zones[inx-1].max = new_value;
                    }
                else if (edit_max)
                    {
                    string msg                  = string.Format(MsgLocale.popup_message_input_value, MsgLocale.frm_training_zones_edit_zone_max_value);
                    string default_value        = up_zone.max.ToString();
                    int range_min_value         = up_zone.min;
                    // The upper bound may range from this zone's min up to the next zone's max.
                    // For example, a zone of 55-75 followed by 75-90 allows 55..90, and entering
                    // 80 gives 55-80 and 80-90.
                    int range_max_value         = this.m_zone.list_zones[inx + 1].max;

                    int new_value = Convert.ToInt32(
                        await EnterValue(msg, default_value, range_min_value, range_max_value) );

                    up_zone.max                  = new_value;
                    m_zone.list_zones[inx + 1].min = new_value;
                    }

                // Also runs after a cancelled input, since EnterValue then returns the old value
                // and the bound is rewritten unchanged.
                m_save_zone();
                RefreshData();
                }
            catch (Exception ex)
                {
                UserWindows.ShowWarning(this, ex, false);
                }

            }


        /// <summary>
        /// Prompts repeatedly until the user cancels or enters an integer within
        /// range_min_value..range_max_value inclusive. Cancelling returns the value passed in, so
        /// callers get the unchanged default.
        /// </summary>
        async private Task<string> EnterValue(string msg, string value, 
            int range_min_value, int range_max_value)
            {
            UserWindows.RET_INPUT ret_input = null;

            bool is_integer = true;

            bool is_valid = false;

            while (is_valid == false)
                {
                Keyboard keyboard = (is_integer == true) ? Keyboard.Numeric : Keyboard.Default;

                ret_input = await UserWindows.ShowInputAsync(this, msg, value, "", keyboard: keyboard);

                // check button pressed
                if (UserWindows.IsBtnCancel(ret_input.btn_pressed) == true)
                    {
                    // user has pressed button cancel
                    return value;
                    }

                //  OK has been pressed                
                // check if valid
                if (is_integer == true)
                    {
                    int value_int;
                    if (int.TryParse(ret_input.value, out value_int) == true)
                        {
                        // Value is integer
                        if (value_int < range_min_value || value_int > range_max_value)
                            {
                            // For example, a range of 40 to 75 is shown as 40 .. 75 after the
                            // error text.
                            string s_message = 
                                MsgLocale.error_value_out_of_range + " " + 
                                range_min_value.ToString() + " .. " +
                                range_max_value.ToString();

                            await UserWindows.ShowWarningAsync(this, s_message, false);
                            }
                        else
                            {
                            is_valid = true;
                            }
                        }
                    else
                        {
                        await UserWindows.ShowWarningAsync(this, 
                            MsgLocale.error_value_invalid, false);
                        }
                    }
                }

            // Reached only after a valid entry, so the text parses as an integer.
            return ret_input.value;
            }


        private void RefreshData()
            {
            // Create Reference Group
            VMListGroupedSimple rv_empty = new VMListGroupedSimple()
                {
                GroupName = MsgLocale.frm_training_zones_FieldGroup_References
                };

            if (m_reference_values != null && m_reference_values.Count > 0)
                {
                // Add reference items
                foreach (VMListSimple itm in m_reference_values)
                    {
                    // Overwrites the Id of the caller's items so that ItemListTapped treats them
                    // as non-editable.
                    itm.Id = -1;
                    rv_empty.Add(itm);
                    }
                }


            // Create zones group
            VMListGroupedSimple rv_zones = new VMListGroupedSimple()
                {
                GroupName = MsgLocale.frm_training_zones_FieldGroup_Zones
                    };

            int inx_top_zone= 0;
            int inx_bot_zone= m_zone.list_zones.Count - 1;
            for (int x = inx_top_zone; x <= inx_bot_zone; x++)
                {
                CfgDataMgr.Cfg_User_Profile_Zone_Item itm = m_zone.list_zones[x];
                int id = x;

                string name = string.Format(MsgLocale.frm_training_zones_Field_Zone, itm.zone_id);

                string value = "";
                // For example, with units " %", the first zone reads < 55 %, the last reads > 90
                // %, and a middle zone reads 55 % - 75 %.
                if (x == inx_top_zone)
                    {
                    // range value for top zone 
                    value = " < " + itm.max.ToString() + m_zone_units;
                    }
                else if (x == inx_bot_zone)
                    {
                    // range value for bottom zone
                    value = " > " + itm.min.ToString() + m_zone_units;
                    }
                else
                    {
                    // range value for rest of zones
                    value = itm.min.ToString() + m_zone_units + " - " + itm.max.ToString() + m_zone_units;
                    }

                rv_zones.Add(new VMListSimple()
                    {
                    Id = id, 
                    Name = name, 
                    Value = value
                    });
                }

            // Update listview items
            VMListGroupedSimple va = new VMListGroupedSimple();

            // The reference group is added only when it has rows, so without references the zones
            // group stands alone.
            if (rv_empty.Count > 0)
                {
                va.Groups.Add(rv_empty);
                }
            va.Groups.Add(rv_zones);

            ListItems = va;
            }
        }
    }
