/*
 * Shows a menu of three system settings entries and opens the matching page on the shared
 * navigation page when one is pressed. Each option carries an integer id that the selection
 * handler switches on, so the ids given to MENU_OPTION_DATA must match the case labels.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace UserSoftware
{
    public class frm_system : frm_generic_menu
        {
        /// <summary>
        /// Ids passed with each menu option and matched in frm_EventMenuOptionSelected; they only
        /// need to be distinct.
        /// </summary>
        const int ID_MENU_SERVICE_SYSTEM_LANGUAGE       = 0;
        const int ID_MENU_SERVICE_SYSTEM_METRICS        = 1;
        const int ID_MENU_SERVICE_SYSTEM_SOFTWARE_INFO  = 2;


        NavigationPage m_navigation_page;


        public frm_system(NavigationPage navigation_page) : base(MsgLocale.TITLE_SYSTEM)         
            {
            this.m_navigation_page = navigation_page;

            List<MENU_OPTION_DATA> menu_data = new List<MENU_OPTION_DATA>();

            menu_data.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SYSTEM_LANGUAGE, MsgLocale.TITLE_LANGUAGE, null));
            menu_data.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SYSTEM_METRICS, MsgLocale.TITLE_METRICS, null));
            menu_data.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE_SYSTEM_SOFTWARE_INFO, MsgLocale.TITLE_SOFTWARE_INFO, null));

            this.AddButtons(menu_data);
            this.EventMenuOptionSelected += frm_EventMenuOptionSelected;
            }


        private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
            {
            // An id with no matching case is ignored. Each opened page receives the same
            // navigation page.
            switch (menu_option_pressed.id)
                {
                case ID_MENU_SERVICE_SYSTEM_LANGUAGE:
                    this.m_navigation_page.Navigation.PushAsync(new frm_language(m_navigation_page));
                    break;

                case ID_MENU_SERVICE_SYSTEM_METRICS:
                    this.m_navigation_page.Navigation.PushAsync(new frm_metrics(m_navigation_page));
                    break;

                case ID_MENU_SERVICE_SYSTEM_SOFTWARE_INFO:
                    this.m_navigation_page.Navigation.PushAsync(new frm_software_info(m_navigation_page));
                    break;
                }            
            }
        }
    }
