/*
 * Static helpers that show modal popups for information, warnings, errors, questions, menus and
 * text input, plus one activity popup and toasts. Each dialog helper builds its popup with
 * MsgLocale captions and buttons, sets the default button and title icon, then awaits OpenPopup,
 * WaitForClosePopup and ClosePopup in that order. After that it reads what the popup recorded,
 * such as BtnPressed. The activity popup lives in the static field m_curr_activity_message, which
 * is shared by the Show, Modify, Close and IsShow activity methods.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Usersoftware.FrmExtensions;

namespace UserSoftware
{

    public class UserWindows
    {

        /// <summary>
        /// The activity popup currently shown, or null. ShowActivityAsync closes any earlier one
        /// before replacing it, so at most one is tracked.
        /// </summary>
        static popup_activity_message m_curr_activity_message;


        /// <summary>
        /// Single OK button, which is also the default; the task completes only after the popup has
        /// closed.
        /// </summary>
        public static async Task ShowInfoAsync( Xamarin.Forms.Page cp, string msg)
        {
            var page = new popup_user_message(MsgLocale.popup_caption_info, msg, MsgLocale.btn_OK, "");
            page.BtnDefault = MsgLocale.btn_OK;
            page.SetTitleImage = "ic_info.png";

            // WaitForClosePopup sits between OpenPopup and ClosePopup; the dialog helpers below
            // repeat this order.
            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();
        }

        public static async Task ShowWarningAsync(Xamarin.Forms.Page cp, string msg, bool topmost = false)
        {
            var page = new popup_user_message(MsgLocale.popup_caption_warning, msg, MsgLocale.btn_OK, "");
            page.BtnDefault = MsgLocale.btn_OK;
            page.SetTitleImage = "ic_warning.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();
        }


        /// <summary>
        /// Shows the long message for msg_id unless its stored show-again flag is false. The
        /// popup's option is written back to CfgDataMgr.Instance.CfgWarninggMessages afterwards.
        /// Any exception ends the call silently, with no popup.
        /// </summary>
        public static async Task ShowLongWarningFromIdAsync(Xamarin.Forms.Page cp, string msg_id, bool topmost = false)
        {
            try
            {
                // Looked up before the show-again check. An unknown id makes GetLongMessage return
                // null, so reading LongMessage throws and the catch below ends the call.
                string msg = UserSoftware.LongMessages.GetLongMessage(msg_id).LongMessage;

                //Check config To see Warning Message Is Enable
                CfgDataMgr.Cfg_Warning_Messages i_warning_messages = CfgDataMgr.Instance.CfgWarninggMessages;

                bool show_again = i_warning_messages.GetShowAgain(msg_id);
                // When the stored flag is false, the method returns without showing anything.
                if (show_again == false)
                {
                    return;
                }

                var page = new popup_user_long_message(MsgLocale.popup_caption_warning, msg, MsgLocale.btn_OK, "");
                page.BtnDefault = MsgLocale.btn_OK;
                page.SetTitleImage = "ic_warning.png";
                // show_again is always true at this point, so the option is passed true.
                page.SetEnableMessage(show_again, MsgLocale.popup_message_display_this_again);

                await page.OpenPopup();
                await page.WaitForClosePopup();
                // Read after WaitForClosePopup so it holds the user's final choice, and before
                // ClosePopup.
                show_again = page.GetEnableMessage;
                await page.ClosePopup();

                i_warning_messages.SetShowAgain(msg_id, show_again);
                // Assigned back through the property so CfgDataMgr receives the updated object.
                CfgDataMgr.Instance.CfgWarninggMessages = i_warning_messages;
            }
            catch(Exception)
            {
            }
        }

        public static void ShowWarning(Xamarin.Forms.Page cp, System.Exception ex, bool topmost = false)
        {
            // The text is the exception message, three line breaks, then the stack trace under its
            // own heading. ShowWarningAsync(Exception) builds the same text.
            String ErrorMsg = "-- Error Message --" + Environment.NewLine + Environment.NewLine + ex.Message + 
                             Environment.NewLine  +Environment.NewLine  + Environment.NewLine +
                             "-- Error Source --" + Environment.NewLine + Environment.NewLine + ex.StackTrace;

            var page = new popup_user_message(MsgLocale.popup_caption_warning, ErrorMsg, MsgLocale.btn_OK, "");
            page.BtnDefault = MsgLocale.btn_OK;
            page.SetTitleImage = "ic_error.png";

            // Shown on the main thread without blocking the caller, which may be the UI thread.
            Device.BeginInvokeOnMainThread(async () => { await page.OpenPopup(); await page.WaitForClosePopup(); await page.ClosePopup(); });

        }

        /// <summary>
        /// Awaitable form of ShowWarning(Exception): same text and error icon, but the caller
        /// resumes only after the popup closes.
        /// </summary>
        public static async Task ShowWarningAsync(Xamarin.Forms.Page cp, System.Exception ex, bool topmost = false)
        {
            String ErrorMsg = "-- Error Message --" + Environment.NewLine + Environment.NewLine + ex.Message +
                             Environment.NewLine + Environment.NewLine + Environment.NewLine +
                             "-- Error Source --" + Environment.NewLine + Environment.NewLine + ex.StackTrace;

            var page = new popup_user_message(MsgLocale.popup_caption_warning, ErrorMsg, MsgLocale.btn_OK, "");
            page.BtnDefault = MsgLocale.btn_OK;
            page.SetTitleImage = "ic_error.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();
        }

        /// <summary>
        /// Returns the caption of the pressed button, which IsBtnNo can test; BtnDefault is set to
        /// No.
        /// </summary>
        public static async Task<string> ShowQuestion_YesNoAsync(Xamarin.Forms.Page cp, string msg)
        {
            var page = new popup_user_message(MsgLocale.popup_caption_question, msg, MsgLocale.btn_Yes, MsgLocale.btn_No);
            page.BtnDefault = MsgLocale.btn_No;
            page.SetTitleImage = "ic_query.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            return page.BtnPressed;
        }

        /// <summary>
        /// Returns the pressed caption, which IsBtnCancel can test; BtnDefault is set to Cancel.
        /// </summary>
        public static async Task<string> ShowQuestion_OkCancelAsync(Xamarin.Forms.Page cp, string msg)
        {
            var page = new popup_user_message(MsgLocale.popup_caption_question, msg, MsgLocale.btn_OK, MsgLocale.btn_Cancel);
            page.BtnDefault = MsgLocale.btn_Cancel;
            page.SetTitleImage = "ic_query.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            return page.BtnPressed;
        }

        /// <summary>
        /// Returns whatever the menu popup stored in BtnPressed, with Cancel set as BtnDefault.
        /// </summary>
        public static async Task<string> ShowMenuAsync(Xamarin.Forms.Page cp, string title, List<string> list_options)
        {
            var page = new popup_user_menu(title, list_options, MsgLocale.btn_Cancel, "");
            page.BtnDefault = MsgLocale.btn_Cancel;
            page.SetTitleImage = "ic_user.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            return page.BtnPressed;
        }

        /// <summary>
        /// Result of the image menu: the clicked item, or null, and the pressed name, which starts
        /// as Cancel.
        /// </summary>
        public class RET_MENU
        {
            public VMMenuListSimpleImage value;
            public string btn_pressed;
        }

        /// <summary>
        /// Each item's Clicked handler fills the shared output object and sets page.BtnPressed to
        /// the item's Name. If no item is clicked, value stays null and btn_pressed stays the
        /// Cancel caption.
        /// </summary>
        public static async Task<RET_MENU> ShowMenuAsync(Xamarin.Forms.Page cp, string title, List<VMMenuListSimpleImage> list_options)
        {
            RET_MENU output = new RET_MENU() { value = null, btn_pressed = MsgLocale.btn_Cancel };

            var page = new popup_user_menu_list_image_left(title, MsgLocale.btn_Cancel, "");

            foreach(VMMenuListSimpleImage tmp_item in list_options)
            {
                tmp_item.Clicked += async ( object sender, EventArgs e) =>
                {
                    // The handler waits one second before recording the choice, so output and
                    // BtnPressed change only after that delay.
                    await Task.Delay(1000);
                    output.value = sender as VMMenuListSimpleImage;
                    output.btn_pressed = output.value.Name;
                    page.BtnPressed = output.btn_pressed;

                };

                page.ListItems.Add(tmp_item);
            }

            // Called after every item has been added to ListItems.
            page.ReassignListItems(true);
            page.BtnDefault = MsgLocale.btn_Cancel;
            page.SetTitleImage = "ic_user.png";

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            return output;
        }

        /// <summary>
        /// Text from the input popup together with the pressed button caption.
        /// </summary>
        public class RET_INPUT
        {
            public string value;
            public string btn_pressed;
        }

        /// <summary>
        /// Shorthand form that passes no hint and the default keyboard.
        /// </summary>
        public static async Task<RET_INPUT> ShowInputAsync(Xamarin.Forms.Page cp, string msg,
        string  value)
        {
            return await ShowInputAsync(cp, msg, value, "", Keyboard.Default);
        }

        public static async Task<RET_INPUT> ShowInputAsync(Xamarin.Forms.Page cp, string msg, 
        string value, string hint, Keyboard keyboard)
        {
            var page = new popup_user_input(MsgLocale.popup_caption_input, msg,
            value ,MsgLocale.btn_OK, null, MsgLocale.btn_Cancel, null);
            page.BtnDefault = MsgLocale.btn_Cancel;
            page.SetTitleImage = "ic_user.png";
            page.ConfigureInputMessage(hint, keyboard);

            await page.OpenPopup();
            await page.WaitForClosePopup();
            await page.ClosePopup();

            string btn_pressed = page.BtnPressed;

            // InputMessage is returned whichever button was pressed, so callers check btn_pressed,
            // for example with IsBtnCancel, before using value.
            return new RET_INPUT() { value = page.InputMessage, btn_pressed = page.BtnPressed }; ;
        }
        /// <summary>
        /// True only when the response equals the localized Cancel caption after both pass through
        /// TittleToUpper.
        /// </summary>
        public static bool IsBtnCancel(string user_response)
        {
            if (user_response.TittleToUpper() != MsgLocale.btn_Cancel.TittleToUpper())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same comparison as IsBtnCancel, against the localized No caption.
        /// </summary>
        public static bool IsBtnNo(string user_response)
        {
            if (user_response.TittleToUpper() != MsgLocale.btn_No.TittleToUpper())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes any open activity popup first. The message and indicator are set only after
        /// OpenPopup returns.
        /// </summary>
        public static async Task ShowActivityAsync(Xamarin.Forms.Page cp, string msg)
        {
            await CloseActivityAsync(cp);
            m_curr_activity_message = new popup_activity_message(MsgLocale.popup_caption_wait);
            m_curr_activity_message.SetTitleImage = "ic_watch.png";
            await m_curr_activity_message.OpenPopup();
            m_curr_activity_message.OutputMessage = msg;
            m_curr_activity_message.IsActivityIndicatorRunning = true;



        }

        /// <summary>
        /// Does nothing when no activity popup is open. The method contains no await, so it
        /// completes synchronously.
        /// </summary>
        public static async Task ModifyActivityAsync(Xamarin.Forms.Page cp, string msg, bool activity_indicator_running = true)
        {
            if (m_curr_activity_message != null)
            {
                m_curr_activity_message.OutputMessage = msg;
                m_curr_activity_message.IsActivityIndicatorRunning = activity_indicator_running;
            }
        }

        /// <summary>
        /// When a popup is open, it closes it, clears the field, then waits 1000 ms on iOS or 200
        /// ms elsewhere before returning. When nothing is open, it returns at once.
        /// </summary>
        public static async Task CloseActivityAsync(Xamarin.Forms.Page cp)
        {
            if (m_curr_activity_message != null)
            {
                await m_curr_activity_message.ClosePopup();
                m_curr_activity_message = null;
                if (Device.OS == TargetPlatform.iOS)
                {
                    await Task.Delay(1000);
                }
                else
                {
                    await Task.Delay(200);
                }
            }
        }

        /// <summary>
        /// True between ShowActivityAsync and the next CloseActivityAsync, while the field is set.
        /// </summary>
        public static async Task<bool> IsShowActivityAsync(Xamarin.Forms.Page cp)
        {
            if(m_curr_activity_message != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the rest of the class these are instance methods, each forwarding to Toast.Show.
        /// LoadToast defaults to SHORT length and DEFAULT colour.
        /// </summary>
        public void LoadToast(string text, TOAST_LENGTH duration = TOAST_LENGTH.SHORT, TOAST_COLOR bgcolor = TOAST_COLOR.DEFAULT)
        {
            Toast.Show(text, duration, bgcolor);
        }

        public void ShowLongToast(string text)
        {
            Toast.Show(text, TOAST_LENGTH.LONG);
        }

        public void ShowShortToast(string text)
        {
            Toast.Show(text, TOAST_LENGTH.SHORT);
        }

        public void ShowToast(string text)
        {
            // Leaves length and colour to Toast.Show's own defaults.
            Toast.Show(text);
        }

    }
}
