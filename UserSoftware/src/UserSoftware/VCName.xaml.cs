/*
 * Name-only list cell that, on Android, flashes its background and label in the theme highlight
 * color when tapped, then restores the colors saved at tap time about 150 ms later.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    //++////////////////////////////////////////////////////////////////////////

    public partial class VCName : ViewCell
    {
        public VCName()
        {
            InitializeComponent();

            if ( Device.OS == TargetPlatform.Android)
            {
                Tapped += (object sender, EventArgs args) =>
                {
                    var _color_view     = View.BackgroundColor;
                    var _color_lbl_name = lbl_name.BackgroundColor;

                    var _color           = AppTheme.HighLightColorList;
                    View.BackgroundColor = _color;
                    lbl_name.BackgroundColor = _color;

                    // The wait blocks a thread-pool thread, not the UI thread, so the highlight
                    // can draw; the restore is posted back to the main thread to touch the views.
                    Task.Run(() =>
                    {
                        Task.Delay(150).Wait();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            View.BackgroundColor = _color_view;
                            lbl_name.BackgroundColor = _color_lbl_name;
                        });
                    });
                };
            }
        }
    }

    //++////////////////////////////////////////////////////////////////////////

}
