/*
 * Vertical name/value list cell whose code matches the horizontal variant: on Android a tap
 * highlights the cell and both labels, then a background task restores their saved colors after
 * 150 ms.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    public partial class VCNameValue_vertical : ViewCell
    {
        public VCNameValue_vertical()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.Android)
            {
                Tapped += (object sender, EventArgs args) =>
                {
                    // Saved colors live in the closure of this tap, so each tap restores what it
                    // found.
                    var _color_view = View.BackgroundColor;
                    var _color_lbl_name = lbl_name.BackgroundColor;
                    var _color_lbl_value = lbl_value.BackgroundColor;

                    var _color = AppTheme.HighLightColorList;
                    View.BackgroundColor = _color;
                    lbl_name.BackgroundColor = _color;
                    lbl_value.BackgroundColor = _color;

                    Task.Run(() =>
                    {
                        Task.Delay(150).Wait();
                        // Property changes on views are marshalled back to the UI thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            View.BackgroundColor = _color_view;
                            lbl_name.BackgroundColor = _color_lbl_name;
                            lbl_value.BackgroundColor = _color_lbl_value;
                        });
                    });
                };
            }
        }
    }
}
