/*
 * A check-mark list page with three sample rows. After a row tap, only the tapped row is checked.
 * Each row's CheckCommand runs tapCommand, which opens an alert. Property-change handlers are
 * attached while a flag is off, so filling the list does not run them.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace UserSoftware
{
    public class frm_list_main_check : frm_generic_list_check_mark
    {


        private bool m_enable_events_CheckListView = true;

        public frm_list_main_check() :
                base("hola")
        {

            

            m_enable_events_CheckListView = false;

            for (int i = 0; i < 3; i++)
            {
                var new_item = new VMListSimpleCheck()
                {
                    Name = (i == 1) ? "Esto es un titulo largo (Kg)" : "Titulo 1",
                    Value = "0.000 | 0.000" ,
                    IsChecked = true,
                    CheckCommand = new Command(tapCommand),
                    CfgImageChecked = "btn_check"
                };
                new_item.PropertyChanged += CheckListView_PropertyChanged;
                ListItems.Add(new_item);
            }

            m_enable_events_CheckListView = true;


            ListView.ItemTapped += MenuListView_ItemTapped;

        }


        private void MenuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if ((sender as ListView).SelectedItem == null)
                return;

            (sender as ListView).SelectedItem = null;


            var item = e.Item as VMListSimpleCheck;


            // Every row is unchecked before the tapped one is checked. For example, with rows 0
            // and 2 checked, tapping row 1 unchecks rows 0 and 2 and then checks row 1.
            foreach (var it in ListItems)
            {
                if (it.IsChecked)
                    it.IsChecked = false;
            }

            item.IsChecked = true;

            
        }

        /// <summary>
        /// Bound as the CheckCommand of each row. It shows a plain alert, and the task that alert
        /// returns is not awaited.
        /// </summary>
        public void tapCommand(object sender)
        {
            DisplayAlert("tapCommand", "", "ok");
        }


        void CheckListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_enable_events_CheckListView)
                return;
        }
    }
}
