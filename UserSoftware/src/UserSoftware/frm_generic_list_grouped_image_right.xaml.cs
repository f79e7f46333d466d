/*
 * Grouped list page with name headers and right-image item cells; its ReassignListItems override
 * binds the ListView to ListItems.Groups, with ListItems itself as binding context.
 */
using Xamarin.Forms;

namespace UserSoftware
{
    public class frm_generic_list_grouped_image_right : GroupedList_template<VMListGroupedSimpleImage, VCGroupHeaderName, VCNameValueImage_right>
    {
        public frm_generic_list_grouped_image_right(string title) : base(title)
        {
        }

        protected override void ReassignListItems()
        {
            ListView.ItemsSource = ListItems.Groups;
            ListView.BindingContext = ListItems;
        }
    }
}
