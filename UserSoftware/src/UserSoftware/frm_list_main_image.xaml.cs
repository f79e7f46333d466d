/*
 * A list page with an image on the right of each row, filled with five sample rows; tapping a row
 * only clears the selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace UserSoftware
{
    public class frm_list_main_image : frm_generic_list_image_right
    {


        public frm_list_main_image() :
                base("hola")
        {

            for (int i = 0; i < 5; i++)
            {

                VMListSimpleImage new_item;

                // Traced by index: row 0 is default size with its image hidden; row 1 is half
                // size, with the long title and its image shown; rows 2 to 4 are default size,
                // titled "Titulo 1", with their images shown. All rows share the same value text
                // and image file.
                if (i == 1)
                {
                    new_item = new VMListSimpleImage_image_half_size()
                    {
                        Name = (i == 1) ? "Esto es un titulo largo (Kg)" : "Titulo 1",
                        Value = "0.000 | 0.000",
                        ImageFile = "ic_checkmark_active",
                        IsImageVisible = (i == 0 ? false : true)
                    };
                }
                else
                {
                    new_item = new VMListSimpleImage_image_def_size()
                    {
                        Name = (i == 1) ? "Esto es un titulo largo (Kg)" : "Titulo 1",
                        Value = "0.000 | 0.000",
                        ImageFile = "ic_checkmark_active",
                        IsImageVisible = (i == 0 ? false : true)
                    };

                }



                ListItems.Add(new_item);
            }


            ListView.ItemTapped += MenuListView_ItemTapped;

        }

        private void MenuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap with nothing selected is ignored; otherwise the selection is cleared.
            if ((sender as ListView).SelectedItem == null)
                return;

            (sender as ListView).SelectedItem = null;

            var item = e.Item as VMListSimpleImage;
        }
    }
}
