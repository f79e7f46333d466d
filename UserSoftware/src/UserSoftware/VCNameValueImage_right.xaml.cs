/*
 * Shows a list cell with a name label, a value label and an image inside a grid. On Android only,
 * each tap briefly paints the cell's view, both labels, the image and the grid in the theme
 * highlight colour. After about 150 ms it restores the colours they had before the tap.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace UserSoftware
{
    public partial class VCNameValueImage_right : ViewCell
    {
        public VCNameValueImage_right()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.Android)
            {
                // En Android el efecto no funciona. Lo hacemos nosotros.
                Tapped += (sender, args) =>
                    {
                        // Saves each element's current background so the restore step puts back
                        // whatever colours were in place before the tap, not a fixed default.
                        Color _color_view = View.BackgroundColor;
                        Color _color_lbl_name = lbl_name.BackgroundColor;
                        Color _color_lbl_value = lbl_value.BackgroundColor;
                        Color _color_img_check = image.BackgroundColor;
                        Color _color_grid = grid.BackgroundColor;

                        Color _hight_light_color = AppTheme.HighLightColorList;

                        View.BackgroundColor = _hight_light_color;
                        lbl_name.BackgroundColor = _hight_light_color;
                        lbl_value.BackgroundColor = _hight_light_color;
                        image.BackgroundColor = _hight_light_color;
                        grid.BackgroundColor = _hight_light_color;

                        // The delay runs on a background task so the UI thread stays free to draw
                        // the highlight; the restore is sent back to the main thread because
                        // Xamarin.Forms views must be changed there.
                        Task.Run(() =>
                            {
                                Task.Delay(150).Wait();

                                Device.BeginInvokeOnMainThread(() =>
                                    {
                                        View.BackgroundColor = _color_view;
                                        lbl_name.BackgroundColor = _color_lbl_name;
                                        lbl_value.BackgroundColor = _color_lbl_value;
                                        image.BackgroundColor = _color_img_check;
                                        grid.BackgroundColor = _color_grid;
                                    });
                            });
                    };
            }
        }
    }
}
