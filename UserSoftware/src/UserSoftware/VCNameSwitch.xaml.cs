/*
 * Name-and-switch list cell; on Android only, a tap tints the cell, label and switch background
 * with the theme highlight color, then a background task waits 150 ms and posts the saved colors
 * back on the main thread.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    public partial class VCNameSwitch : ViewCell
    {
        public VCNameSwitch()
        {
            InitializeComponent();
            // On other platforms no handler is attached, so a tap changes no colors in this cell.
            if (Device.OS == TargetPlatform.Android)
            {
                Tapped += (object sender, EventArgs args) =>
                {
                    var _color_view         = View.BackgroundColor;
                    var _color_lbl_name     = lbl_name.BackgroundColor;
                    var _color_switch_check = switch_check.BackgroundColor;

                    var _color               = AppTheme.HighLightColorList;
                    View.BackgroundColor     = _color;
                    lbl_name.BackgroundColor = _color;
                    // Only the switch background is tinted; its toggled state is not touched.
                    switch_check.BackgroundColor = _color;

                    Task.Run(() =>
                    {
                        Task.Delay(150).Wait();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            View.BackgroundColor            = _color_view;
                            lbl_name.BackgroundColor        = _color_lbl_name;
                            switch_check.BackgroundColor    = _color_switch_check;
                        });
                    });
                };
            }
        }
    }

}
