/*
 * A grouped list page with an image on the left of each row, holding two sample groups: vegetables
 * with four rows and fruit with three. The groups are gathered in the Groups collection of a
 * separate container, which then replaces the page's ListItems. Tapping a row only clears the
 * selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace UserSoftware
{
    public class frm_list_main_grouped_image_left : frm_generic_list_grouped_image_left
    {


        public frm_list_main_grouped_image_left() :
                base("hola")
        {

            VMListGroupedSimpleImage group_vegetables = new VMListGroupedSimpleImage()
            {
                GroupName = "vegetables",
            };


            VMListGroupedSimpleImage group_fruit = new VMListGroupedSimpleImage()
            {
                GroupName = "fruit",
            };


            // Every row uses the same image file. Peas uses the half-size row type and the others
            // use the default size.
            group_vegetables.Add(new VMListSimpleImage_image_def_size() { Name = "celery", Value = "try ants on a log" , ImageFile = "heartrate" });
            group_vegetables.Add(new VMListSimpleImage_image_def_size() { Name = "tomato", Value = "pairs well with basil", ImageFile = "heartrate" });
            group_vegetables.Add(new VMListSimpleImage_image_def_size() { Name = "zucchini", Value = "", ImageFile = "heartrate" });
            group_vegetables.Add(new VMListSimpleImage_image_half_size() { Name = "peas", Value = "", ImageFile = "heartrate" });


            group_fruit.Add(new VMListSimpleImage_image_def_size() { Name = "banana", Value = "available in chip form factor", ImageFile = "heartrate" });
            // Strawberry keeps its image file but hides the image.
            group_fruit.Add(new VMListSimpleImage_image_def_size() { Name = "strawberry", Value = "spring plant", IsImageVisible = false,ImageFile = "heartrate" });
            group_fruit.Add(new VMListSimpleImage_image_def_size() { Name = "cherry", Value = "topper for icecream", ImageFile = "heartrate" });


            VMListGroupedSimpleImage listaGroupped = new VMListGroupedSimpleImage();
            listaGroupped.Groups.Add(group_vegetables);
            listaGroupped.Groups.Add(group_fruit);
            // Assigning ListItems swaps in the grouped container built here instead of adding rows
            // to an existing list.
            ListItems = listaGroupped;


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
