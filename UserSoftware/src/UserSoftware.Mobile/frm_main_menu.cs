/*
 * Root menu that pushes one of four pages onto the navigation page it was created with. Each
 * button is a MENU_OPTION_DATA, and the selection handler switches on its id; an id with no
 * matching case does nothing. Each pushed page gets the same navigation page so that it can push
 * pages of its own. An exception thrown while a page is built or pushed is shown to the user as a
 * warning instead of escaping the handler.
 */
namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    /// <summary>
    /// Root menu: ride, history, torque 360 and service.
    /// </summary>
    public class frm_main_menu : frm_generic_menu
    {
        private NavigationPage m_navigation_page;

        /// <summary>
        /// These ids link the buttons to the switch cases below, so each must be unique and match
        /// one case.
        /// </summary>
        private const int ID_MENU_RIDE = 0;
        private const int ID_MENU_HISTORY = 1;
        private const int ID_MENU_TORQUE_360 = 2;
        private const int ID_MENU_SERVICE = 3;

        public frm_main_menu(NavigationPage navigation_page)
            : base(CGlobal.AppName())
        {
            this.m_navigation_page = navigation_page;

            List<MENU_OPTION_DATA> list_menu_options = new List<MENU_OPTION_DATA>();
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_RIDE, MsgLocale.TITLE_RIDE, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_HISTORY, MsgLocale.TITLE_HISTORY, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_TORQUE_360, MsgLocale.TITLE_TORQUE_360, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_SERVICE, MsgLocale.TITLE_SERVICE, null));

            this.AddButtons(list_menu_options);
            this.EventMenuOptionSelected += this.frm_EventMenuOptionSelected;
        }

        private void frm_EventMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed)
        {
            // PushAsync is not awaited, so this catch covers only exceptions from a page's
            // constructor or thrown synchronously by the call, not a later failure of the push
            // task.
            try
            {
                switch (menu_option_pressed.id)
                {
                    case ID_MENU_RIDE:
                        this.m_navigation_page.PushAsync(new frm_ride(this.m_navigation_page));
                        break;
                    case ID_MENU_HISTORY:
                        this.m_navigation_page.PushAsync(new frm_history(this.m_navigation_page));
                        break;
                    case ID_MENU_TORQUE_360:
                        this.m_navigation_page.PushAsync(new frm_torque_360(this.m_navigation_page));
                        break;
                    case ID_MENU_SERVICE:
                        this.m_navigation_page.PushAsync(new frm_service(this.m_navigation_page));
                        break;
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarningAsync(this, ex, false);
            }
        }
    }
}
