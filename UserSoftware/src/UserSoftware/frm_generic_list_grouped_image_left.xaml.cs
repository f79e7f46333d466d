/*
 * Grouped list page with name headers and left-image item cells; its ReassignListItems override
 * binds the ListView to ListItems.Groups, with ListItems itself as binding context.
 */
using Xamarin.Forms;

namespace UserSoftware
{
    public class frm_generic_list_grouped_image_left : GroupedList_template<VMListGroupedSimpleImage, VCGroupHeaderName, VCNameValueImage_left>
    {
        public frm_generic_list_grouped_image_left(string title) : base(title)
        {
        }

        protected override void ReassignListItems()
        {
            ListView.ItemsSource = ListItems.Groups;
            ListView.BindingContext = ListItems;
        }
    }
}
