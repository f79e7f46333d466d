/*
 * Shows the user profile as a grouped list with three parts. First comes the user name, then the
 * training values (weight, FTP, maximum heart rate and resting pulses) labelled with translated
 * unit symbols, then two rows opening the power and heart-rate zone editors. Tapping a value row
 * prompts for new text, writes it into that row's Value and calls SaveUserConfig. SaveUserConfig
 * parses all value rows back into the profile and assigns it to CfgDataMgr, so the rows act as the
 * working copy between taps. The zone editors receive a save action that reruns SaveUserConfig.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace UserSoftware
{
    public class frm_user_profile : frm_generic_list_grouped_image_right
        {
        /// <summary>
        /// Row Ids matched in the switch in ItemListTapped. Zone rows use the chevron style to show
        /// that they open another page.
        /// </summary>
        const int USERNAME_ID                = 10001;
        const int USERWEIGHT_ID              = 10002;
        const int USERFTP_ID                 = 10003;
        const int USERMAXHR_ID               = 10004;
        const int TRAININGZONESSELECTION_ID  = 10005;
        const int POWER_ZONES_ID             = 10006;
        const int HEART_RATE_ZONES_ID        = 10007;
        const int RESTING_PULSES_ID          = 10008;

        /// <summary>
        /// A single space shown in place of an empty user name; it is converted back to empty text
        /// before editing.
        /// </summary>
        const string FIX_USER_NAME_DEF = " ";

        readonly NavigationPage m_navigation_page;
        /// <summary>
        /// Loaded once in the constructor. The zone editors edit its zone lists, and SaveUserConfig
        /// writes it back.
        /// </summary>
        CfgDataMgr.Cfg_User_Profile m_user_cfg;        

        /// <summary>
        /// Kept as fields because SaveUserConfig reads each row's Value to rebuild the profile.
        /// </summary>
        VMListSimpleImage userName;
        VMListSimpleImage userWeight;
        VMListSimpleImage userFTP;
        VMListSimpleImage userMaxHR;
        VMListSimpleImage userRestingPulses;
        
       
        public frm_user_profile(NavigationPage navigation_page) : base(MsgLocale.TITLE_USER_PROFILE)
            {
            this.m_navigation_page  = navigation_page;
            this.m_user_cfg         = CfgDataMgr.Instance.CfgUserProfile;

            VMListGroupedSimpleImage vmitem = this.GetProfile();
            this.ListItems = vmitem;

            this.ListView.ItemTapped += ItemListTapped;
            }


        VMListGroupedSimpleImage GetProfile()
            {
            // -------------------------------------
            VMListGroupedSimpleImage groupData = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_user_profile_FieldGroup_Personal_Info
                };

            string value_name = m_user_cfg.UserName;
            // Only the empty string is replaced; a null name is passed to the row unchanged.
            if (value_name == "") value_name = FIX_USER_NAME_DEF;

            userName = new VMListSimpleImage()
                {
                Name    = MsgLocale.frm_user_profile_Field_User_Name,
                Value   = value_name,
                Id      = USERNAME_ID
                };
            
            groupData.Add(userName);       


            // -------------------------------------
            VMListGroupedSimpleImage groupData1 = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_user_profile_FieldGroup_Training_Values
                };

            userWeight = new VMListSimpleImage()
                {
                Name    = GetTitleUserWeight(),
                Value   = m_user_cfg.UserWeight.ToString(),
                Id      = USERWEIGHT_ID
                };

            userFTP = new VMListSimpleImage()
                {
                Name    = GetTitleUserFtp(),
                Value   = m_user_cfg.UserFtp.ToString(),
                Id      = USERFTP_ID
                };

            userMaxHR = new VMListSimpleImage()
                {
                Name    = GetTitleUsreMaximumHeartRate(),
                Value   = m_user_cfg.UserMaxHr.ToString(),
                Id      = USERMAXHR_ID
                };

            userRestingPulses = new VMListSimpleImage()
                {
                Name    = GetTitleUserRestingPulses(),
                Value   = m_user_cfg.UserRestingPulses.ToString(),
                Id      = USERMAXHR_ID
                };

            groupData1.Add(userWeight);
            groupData1.Add(userFTP);
            groupData1.Add(userMaxHR);
            groupData1.Add(userRestingPulses);


            // -------------------------------------
            VMListGroupedSimpleImage groupData2 = new VMListGroupedSimpleImage()
                {
                GroupName = MsgLocale.frm_user_profile_FieldGroup_Training_Zones
                };

            groupData2.Add(new VMListSimpleImage_chevron_right()
                {
                Name    = MsgLocale.frm_user_profile_Field_Power_Zones,
                Id      = POWER_ZONES_ID
                });

            groupData2.Add(new VMListSimpleImage_chevron_right()
                {
                Name    = MsgLocale.frm_user_profile_Field_Heart_Rate_Zones,
                Id      = HEART_RATE_ZONES_ID
                });

            // -------------------------------------
            VMListGroupedSimpleImage all = new VMListGroupedSimpleImage()
                {
                Groups = { groupData, groupData1, groupData2 }
                };

            return all;
            }


        bool IsNullOrEmty(string value)
            {
            return String.IsNullOrEmpty(value);
            }


        // Detect list selection and navigate to new view
        async private void ItemListTapped(object sender, ItemTappedEventArgs e)
            {
            VMListSimpleImage selectedItem = e.Item as VMListSimpleImage;

            ListView.SelectedItem = null;

            // Yields the UI thread for 250 ms after clearing the selection, before the prompt
            // appears.
            await System.Threading.Tasks.Task.Delay(250);

            // The row label, including any unit suffix, is inserted into the prompt text.
            string msg = string.Format(MsgLocale.popup_message_input_value, selectedItem.Name);
            string value = selectedItem.Value;

            switch (selectedItem.Id)
                {
                case USERNAME_ID:
                    // The placeholder space is cleared so the input box starts empty, and an empty
                    // result is turned back into the placeholder. As a result, SaveUserConfig
                    // stores a single space for an empty name.
                    if (value == FIX_USER_NAME_DEF)
                        {
                        value = "";
                        }

                    selectedItem.Value = 
                        await EnterValue(msg, value, false);

                    if (selectedItem.Value == "")
                        {
                        selectedItem.Value = FIX_USER_NAME_DEF;
                        }

                    // Save Profile
                    SaveUserConfig();
                    break;

                case USERWEIGHT_ID:
                    // Numeric rows get an integer-checked prompt, so the int.Parse in
                    // SaveUserConfig succeeds for the edited row.
                    selectedItem.Value = 
                        await EnterValue(msg, value, true);
                    // Save Profile
                    SaveUserConfig();
                    break;

                case USERFTP_ID:
                    selectedItem.Value = 
                        await EnterValue(msg, value, true);
                    // Save Profile
                    SaveUserConfig();
                    break;

                case USERMAXHR_ID:                  
                    selectedItem.Value = 
                        await EnterValue(msg, value, true);
                    // Save Profile
                    SaveUserConfig();
                    break;

                case RESTING_PULSES_ID:                  
                    selectedItem.Value = 
                        await EnterValue(msg, value, true);
                    // Save Profile
                    SaveUserConfig();
                    break;

                case POWER_ZONES_ID:                    
                    // The zone pages are pushed without waiting; their changes reach the config
                    // through the save action they are given.
                    EditPowerZones();
                    break;

                case HEART_RATE_ZONES_ID:
                    EditHrZones();
                    break;
            }
            }


        private void EditPowerZones()
            {
            // One read-only reference row, showing the current FTP taken from the stored config
            // rather than from the row, is shown above the power zones.
            List<VMListSimple> luw = new List<VMListSimple>();

            luw.Add(new VMListSimple
                {
                Name = GetTitleUserFtp(),
                Value = m_user_cfg.UserFtp.ToString()
                });

            // Saving the whole profile also stores the zone lists that were edited in place on
            // m_user_cfg.
            Action save = () =>
                {
                this.SaveUserConfig();                
                };

            // Power zone values are shown with " %" and heart-rate ones with "%"; for example, 55
            // % versus 55%.
            this.m_navigation_page.PushAsync(
                new frm_training_zones(
                    m_navigation_page, MsgLocale.frm_user_profile_Field_Power_Zones, 
                    m_user_cfg.UserPowerZones, " %", 
                    save, luw) );
            }


        private void EditHrZones()
            {
            List<VMListSimple> luw = new List<VMListSimple>();

            luw.Add(new VMListSimple
                {
                Name = GetTitleUsreMaximumHeartRate(),
                Value = m_user_cfg.UserMaxHr.ToString()
                });

            Action save = () => 
                {
                this.SaveUserConfig();                
                };         

            this.m_navigation_page.PushAsync(
                new frm_training_zones(
                    m_navigation_page, MsgLocale.frm_user_profile_Field_Heart_Rate_Zones, 
                    m_user_cfg.UserHrZones, "%",
                    save, luw) );
            }


        /// <summary>
        /// Loops until the user cancels or confirms acceptable text, and cancelling returns the
        /// value passed in. With is_integer false, any text, including empty, is accepted. With it
        /// true, only text that int.TryParse accepts passes: 72 passes, while 72.5 or an empty
        /// field shows the error and prompts again.
        /// </summary>
        async private Task<string> EnterValue(string msg, string value, bool is_integer)
            {
            UserWindows.RET_INPUT ret_input = null;

            bool is_valid = false;

            while (is_valid == false)
                {
                // The numeric keyboard only eases entry; the TryParse check below still decides
                // validity.
                Keyboard keyboard = (is_integer == true) ? Keyboard.Numeric : Keyboard.Default;

                ret_input = await UserWindows.ShowInputAsync(this, msg, value, "", 
                    keyboard: keyboard);

                // check button pressed
                if (UserWindows.IsBtnCancel(ret_input.btn_pressed) == true)
                    {
                    // user has pressed button cancel
                    return value;
                    }

                //  OK has been pressed
                is_valid = true;

                // check if valid
                if (is_integer == true)
                    {
                    int value_int;
                    if ( int.TryParse(ret_input.value, out value_int) == false)
                        {
                        is_valid = false;
                        }
                    }

                // Show Message Error and try again
                if (is_valid == false)
                    {
                    await UserWindows.ShowWarningAsync(this, 
                        MsgLocale.error_value_invalid, false);
                    }
                }

            return ret_input.value;
            }


        private string GetTitleUserWeight()
            {
            // Each title builder makes a new CUserParamCfg to look up the unit, then wraps the
            // translated symbol in parentheses, for example Weight (kg).
            CUserParamCfg param_cfg = new CUserParamCfg();
            ID_PARAM_UNIT unit      = param_cfg.GetUserWeightUnit();

            return MsgLocale.frm_user_profile_Field_Weight + " (" + 
                CParamUnitMgr.Instance.GetSymbol_Translated(unit) + ")";
            }

        private string GetTitleUserFtp()
            {
            CUserParamCfg param_cfg = new CUserParamCfg();
            ID_PARAM_UNIT unit      = param_cfg.GetUserFTPtUnit();

            return MsgLocale.frm_user_profile_Field_FTP + " (" + 
                CParamUnitMgr.Instance.GetSymbol_Translated(unit) + ")";
            }

        private string GetTitleUsreMaximumHeartRate()
            {
            CUserParamCfg param_cfg = new CUserParamCfg();
            ID_PARAM_UNIT unit      = param_cfg.GetUserHeartRateUnit();

            return MsgLocale.frm_user_profile_Field_Maximum_Heart_Rate + " (" + 
                CParamUnitMgr.Instance.GetSymbol_Translated(unit) + ")";
            }

        private string GetTitleUserRestingPulses()
            {
            CUserParamCfg param_cfg = new CUserParamCfg();
            ID_PARAM_UNIT unit      = param_cfg.GetUserRestingPulsesUnit();

            return MsgLocale.frm_user_profile_Field_Resting_Pulses + " (" + 
                CParamUnitMgr.Instance.GetSymbol_Translated(unit) + ")";
            }


        private void SaveUserConfig()
            {
            // Every call rewrites all fields from the rows, not only the one just edited.
            m_user_cfg.UserName      = this.userName.Value;
            // int.Parse throws if a row holds non-numeric text. These rows are filled either from
            // integers or through the integer check in EnterValue.
            m_user_cfg.UserFtp       = int.Parse(this.userFTP.Value);
            m_user_cfg.UserWeight    = int.Parse(this.userWeight.Value);
            m_user_cfg.UserMaxHr     = int.Parse(this.userMaxHR.Value);
            m_user_cfg.UserRestingPulses = int.Parse(this.userRestingPulses.Value);
            // Assigning back through the CfgDataMgr property hands the updated profile to the
            // config manager.
            CfgDataMgr.Instance.CfgUserProfile = m_user_cfg;
            }
        }
    }
