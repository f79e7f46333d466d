/*
 * Grouped list page for VMListGroupedSimple data, with group-name headers and vertical name/value
 * rows.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public class frm_generic_list_grouped : GroupedList_template<VMListGroupedSimple, VCGroupHeaderName, VCNameValue_vertical>
    {
        public frm_generic_list_grouped(string title) : base(title)
        {
            ReassignListItems();
        }


        /// <summary>
        /// Binds the source to the groups and the context to the whole data object; the constructor
        /// calls this so the default ListItems shows at once.
        /// </summary>
        protected override void ReassignListItems()
        {
            this.ListView.ItemsSource = ListItems.Groups;
            this.ListView.BindingContext = ListItems;

        }

    }
}
