/*
 * Generic list pages: a template binds an observable collection of CData to the inherited ListView
 * and renders rows with CView cells, and each concrete page only fixes the data type and cell,
 * from name-only rows through name/value, check-mark, switch and image layouts.
 */
using System.Collections.ObjectModel;

using Xamarin.Forms;

namespace UserSoftware
{
    //++////////////////////////////////////////////////////////////////////////

    public class frm_generic_list_template<CData, CView> : frm_generic_listview
    {
        /// <summary>
        /// The constructor binds this instance, so fill or clear it in place; assigning a new
        /// collection leaves the ListView showing the old one.
        /// </summary>
        public ObservableCollection<CData> ListItems { get; set; }
            = new ObservableCollection<CData>();

        public frm_generic_list_template(string title) : base(title)
        {
            ListView.ItemsSource = ListItems;            
            // A type-based DataTemplate makes the ListView build CView cells for rows, each with
            // its row's CData item as binding context.
            ListView.ItemTemplate = new DataTemplate(typeof(CView));
            ListView.BindingContext = ListItems;
        }
    }

    //++////////////////////////////////////////////////////////////////////////

    public class frm_generic_list_simple : frm_generic_list_template<VMListSimple, VCName>
    {
        public frm_generic_list_simple(string title) : base(title)
        {
        }
    }

    public class frm_generic_list_double_vertical : frm_generic_list_template<VMListSimple, VCNameValue_vertical>
    {
        public frm_generic_list_double_vertical(string title) : base(title)
        {
        }
    }

    public class frm_generic_list_double_horizontal : frm_generic_list_template<VMListSimple, VCNameValue_horizontal>
    {
        public frm_generic_list_double_horizontal(string title) : base(title)
        {
        }
    }

    //++////////////////////////////////////////////////////////////////////////

    public class frm_generic_list_check_mark : frm_generic_list_template<VMListSimpleCheck, VCNameCheckMark>
    {
        /// <summary>
        /// Check-mark and switch pages share VMListSimpleCheck rows and differ only in the cell.
        /// </summary>
        public frm_generic_list_check_mark(string title) : base(title)
        {
        }
    }

    public class frm_generic_list_switch : frm_generic_list_template<VMListSimpleCheck, VCNameSwitch>
    {
        public frm_generic_list_switch(string title) : base(title)
        {
        }
    }

    //++////////////////////////////////////////////////////////////////////////

    public class frm_generic_list_image_left : frm_generic_list_template<VMListSimpleImage, VCNameValueImage_left>
    {
        /// <summary>
        /// Image pages pair VMListSimpleImage rows with the left- or right-image cell.
        /// </summary>
        public frm_generic_list_image_left(string title) : base(title)
        {
        }
    }

    public class frm_generic_list_image_right : frm_generic_list_template<VMListSimpleImage, VCNameValueImage_right>
    {
        public frm_generic_list_image_right(string title) : base(title)
        {
        }
    }

    //++////////////////////////////////////////////////////////////////////////
}
