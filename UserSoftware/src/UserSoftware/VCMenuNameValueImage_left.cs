/*
 * A list cell that flashes a highlight when tapped. The constructor attaches a tap recognizer to
 * the cell's view. The handler saves the background colors of the view and its four named
 * children, paints all five with the theme highlight color, and restores the saved colors on the
 * main thread 150 ms later.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace UserSoftware
{
    public partial class VCMenuNameValueImage_left : ViewCell
    {
        public VCMenuNameValueImage_left ()
        {
			InitializeComponent ();
            TapGestureRecognizer tap_gesture = new TapGestureRecognizer();
            tap_gesture.Tapped += Cell_Tapped;
            View.GestureRecognizers.Add(tap_gesture);
        }

        private async void Cell_Tapped(object sender, System.EventArgs e)
        {
            // Each color is captured before painting, so every element gets back its own original
            // color and not the highlight.
            Color _color_view = View.BackgroundColor;
            Color _color_lbl_name = lbl_name.BackgroundColor;
            Color _color_img_check = image.BackgroundColor;
            Color _color_grid = grid.BackgroundColor;
            Color _color_layout = layout.BackgroundColor;

            Color _color_bk = AppTheme.HighLightColorList;
            View.BackgroundColor = _color_bk;
            lbl_name.BackgroundColor = _color_bk;
            image.BackgroundColor = _color_bk;
            grid.BackgroundColor = _color_bk;
            layout.BackgroundColor = _color_bk;

            // The delay runs on a worker thread, so the restore is sent back to the UI thread
            // through BeginInvokeOnMainThread.
            await Task.Run(async () =>
            {
                await Task.Delay(150);
                Device.BeginInvokeOnMainThread(() =>
                {
                    View.BackgroundColor = _color_view;
                    lbl_name.BackgroundColor = _color_lbl_name;
                    image.BackgroundColor = _color_img_check;
                    grid.BackgroundColor = _color_grid;
                    layout.BackgroundColor = _color_layout;
                });
            });
        }
    }
}
