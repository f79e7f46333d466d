/*
 * Page that shows the TittleToUpper form of the given title and puts the text into lbl_text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Usersoftware.FrmExtensions;


namespace UserSoftware
{
	public partial class frm_generic_text : ContentPage
	{
		public frm_generic_text(string title, string text)
		{
			InitializeComponent();

			Title = title.TittleToUpper();

			lbl_text.Text = text;
        }
	}
}
