/*
 * Two-label list cell; on Android a tap sets the cell and both label backgrounds to the theme
 * highlight color and, 150 ms later, restores the colors they had before the tap.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    public partial class VCNameValue_horizontal : ViewCell
    {
        public VCNameValue_horizontal()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.Android)
            {
                Tapped += (object sender, EventArgs args) =>
                {
                    var _color_view      = View.BackgroundColor;
                    var _color_lbl_name  = lbl_name.BackgroundColor;
                    var _color_lbl_value = lbl_value.BackgroundColor;

                    // The highlight is read from AppTheme on every tap, so a changed theme color
                    // applies from the next tap.
                    var _color           = AppTheme.HighLightColorList;
                    View.BackgroundColor = _color;
                    lbl_name.BackgroundColor  = _color;
                    lbl_value.BackgroundColor = _color;

                    // Task.Delay(...).Wait() parks a thread-pool thread for the pause; the colors
                    // are restored only via the main-thread dispatcher.
                    Task.Run(() =>
                    {
                        Task.Delay(150).Wait();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            View.BackgroundColor      = _color_view;
                            lbl_name.BackgroundColor  = _color_lbl_name;
                            lbl_value.BackgroundColor = _color_lbl_value;
                        });
                    });
                };
            }
        }
    }
}
