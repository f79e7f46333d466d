/*
 * A simple list page with three sample rows, each with a name and a value; tapping a row only
 * clears the selection. Property-change handlers are attached while a flag is off, so filling the
 * list does not run them.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace UserSoftware
{
    public class frm_list_main : frm_generic_list_simple
    {


        private bool m_enable_events_CheckListView = true;

        public frm_list_main() :
                base("hola")
        {



            m_enable_events_CheckListView = false;

            for(int i=0; i< 3; i++)
            {
                var new_item = new VMListSimple()
                {
                    Name = (i == 1) ? "Esto es un titulo largo (Kg)" : "Titulo 1",
                    Value = (i == 1) ? "" : "0.000 | 0.000"
                };
                new_item.PropertyChanged += CheckListView_PropertyChanged;
                ListItems.Add(new_item);
            }

            m_enable_events_CheckListView = true;


            ListView.ItemTapped += MenuListView_ItemTapped;

        }

        private void MenuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap with nothing selected is ignored; otherwise the selection is cleared so no row
            // stays selected.
            if ((sender as ListView).SelectedItem == null)
                return;

            (sender as ListView).SelectedItem = null;

            var item = e.Item as VMListSimple;
        }




        void CheckListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_enable_events_CheckListView)
                return;
        }
    }
}
