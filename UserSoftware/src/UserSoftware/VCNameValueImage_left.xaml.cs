/*
 * Name, value and image list cell; on Android its Cell_Tapped handler paints the cell, both
 * labels, the image and the grid with the theme highlight color, then restores their saved colors
 * after 150 ms.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public partial class VCNameValueImage_left : ViewCell
    {
        public VCNameValueImage_left()
        {
            InitializeComponent();
            if (Device.OS == TargetPlatform.Android)
            {
                Tapped += Cell_Tapped;
            }
        }

        private async void Cell_Tapped(object sender, EventArgs e)
        {
            var _color_view = View.BackgroundColor;
            var _color_lbl_name = lbl_name.BackgroundColor;
            var _color_lbl_value = lbl_value.BackgroundColor;
            var _color_img_check = image.BackgroundColor;
            var _color_grid = grid.BackgroundColor;

            var _color = AppTheme.HighLightColorList;
            View.BackgroundColor = _color;
            lbl_name.BackgroundColor = _color;
            lbl_value.BackgroundColor = _color;
            image.BackgroundColor = _color;
            grid.BackgroundColor = _color;

            // The delay is awaited, so no pool thread sits blocked; the outer await ends once the
            // restore is queued on the main thread, and nothing runs after it.
            await Task.Run(async () =>
            {
                await Task.Delay(150);
                Device.BeginInvokeOnMainThread(() =>
                {
                    View.BackgroundColor = _color_view;
                    lbl_name.BackgroundColor = _color_lbl_name;
                    lbl_value.BackgroundColor = _color_lbl_value;
                    image.BackgroundColor = _color_img_check;
                    grid.BackgroundColor = _color_grid;
                });
            });
        }
    }
}
