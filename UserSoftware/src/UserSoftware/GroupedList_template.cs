/*
 * Generic grouped list page: the constructor turns on grouping and builds header and row templates
 * from the CHeaderView and CView type arguments. Setting ListItems calls ReassignListItems, which
 * subclasses override to bind the new data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UserSoftware
{
    public class GroupedList_template<CGroupData, CHeaderView, CView> : frm_generic_listview
        where CGroupData :class, new()
        {
        public GroupedList_template(string title) : base(title)
        {


            this.ListView.GroupHeaderTemplate = new DataTemplate(typeof(CHeaderView));
            this.ListView.ItemTemplate = new DataTemplate(typeof(CView));
            ListView.IsGroupingEnabled = true;
            ListView.HasUnevenRows = true;

        }

        /// <summary>
        /// The new() constraint lets this start as a fresh object, so ListItems is never null
        /// before a set.
        /// </summary>
        CGroupData m_list_items = new CGroupData();
        public CGroupData ListItems
        {
            get { return m_list_items; }
            set
            {
                m_list_items = value;
                ReassignListItems();

            }
        }

        protected virtual void ReassignListItems()
        {

        }

    }
}
