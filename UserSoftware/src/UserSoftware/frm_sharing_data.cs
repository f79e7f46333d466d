/*
 * Lists each registered web upload service by name and image. Tapping one re-runs its login: the
 * work runs on a background task that checks the service is reachable, deauthorizes the current
 * user and then starts CfgUserLogin with the stored navigation page. Every popup call is sent to
 * the UI thread with Device.BeginInvokeOnMainThread. Short delays separate closing the activity
 * popup from showing the next message.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
    class frm_sharing_data : frm_generic_list_image_left
    {
        /// <summary>
        /// Passed to CfgUserLogin so the upload service can push its own login pages.
        /// </summary>
        NavigationPage m_navigation_page = null;

        public frm_sharing_data(NavigationPage navigation_page)
            : base(MsgLocale.TITLE_SHARING_DATA)
        {
            m_navigation_page = navigation_page;

            //--- Create user registers for each known web access (strava, ...)
            foreach (IWebUpload web_upload in ListWebUploaders.Instance.GetListWebUploaders())
            {
                VMListSimpleImage_image_h1xw5_size item = new VMListSimpleImage_image_h1xw5_size();
                item.Name = web_upload.WebNameString;
                item.Value = "";
                item.ImageFile = web_upload.WebNameImage;
                item.IsImageVisible = true;
                // Every row gets the same Id; the tap handler identifies the service only through
                // CustomTag.
                item.Id = -1;
                item.CustomTag = web_upload;
                ListItems.Add(item);
            }

            ListView.ItemTapped += ItemListClicked;
        }

        private void ItemListClicked(object sender, ItemTappedEventArgs e)
        {
            VMListSimpleImage item = e.Item as VMListSimpleImage;
            IWebUpload web_upload = item.CustomTag as IWebUpload;
            UnSelectItem(sender as ListView);

            // Runs the whole exchange off the UI thread and is not awaited, so the tap handler
            // returns at once. Every failure inside is caught and shown as a warning.
            Task.Run(async () =>
            {
                try
                {
                    string msg_validating_user = string.Format(MsgLocale.popup_activity_message_validating_user, web_upload.WebNameString);
                    Device.BeginInvokeOnMainThread(() => { UserWindows.ShowActivityAsync(this, msg_validating_user); });

                    var web_available = await web_upload.IsWebAvailable();
                    if (!web_available)
                    {
                        Device.BeginInvokeOnMainThread(() => { UserWindows.CloseActivityAsync(this); });
                        await Task.Delay(1000);
                        Device.BeginInvokeOnMainThread(() => { UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.error_webserver_not_available, web_upload.WebNameString), false); });
                        return;
                    }

                    // Drops any existing authorization first, so every tap starts a fresh login.
                    await web_upload.Deauthorization();
                    Device.BeginInvokeOnMainThread(() => { UserWindows.CloseActivityAsync(this); });
                    await Task.Delay(2000);

                    // True means the user finished logging in; false leads to the not-logged-in
                    // warning.
                    if (await web_upload.CfgUserLogin(m_navigation_page))
                    {
                        Device.BeginInvokeOnMainThread(() => { UserWindows.CloseActivityAsync(this); });
                        await Task.Delay(1000);
                        Device.BeginInvokeOnMainThread(() => { UserWindows.ShowInfoAsync(this, string.Format(MsgLocale.frm_sharing_data_user_logged_in, web_upload.WebNameString)); });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => { UserWindows.CloseActivityAsync(this); });
                        await Task.Delay(1000);
                        Device.BeginInvokeOnMainThread(() => { UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.error_user_not_logged_in, web_upload.WebNameString), false); });
                    }
                    return;//--- return task
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => { UserWindows.CloseActivityAsync(this); });
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() => { UserWindows.ShowWarning(this, ex, false); });
                }
            });
        }

        private void UnSelectItem(ListView lv)
        {
            lv.SelectedItem = null;
        }

    }
}
