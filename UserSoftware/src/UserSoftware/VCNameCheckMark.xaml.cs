/*
 * Check-mark list cell; on Android a tap paints the cell, name label and check image with the
 * theme highlight color and restores each one's saved color about 150 ms later.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    public partial class VCNameCheckMark : ViewCell
    {
        public VCNameCheckMark()
        {
            InitializeComponent();
            if (Device.OS == TargetPlatform.Android)
            {
                Tapped += (object sender, EventArgs args) =>
                {
                    // Each element's color is read before any is changed, so the restore puts back
                    // per-element values rather than the highlight.
                    var _color_view      = View.BackgroundColor;
                    var _color_lbl_name  = lbl_name.BackgroundColor;
                    var _color_img_check = img_check.BackgroundColor;

                    var _color            = AppTheme.HighLightColorList;
                    View.BackgroundColor  = _color;
                    lbl_name.BackgroundColor = _color;
                    img_check.BackgroundColor = _color;

                    Task.Run(() =>
                    {
                        // Runs off the UI thread; the reset goes through BeginInvokeOnMainThread.
                        Task.Delay(150).Wait();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            View.BackgroundColor = _color_view;
                            lbl_name.BackgroundColor = _color_lbl_name;
                            img_check.BackgroundColor = _color_img_check;
                        });
                    });
                };
            }
        }
    }
}
