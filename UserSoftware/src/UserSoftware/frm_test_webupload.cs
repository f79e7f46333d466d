/*
 * Builds a "WebUpload Test" menu page whose ten options run five upload-service operations against
 * each of two services, Strava and TrainingPeaks, chosen through WEB_NAME.
 * frm_EventMenuOptionSelected maps the option id to an operation and a service. Each operation
 * method creates a fresh IWebUpload through GetWebUpload and starts the service call with Task.Run
 * without awaiting it. Results and exceptions from that background task are shown on the menu page
 * by posting back with Device.BeginInvokeOnMainThread. Warning 4014 is disabled around these
 * methods because the tasks returned by Task.Run are not awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixrora.SupportLib.XamarinForms;
using System.IO;
using System.Reflection;


namespace UserSoftware
{
    public class frm_test_webupload
    {
        /// <summary>
        /// Ids 0 to 4 select the Strava operations and 5 to 9 the same five operations for
        /// TrainingPeaks; the switch relies on every value being distinct.
        /// </summary>
        private const int ID_STRAVA_CfgUserLogin = 0;
        private const int ID_STRAVA_IsWebAvailable = 1;
        private const int ID_STRAVA_IsUserLoginValid = 2;
        private const int ID_STRAVA_UploadFile = 3;
        private const int ID_STRAVA_Deauthorize = 4;

        private const int ID_TRAININGPEASK_CfgUserLogin = 5;
        private const int ID_TRAININGPEASK_IsWebAvailable = 6;
        private const int ID_TRAININGPEASK_IsUserLoginValid = 7;
        private const int ID_TRAININGPEASK_UploadFile = 8;
        private const int ID_TRAININGPEASK_Deauthorize = 9;

        /// <summary>
        /// Handed to the upload service's CfgUserLogin.
        /// </summary>
        private NavigationPage m_navigation_page;
        /// <summary>
        /// Owner page for the activity, info and warning dialogs.
        /// </summary>
        private ContentPage m_content_page;


        public frm_test_webupload(NavigationPage navigation_page)
        {
            m_navigation_page = navigation_page;
            
            List<frm_generic_menu.MENU_OPTION_DATA> list_menu_option_buttons = new List<frm_generic_menu.MENU_OPTION_DATA>();
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_STRAVA_CfgUserLogin, "ID_STRAVA_CfgUserLogin"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_STRAVA_IsWebAvailable, "ID_STRAVA_IsWebAvailable"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_STRAVA_IsUserLoginValid, "ID_STRAVA_IsUserLoginValid"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_STRAVA_UploadFile, "ID_STRAVA_UploadFile"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_STRAVA_Deauthorize, "ID_STRAVA_Deauthorize"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TRAININGPEASK_CfgUserLogin, "ID_TRAININGPEASK_CfgUserLogin"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TRAININGPEASK_IsWebAvailable, "ID_TRAININGPEASK_IsWebAvailable"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TRAININGPEASK_IsUserLoginValid, "ID_TRAININGPEASK_IsUserLoginValid"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TRAININGPEASK_UploadFile, "ID_TRAININGPEASK_UploadFile"));
            list_menu_option_buttons.Add(new frm_generic_menu.MENU_OPTION_DATA(ID_TRAININGPEASK_Deauthorize, "ID_TRAININGPEASK_Deauthorize"));

            frm_generic_menu content_page = new frm_generic_menu("WebUpload Test");
            content_page.AddButtons(list_menu_option_buttons);
            
            m_content_page = content_page;
            // Attached before the push, so every selection is routed to the switch.
            content_page.EventMenuOptionSelected += new frm_generic_menu.OnMenuOptionSelected(frm_EventMenuOptionSelected);

            navigation_page.PushAsync(content_page);
        }

        
        // ------------------------------------------------------------------------
        private void frm_EventMenuOptionSelected(frm_generic_menu.MENU_OPTION_DATA menu_option_pressed)
        {
            // Each id maps to one operation plus one service; an unknown id falls to default and
            // does nothing.
            switch (menu_option_pressed.id)
            {
                case ID_STRAVA_CfgUserLogin: CfgUserLogin(WEB_NAME.STRAVA); break;
                case ID_STRAVA_IsWebAvailable: IsWebAvailable(WEB_NAME.STRAVA); break;
                case ID_STRAVA_IsUserLoginValid: IsUserLoginValid(WEB_NAME.STRAVA); break;
                case ID_STRAVA_UploadFile: UploadFile(WEB_NAME.STRAVA); break;
                case ID_STRAVA_Deauthorize: Deauthorize(WEB_NAME.STRAVA); break;

                case ID_TRAININGPEASK_CfgUserLogin: CfgUserLogin(WEB_NAME.TRAININGPEAKS); break;
                case ID_TRAININGPEASK_IsWebAvailable: IsWebAvailable(WEB_NAME.TRAININGPEAKS); break;
                case ID_TRAININGPEASK_IsUserLoginValid: IsUserLoginValid(WEB_NAME.TRAININGPEAKS); break;
                case ID_TRAININGPEASK_UploadFile: UploadFile(WEB_NAME.TRAININGPEAKS); break;
                case ID_TRAININGPEASK_Deauthorize: Deauthorize(WEB_NAME.TRAININGPEAKS); break;

                default: break;
            }
        }

        // ------------------------------------------------------------------------
        private void CfgUserLogin(WEB_NAME web_name)
        {
#pragma warning disable 4014
            // The outer catch covers work done before the task starts, such as GetWebUpload
            // throwing. The inner catch covers the async body, whose exceptions would otherwise
            // stay in the unobserved task.
            try
            {
                // A new service object for each menu press, so no state carries over between
                // operations.
                IWebUpload web_upload = GetWebUpload(web_name);
                Task.Run(async () =>     // add an async code block
                {
                    try
                    {
                        // The body runs on a pool thread, so every dialog call is posted back to
                        // the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserWindows.ShowActivityAsync(m_content_page, "prueba");
                        });
                        // Shows the activity dialog for one second, closes it and waits two more
                        // seconds, so the login flow starts about three seconds after the tap.
                        await Task.Delay(1000);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserWindows.CloseActivityAsync(m_content_page);
                        });
                        await Task.Delay(2000);

                        // The service is given the navigation page stored by the constructor.
                        await web_upload.CfgUserLogin(m_navigation_page);
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowWarning(m_content_page, ex, false);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(m_content_page, ex, false);
                });
            }
#pragma warning restore 4014
        }
        // ------------------------------------------------------------------------
        private void IsWebAvailable(WEB_NAME web_name)
        {
#pragma warning disable 4014
            // Same structure as CfgUserLogin, without the activity dialog.
            try
            {
                IWebUpload web_upload = GetWebUpload(web_name);
                Task.Run(async () =>     // add an async code block
                {
                    try
                    {
                        // The boolean result is shown as "res=True" or "res=False".
                        bool res = await web_upload.IsWebAvailable();
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowInfoAsync(m_content_page, "res=" + res.ToString());
                        });
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowWarning(m_content_page, ex, false);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(m_content_page, ex, false);
                });
            }
#pragma warning restore 4014
        }
        // ------------------------------------------------------------------------
        private void IsUserLoginValid(WEB_NAME web_name)
        {
#pragma warning disable 4014
            try
            {
                IWebUpload web_upload = GetWebUpload(web_name);
                Task.Run(async () =>     // add an async code block
                {
                    try
                    {
                        // Reported the same way as IsWebAvailable.
                        bool res = await web_upload.IsUserLoginValid();
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowInfoAsync(m_content_page, "res=" + res.ToString());
                        });
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowWarning(m_content_page, ex, false);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(m_content_page, ex, false);
                });
            }
#pragma warning restore 4014
        }
        // ------------------------------------------------------------------------
        private void UploadFile(WEB_NAME web_name)
        {
#pragma warning disable 4014
            try
            {
                IWebUpload web_upload = GetWebUpload(web_name);
                var assembly = typeof(frm_test_webupload).GetTypeInfo().Assembly;
                // GetManifestResourceStream returns null when no resource has this exact name;
                // CopyTo then throws, and the outer catch shows that as a warning.
                Stream fs_stream = assembly.GetManifestResourceStream("UserSoftware.resources.2015_11_16_17_39_41.fit");
                byte[] fit_bytes;
                using (MemoryStream ms = new MemoryStream())
                {
                    fs_stream.CopyTo(ms);
                    fit_bytes = ms.ToArray();
                }

                Task.Run(async () =>     // add an async code block
                {
                    try
                    {
                        // The upload call is given the resource name string.
                        bool res = await web_upload.UploadFile("UserSoftware.resources.2015_11_16_17_39_41.fit");
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowInfoAsync(m_content_page, "res=" + res.ToString());
                        });
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowWarning(m_content_page, ex, false);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(m_content_page, ex, false);
                });
            }
#pragma warning restore 4014
        }
        // ------------------------------------------------------------------------
        private void Deauthorize(WEB_NAME web_name)
        {
#pragma warning disable 4014
            try
            {
                IWebUpload web_upload = GetWebUpload(web_name);
                Task.Run(async () =>     // add an async code block
                {
                    try
                    {
                        // The boolean from Deauthorization is shown in the same "res=" form.
                        bool res = await web_upload.Deauthorization();
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowInfoAsync(m_content_page, "res=" + res.ToString());
                        });
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() =>    // to back UI thread
                        {
                            UserWindows.ShowWarning(m_content_page, ex, false);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(m_content_page, ex, false);
                });
            }
#pragma warning restore 4014
        }


        /// <summary>
        /// Returns a new implementation for the given WEB_NAME. Any other value throws, which
        /// callers catch in their outer try and show as a warning.
        /// </summary>
        private IWebUpload GetWebUpload(WEB_NAME web_name)
        {
            switch (web_name)
            {
                case WEB_NAME.STRAVA: return new WebUpload_strava();
                case WEB_NAME.TRAININGPEAKS: return new WebUpload_trainingpeaks();

                // Reached only for a WEB_NAME value with no case above.
                default: throw new Exception("invalid web_named");
            }
        }

    }
}
