/*
 * Supplies the header cell and the group containers for grouped lists: each group is an observable
 * list of items with a GroupName, and its Groups list holds the child groups that a grouped page
 * hands to its ListView as item source.
 */
using Xamarin.Forms;

namespace UserSoftware
{
    //++////////////////////////////////////////////////////////////////////////

    public partial class VCGroupHeaderName : ViewCell
    {
        public VCGroupHeaderName()
        {
            InitializeComponent();
        }
    }

    //++////////////////////////////////////////////////////////////////////////

    public class VMListGroupedSimple : System.Collections.ObjectModel.ObservableCollection<VMListSimple>
    {

        public string GroupName { get; set; }
        /// <summary>
        /// Created empty with a private setter, so groups are added to this instance rather than
        /// swapped in.
        /// </summary>
        public System.Collections.Generic.IList<VMListGroupedSimple> Groups { get; private set; } = new System.Collections.ObjectModel.ObservableCollection<VMListGroupedSimple>();


    }

    //++////////////////////////////////////////////////////////////////////////

    public class VMListGroupedSimpleImage : System.Collections.ObjectModel.ObservableCollection<VMListSimpleImage>
    {
        public string GroupName { get; set; }
        public System.Collections.Generic.IList<VMListGroupedSimpleImage> Groups
            { get; private set; }
            = new System.Collections.ObjectModel.ObservableCollection<VMListGroupedSimpleImage>();
    }

    //++////////////////////////////////////////////////////////////////////////
}
