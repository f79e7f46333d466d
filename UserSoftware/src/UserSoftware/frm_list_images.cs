/*
 * Shows a page listing a fixed set of image file names, each as an ImageCell whose picture and
 * caption both come from the same name. Each name is wrapped in a ListItem so that the cell
 * template can bind Source and Title by property name.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace UserSoftware
{
    class frm_list_images : ContentPage
    {
		public frm_list_images()
        {
			List<string> list_images = new List<string>();
			list_images.Add("icon.png");
			list_images.Add("icon_hires.png");
			list_images.Add("icon_transparent.png");
			list_images.Add("ic_arrow.png");
			list_images.Add("btn_about.png");
			list_images.Add("btn_add.png");
			list_images.Add("btn_check.png");
			list_images.Add("btn_chevron_right.png");
			list_images.Add("btn_exit_app.png");
			list_images.Add("btn_settings.png");
			list_images.Add("ic_2inpower.png");
			list_images.Add("ic_inpower.png");
			list_images.Add("ic_heartrate.png");
			list_images.Add("ic_error.png");
			list_images.Add("ic_info.png");
			list_images.Add("ic_query.png");
			list_images.Add("ic_user.png");
			list_images.Add("ic_warning.png");
			list_images.Add("ic_watch.png");
			list_images.Add("unselected_circle.png");
			list_images.Add("selected_circle.png");
			list_images.Add("field_background.png");
			list_images.Add("logo_rotor_bg.png");
			list_images.Add("logo_2INpower.png");
			list_images.Add("logo_INpower.png");
			list_images.Add("logo_ixrora.png");
			list_images.Add("logo_rotor.png");
			list_images.Add("web_strava.png");
			list_images.Add("web_tp.png");

			List<ListItem> listItems = new List<ListItem>();

			foreach(string image in list_images)
            {
                ListItem listItem = new ListItem();
                listItem.Source = image;
                listItem.Title = image;
                listItems.Add(listItem);
            }

			ListView listView = new ListView();
            listView.ItemsSource = listItems;
            listView.ItemTemplate = new DataTemplate(typeof(ImageCell));
            // The string Source is bound to ImageSourceProperty, relying on Xamarin.Forms
            // converting a string to a file ImageSource; TextProperty is inherited by ImageCell
            // from TextCell.
            listView.ItemTemplate.SetBinding(ImageCell.ImageSourceProperty, "Source");
            listView.ItemTemplate.SetBinding(TextCell.TextProperty, "Title");
            // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so only
            // iOS gets 20 units of top padding.
            Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0, 0);
            Content = listView;
		}

        /// <summary>
        /// Binding source for each cell; the properties must be public for the "Source" and "Title"
        /// binding paths to resolve.
        /// </summary>
        public class ListItem
        {
            public string Source { get; set; }
            public string Title { get; set; }
        }
    }
}
