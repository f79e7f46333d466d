/*
 * A generic menu popup that binds an observable collection of CData to the inherited
 * StackLayoutList and renders each entry with a CView cell, which must be a ViewCell. Callers add
 * items to ListItems and then call ReassignListItems to build the rows.
 */
using System.Collections.ObjectModel;

namespace UserSoftware
{
    public class popup_user_menu_list_simple_template<CData, CView> : popup_user_menu_generic
    {
        public ObservableCollection<CData> ListItems { get; set; } = new ObservableCollection<CData>();

        public popup_user_menu_list_simple_template(string title, string btn1, string btn2 = "") :
        base(title, btn1, btn2)
        {
            // Only the source and template are set here, so no rows appear until ReassignListItems
            // runs.
            ListView.ItemsSource = ListItems;
            ListView.ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(CView));
            ListView.BindingContext = ListItems;
        }

        /// <summary>
        /// Adding to ListItems does not update the layout by itself; this call rebuilds every
        /// child.
        /// </summary>
        public void ReassignListItems(bool add_separator = false)
        {
            ListView.ItemsSource = ListItems;
            ListView.ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(CView));
            ListView.BindingContext = ListItems;
            ListView.BuildLayout(add_separator);
        }
    }
}
