/*
 * Lets the user pick between two measurement systems, international and US, as a single-choice
 * check list. The row whose METRIC_SYSTEM tag equals the stored system Metrics is checked on open.
 * A tap moves the check to the tapped row, and on disappearing the checked row's value is written
 * back into the system config.
 */
using Xamarin.Forms;


namespace UserSoftware
{
    internal class frm_metrics : frm_generic_list_check_mark
        {
        NavigationPage m_navigation_page;


        public frm_metrics(NavigationPage navigation_page) : base(MsgLocale.TITLE_METRICS)         
            {
            this.m_navigation_page = navigation_page;

            // Each row carries its METRIC_SYSTEM value in CustomTag, which both the initial check
            // and the save cast back.
            VMListSimpleCheck vmitm_1 = new VMListSimpleCheck_def()
                {
                Name        = MsgLocale.frm_metrics_metric_international_system,
                CustomTag   = METRIC_SYSTEM.INTERNATIONAL
                };

            VMListSimpleCheck vmitm_2 = new VMListSimpleCheck_def()
                {
                Name        = MsgLocale.frm_metrics_metric_us_metrics,
                CustomTag   = METRIC_SYSTEM.US_METRICS
                };

            this.ListItems.Add(vmitm_1);
            this.ListItems.Add(vmitm_2);


            // copy cfg
            CfgDataMgr.Cfg_System cfg = CfgDataMgr.Instance.CfgSystem;

            foreach (VMListSimpleCheck vmitm in this.ListItems)
                {
                if ((METRIC_SYSTEM)vmitm.CustomTag == cfg.Metrics)
                    {
                    vmitm.IsChecked = true;
                    }
                else
                    {
                    vmitm.IsChecked = false;
                    }
                }

            this.ListView.ItemTapped += ItemListTapped;
            }


        protected override void OnDisappearing()
            {
            base.OnDisappearing();

            CfgDataMgr.Cfg_System cfg = CfgDataMgr.Instance.CfgSystem;

            // If no row is checked, Metrics keeps its stored value. Unlike the language page, no
            // restart is triggered.
            foreach (VMListSimpleCheck vmitm in this.ListItems)
                {
                if (vmitm.IsChecked == true)
                    {
                    cfg.Metrics = (METRIC_SYSTEM)vmitm.CustomTag;
                    }
                }

            CfgDataMgr.Instance.CfgSystem = cfg;
            }


        async private void ItemListTapped(object sender, ItemTappedEventArgs e)
            {
            VMListSimpleCheck selectedItem = e.Item as VMListSimpleCheck;

            ListView.SelectedItem = null;

            // Unchecks all rows so that, once the tapped row is checked, exactly one stays
            // checked.
            foreach (VMListSimpleCheck vmitm in this.ListItems)
                {
                if (vmitm.IsChecked == true)
                    {
                    vmitm.IsChecked = false;
                    }
                }

            selectedItem.IsChecked = true;
            }
        }
    }
