/*
 * Shows the service menu with four buttons and opens the chosen setup page on the shared
 * navigation stack. The constructor adds options with ids 0 to 3 in display order and subscribes
 * to the base menu's selection event. The handler switches on the selected id, builds the matching
 * page with the navigation page, and pushes it.
 */
namespace UserSoftware
{
    using System.Collections.Generic;
    using Usersoftware.FrmExtensions;
    using Xamarin.Forms;

    /// <summary>
    /// Service menu
    /// </summary>
    public class frm_service : frm_generic_menu
    {
        /// <summary>
        /// This is passed on to every child page so that they can push further pages onto the same
        /// stack.
        /// </summary>
        private NavigationPage m_navigation_page;
        /// <summary>
        /// These ids tie each button to its switch case. The case order in the handler differs from
        /// the menu order, so match by constant, not by position.
        /// </summary>
        private const int ID_MENU_SERVICE_SENSORS_SETUP = 0;
        private const int ID_MENU_SERVICE_USER_PROFILE = 1;
        private const int ID_MENU_SERVICE_SHARING_DATA = 2;
        private const int ID_MENU_SERVICE_SYSTEM = 3;

        public frm_service(NavigationPage navigation_page)
            : base(MsgLocale.TITLE_SERVICE)
        {
            this.m_navigation_page = navigation_page;

            List<MENU_OPTION_DATA> list_menu_options = new List<MENU_OPTION_DATA>();
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SENSORS_SETUP, MsgLocale.TITLE_SENSORS_SETUP, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_USER_PROFILE, MsgLocale.TITLE_USER_PROFILE, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SHARING_DATA, MsgLocale.TITLE_SHARING_DATA, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SYSTEM, MsgLocale.TITLE_SYSTEM, null));

            this.AddButtons(list_menu_options);
            this.EventMenuOptionSelected += this.frm_EventMenuOptionSelected;
        }

        /// <summary>
        /// Clicked a menu
        /// </summary>
        /// <param name="menu_option_pressed"></param>
        private void frm_EventMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed)
        {
            // An exception thrown while building a page is not caught here, so it leaves the event
            // handler.
            switch (menu_option_pressed.id)
            {
                case ID_MENU_SERVICE_USER_PROFILE:
                    {
                        frm_user_profile frm_user_profile;

                        frm_user_profile = new frm_user_profile(this.m_navigation_page);
                        // PushAsync is not awaited, so the handler returns while navigation is
                        // still running.
                        this.m_navigation_page.PushAsync(frm_user_profile);
                        
                        break;
                    }

                case ID_MENU_SERVICE_SYSTEM:
                    {
                        frm_system frm_system;

                        frm_system = new frm_system(this.m_navigation_page);
                        this.m_navigation_page.PushAsync(frm_system);
                        
                        break;
                    }

                case ID_MENU_SERVICE_SHARING_DATA:
                    {
                        frm_sharing_data frm_sharing_data;

                        frm_sharing_data = new frm_sharing_data(this.m_navigation_page);
                        this.m_navigation_page.PushAsync(frm_sharing_data);
                        break;
                    }

                case ID_MENU_SERVICE_SENSORS_SETUP:
                    {
                        frm_sensors_setup frm_sensors_setup;

                        frm_sensors_setup = new frm_sensors_setup(this.m_navigation_page);
                        this.m_navigation_page.PushAsync(frm_sensors_setup);
                        
                        break;
                    }

                // Any id without a case here does nothing when its button is pressed.
                default:
                {
                    break;
                }
            }
        }
    }
}
