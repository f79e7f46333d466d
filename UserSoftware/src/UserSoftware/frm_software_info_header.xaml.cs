/*
 * A Xamarin.Forms view whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public partial class frm_software_info_header : ContentView
    {
        public frm_software_info_header()
        {
            // Builds the XAML-declared children; without it the view stays empty.
            InitializeComponent();
        }
    }
}
