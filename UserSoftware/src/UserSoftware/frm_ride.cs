/*
 * Shows the ride menu with two buttons and opens the matching page when one is chosen. The
 * constructor registers options with ids 0 and 1 and subscribes to the base menu's selection
 * event. The handler switches on the chosen id and pushes either a new recording page or a new
 * data-field page onto the shared navigation page.
 */
namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using Usersoftware.FrmExtensions;
    using Xamarin.Forms;

    /// <summary>
    /// Ride menu
    /// </summary>
    public class frm_ride : frm_generic_menu
    {
        /// <summary>
        /// The same navigation page is handed to every pushed page, so they all use one navigation
        /// stack.
        /// </summary>
        private NavigationPage m_navigation_page;
        /// <summary>
        /// These ids are what the handler's switch matches on, so a change here changes which page
        /// each button opens.
        /// </summary>
        private const int ID_MENU_RIDE_START = 0;
        private const int ID_MENU_RIDE_DATA_FIELD = 1;

        public frm_ride(NavigationPage navigation_page)
            : base(MsgLocale.TITLE_RIDE)
        {
            this.m_navigation_page = navigation_page;

            List<MENU_OPTION_DATA> list_menu_options = new List<MENU_OPTION_DATA>();
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_RIDE_START, MsgLocale.TITLE_RIDE_START, null));
            list_menu_options.Add(new MENU_OPTION_DATA(ID_MENU_RIDE_DATA_FIELD, MsgLocale.TITLE_RIDE_DATA_FIELD, null));

            this.AddButtons(list_menu_options);
            this.EventMenuOptionSelected += this.frm_EventMenuOptionSelected;
        }

        /// <summary>
        /// Clicked a menu
        /// </summary>
        /// <param name="menu_option_pressed"></param>
        private void frm_EventMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed)
        {
            try
            {
                switch (menu_option_pressed.id)
                {
                    case ID_MENU_RIDE_START:
                        {
                            frm_ride_recording frm_recording;

                            frm_recording = new frm_ride_recording(this.m_navigation_page);
                            // PushAsync is started but not awaited, so the handler returns before
                            // navigation finishes. Only exceptions thrown before that point reach
                            // the catch below.
                            this.m_navigation_page.PushAsync(frm_recording);

                            break;
                        }

                    case ID_MENU_RIDE_DATA_FIELD:
                        {
                            frm_data_field frm_data_fields;

                            frm_data_fields = new frm_data_field(this.m_navigation_page);
                            this.m_navigation_page.PushAsync(frm_data_fields);

                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Errors from building a page are shown to the user as a warning instead of
                // leaving the event handler.
                UserWindows.ShowWarning(this, ex);
            }
        }
    }
}
