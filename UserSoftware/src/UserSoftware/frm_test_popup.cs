/*
 * Builds a "Popup Test" menu page with seven options, pushes it onto the given navigation page,
 * and runs one popup demonstration for each selected option. The menu reports choices through
 * EventMenuOptionSelected, and frm_EventMenuOptionSelected maps each option id to a handler. Most
 * handlers build a popup, open it, wait for the user to close it, close it, and then report the
 * pressed button through UserWindows.ShowInfoAsync on the menu page. The activity and stress tests
 * instead open and close popups on timers without waiting for input.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Ixrora.SupportLib.XamarinForms;

namespace UserSoftware
{
    /// <summary>
    /// Not a page itself: it creates the menu page and holds the handlers that react to its
    /// selections.
    /// </summary>
    public class frm_test_popup
    {
        /// <summary>
        /// Option ids. Each value must be distinct and match one case in
        /// frm_EventMenuOptionSelected, or its button does nothing.
        /// </summary>
        private const int ID_POPUP_USER_MESSAGE = 0;
        private const int ID_POPUP_USER_INPUT = 1;
        private const int ID_POPUP_USER_MENU = 2;
        private const int ID_POPUP_ACTIVITY_MESSAGE = 3;
        private const int ID_TEST_STRESS = 4;
        private const int ID_POPUP_USER_MENU_IMAGE = 5;
        private const int ID_POPUP_USER_LONG_MESSAGE = 6;

        /// <summary>
        /// The navigation page the menu is pushed onto.
        /// </summary>
        private NavigationPage m_navigation_page;
        /// <summary>
        /// The menu page, used as the owner page for every info and warning dialog this class
        /// shows.
        /// </summary>
        private ContentPage m_content_page;

        public frm_test_popup(NavigationPage navigation_page)
        {
            m_navigation_page = navigation_page;

            // Each entry pairs one of the id constants with its button text.
            List<frm_generic_menu.MENU_OPTION_DATA> list_menu_option_buttons = new List<frm_generic_menu.MENU_OPTION_DATA>();
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_USER_MESSAGE, "popup_user_message"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_USER_INPUT, "popup_user_input"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_USER_MENU, "popup_user_menu"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_ACTIVITY_MESSAGE, "popup_activity_message"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TEST_STRESS, "Test stress"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_USER_MENU_IMAGE, "popup_user_menu_image"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_POPUP_USER_LONG_MESSAGE, "popup_user_long_message"));

            frm_generic_menu content_page = new frm_generic_menu("Popup Test");
            content_page.AddButtons(list_menu_option_buttons);

            m_content_page = content_page;
            // The handler is attached before the page is pushed, so the first tap is already
            // routed here.
            content_page.EventMenuOptionSelected += new frm_generic_menu.OnMenuOptionSelected(frm_EventMenuOptionSelected);

            // The push is not awaited, so the constructor returns before navigation completes.
            navigation_page.PushAsync(content_page);
        }

        // ------------------------------------------------------------------------
        // EVENTOS Y RUTINAS DE PULSACION DE LOS BOTONES DE MENU
        // ------------------------------------------------------------------------
        // LLamada al pulsar las opciones de menu
        private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
        {
            // The handlers return tasks that are not awaited here, so this catch sees only
            // exceptions thrown before a handler's first await; later failures stay inside the
            // returned task.
            try
            {
                // An id with no matching case is ignored.
                switch (menu_option_pressed.id)
                {
                    // The handlers get null for sender and args; none of them reads these
                    // parameters.
                    case ID_POPUP_USER_MESSAGE: OnPopupUserMessage(null, null); break;
                    case ID_POPUP_USER_INPUT: OnPopupUserInput(null, null); break;
                    case ID_POPUP_USER_MENU: OnPopupUserMenu(null, null); break;
                    case ID_POPUP_ACTIVITY_MESSAGE: OnPopupActivityMessage(null, null); break;
                    case ID_TEST_STRESS: TestStress(); break;
                    case ID_POPUP_USER_MENU_IMAGE: OnPopupUserMenuImage(null, null); break;
                    case ID_POPUP_USER_LONG_MESSAGE: OnPopupUserLongMessage(null, null); break;
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(m_content_page, ex, false);
            }
        }

        // ------------------------------------------------------------------------
        private async Task OnPopupUserInput(object sender, EventArgs e)
        {
            // Initial value passed to the input popup; after the popup closes it is replaced by
            // page.InputMessage.
            string input = "123";

            popup_user_input page = new popup_user_input("User Input", "mensaje al operador", input, "Ok", null, "Cancel", null);
            // BtnDefault is set to the text of one of the buttons given to the constructor, here
            // the Cancel button.
            page.BtnDefault = "Cancel";
            page.ConfigureInputMessage("valor numerico", Keyboard.Numeric);

            // Open, wait for close, then close: BtnPressed and InputMessage are read only after
            // this whole sequence completes.
            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            String btn_pressed = page.BtnPressed;
            input = page.InputMessage;

            String txt = "btn_pressed = " + btn_pressed + " input_msg=" + input;
            UserWindows.ShowInfoAsync(m_content_page, txt); 
        }
        // ------------------------------------------------------------------------
        private async Task OnPopupUserMessage(object sender, EventArgs e)
        {
            // Twenty lines joined with Environment.NewLine, giving a message far taller than a
            // single line.
            String user_msg = "linea1" + Environment.NewLine +
                              "linea2" + Environment.NewLine +
                              "linea3" + Environment.NewLine +
                              "linea4" + Environment.NewLine +
                              "linea5" + Environment.NewLine +
                              "linea6" + Environment.NewLine +
                              "linea7" + Environment.NewLine +
                              "linea8" + Environment.NewLine +
                              "linea9" + Environment.NewLine +
                              "linea10" + Environment.NewLine +
                              "linea11" + Environment.NewLine +
                              "linea12" + Environment.NewLine +
                              "linea13" + Environment.NewLine +
                              "linea14" + Environment.NewLine +
                              "linea15" + Environment.NewLine +
                              "linea16" + Environment.NewLine +
                              "linea17" + Environment.NewLine +
                              "linea18" + Environment.NewLine +
                              "linea19" + Environment.NewLine +
                              "linea20";

            popup_user_message page = new popup_user_message("User Message", user_msg, "Ok", "Cancel");
            page.BtnDefault = "Cancel";
            
            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            String btn_pressed = page.BtnPressed;

            String txt = "btn_pressed = " + btn_pressed;
            UserWindows.ShowInfoAsync(m_content_page, txt);             
        }
        // ------------------------------------------------------------------------
        private async Task OnPopupUserMenu(object sender, EventArgs e)
        {
            // Five options, "opcion 0" through "opcion 4".
            List<String> user_menu = new List<String>();
            for (int i = 0; i < 5; i++)
            {
                user_menu.Add("opcion " + i.ToString());
            }
            
            popup_user_menu page = new popup_user_menu("User Menu", user_menu, "Ok", "Cancel");
            page.BtnDefault = "Cancel";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            String btn_pressed = page.BtnPressed;

            String txt = "btn_pressed = " + btn_pressed;
            UserWindows.ShowInfoAsync(m_content_page, txt); 
        }
        // ------------------------------------------------------------------------
        private async Task OnPopupActivityMessage(object sender, EventArgs e)
        {
            // Runs two timed phases of 2000 ms each, with the activity indicator on in the first
            // and off in the second, then closes itself. The user is not waited for, so the popup
            // lasts about four seconds.
            popup_activity_message page = new popup_activity_message("Activity Message");

            await page.OpenPopup();
            page.OutputMessage = "fase 1 de 2";
            page.IsActivityIndicatorRunning = true;
            await Task.Delay(2000);

            page.OutputMessage = "fase 2 de 2";
            page.IsActivityIndicatorRunning = false;
            await Task.Delay(2000);

            await page.ClosePopup();             
        }
        // ------------------------------------------------------------------------
        private async Task TestStress()
        {
            // Opens and closes 1000 message popups one after another, each kept open for 100 ms,
            // so a run lasts at least 100 seconds. WaitForClosePopup is never called, so no input
            // is needed.
            int loop = 0;

            loop = 0;
            while (loop < 1000)
            {
                String user_msg = loop.ToString() + Environment.NewLine +
                                  "linea1" + Environment.NewLine +
                                  "linea2";

                popup_user_message page = new popup_user_message("User Message", user_msg, "Ok", "Cancel");
                await page.OpenPopup();
                await Task.Delay(100);
                await page.ClosePopup();
                loop++;
            }

            // After the loop, loop equals 1000, so the message reads "ok i=1000".
            UserWindows.ShowInfoAsync(m_content_page, "ok i=" + loop.ToString());
        }
        // ------------------------------------------------------------------------
        private async Task OnPopupUserMenuImage(object sender, EventArgs e)
        {
            List<String> user_menu = new List<String>();
            for (int i = 0; i < 15; i++)
            {
                user_menu.Add("opcion " + i.ToString());
            }
            
            // This menu takes its entries from ListItems, which the loop below fills.
            popup_user_menu_list_image_left page = new popup_user_menu_list_image_left("User Menu", "Ok", "Cancel");
            page.SetTitleImage = "ic_user.png";
            for (int i = 0; i < 3; i++)
            {
                VMMenuListSimpleImage item;
                // Traced: i = 0 gives a default-size "Training Peaks" item with its image hidden;
                // i = 1 gives a half-size "Strava" item with its image shown; i = 2 gives a
                // default-size "Training Peaks" item with its image shown.
                if (i == 1)
                    item = new VMMenuListSimpleImage_image_half_size()
                    {
                        Name = (i == 1 ? "Strava" : "Training Peaks"),
                        ImageFile = "ic_2inpower",
                        IsImageVisible = (i == 0 ? false : true)
                    };
                else
                    item = new VMMenuListSimpleImage_image_def_size()
                    {
                        Name = (i == 1 ? "Strava" : "Training Peaks"),
                        ImageFile = "ic_2inpower",
                        IsImageVisible = (i == 0 ? false : true)
                    };

                page.ListItems.Add(item);
            }
            // Called once all three items are in ListItems, before the popup opens.
            page.ReassignListItems(false);

            page.BtnDefault = "Cancel";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            String btn_pressed = page.BtnPressed;

            String txt = "btn_pressed = " + btn_pressed;
            UserWindows.ShowInfoAsync(m_content_page, txt); 
        }
        // ------------------------------------------------------------------------
        private async Task OnPopupUserLongMessage(object sender, EventArgs e)
        {
            String user_msg = "linea1" + Environment.NewLine +
                              "linea2" + Environment.NewLine +
                              "linea3" + Environment.NewLine +
                              "linea4" + Environment.NewLine +
                              "linea5" + Environment.NewLine +
                              "linea6" + Environment.NewLine +
                              "linea7" + Environment.NewLine +
                              "linea8" + Environment.NewLine +
                              "linea9" + Environment.NewLine +
                              "linea10" + Environment.NewLine +
                              "linea11" + Environment.NewLine +
                              "linea12" + Environment.NewLine +
                              "linea13" + Environment.NewLine +
                              "linea14" + Environment.NewLine +
                              "linea15" + Environment.NewLine +
                              "linea16" + Environment.NewLine +
                              "linea17" + Environment.NewLine +
                              "linea18" + Environment.NewLine +
                              "linea19" + Environment.NewLine +
                              "linea20";

            popup_user_long_message page = new popup_user_long_message("User Long Message", user_msg, "Ok", "Cancel");
            page.BtnDefault = "Cancel";
            // The value set here is read back after close through GetEnableMessage and shown
            // together with the pressed button.
            page.SetEnableMessage(false, "Don't display this message again prueba larga");

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            String btn_pressed = page.BtnPressed;
            bool enable_msg = page.GetEnableMessage;

            String txt = "btn_pressed = " + btn_pressed + " bool_enable_msg = " + enable_msg.ToString();
            UserWindows.ShowInfoAsync(m_content_page, txt); 

            // Neither dialog call is awaited, so this warning, looked up by the id
            // CGlobal.MSGID_ANDROID_WARNING_RIDE, is requested right after the info dialog.
            UserWindows.ShowLongWarningFromIdAsync(m_content_page, CGlobal.MSGID_ANDROID_WARNING_RIDE, false);
        }
    }
}
