/*
 * Base list page: after loading its XAML, it sets the upper-cased title and exposes lv_main
 * through the public ListView field for subclasses to configure.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Usersoftware.FrmExtensions;

namespace UserSoftware
{
    public partial class frm_generic_listview : ContentPage
    {
        public ListView ListView;

        public frm_generic_listview(string title)
        {
            InitializeComponent();
            this.Title = MyExtensions.TittleToUpper(title);
            this.ListView = lv_main;
        }


        /// <summary>
        /// Empty handler that subclasses override.
        /// </summary>
        public virtual void OnImgCheckClicked(object sender, EventArgs e)
        {

        }

        public virtual void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var imageSender = (Image)sender;

        }

    }
}
