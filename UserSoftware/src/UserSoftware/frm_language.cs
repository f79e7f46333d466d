/*
 * Shows a fixed list of interface languages as a single-choice check list. On open, it checks the
 * row whose culture code equals the stored system Language. When the page disappears, it writes
 * the checked row's code back into the system config. The tap handler keeps at most one row
 * checked, and OnDisappearing relies on that to pick the language. If the saved code differs from
 * the one read on disappearing, the app navigation is restarted on the main thread.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace UserSoftware
{
    public class frm_language : frm_generic_list_check_mark
        {
        NavigationPage m_navigation_page;


        /// <summary>
        /// Pairs the label shown in the list with the culture code that is compared against, and
        /// stored in, the system config's Language.
        /// </summary>
        struct LANGUAGE_DATA
            {
            public string language_name;
            public string net_language;
            }

        /// <summary>
        /// Rows appear in this order. Codes such as zh-Hans and zh-Hant are culture names, so the
        /// two Chinese scripts stay distinct entries.
        /// </summary>
        List<LANGUAGE_DATA> m_list_language = new List<LANGUAGE_DATA>
            {
            new LANGUAGE_DATA()
                {
                language_name  = "English",
                net_language= "en"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "简体中文 / Chinese (Simplified)",
                net_language= "zh-Hans"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "繁體中文 / Chinese (Traditional)",
                net_language= "zh-Hant"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "Deutsch / German",
                net_language= "de"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "にほんご / Japanese",
                net_language= "ja"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "한국어 / Korean",
                net_language= "ko"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "Español / Spanish",
                net_language= "es"                
                },

            new LANGUAGE_DATA()
                {
                language_name  = "ภาษาไทย / Thai",
                net_language= "th"                
                }
            };


        public frm_language(NavigationPage navigation_page) : base(MsgLocale.TITLE_LANGUAGE)         
            {
            this.m_navigation_page = navigation_page;

            // Populate list
            foreach(LANGUAGE_DATA itm in this.m_list_language)
                {
                // The whole LANGUAGE_DATA is kept in CustomTag so the checked row can later yield
                // its code.
                VMListSimpleCheck vmitm = new VMListSimpleCheck_def()
                    {
                    Name        = itm.language_name,
                    CustomTag   = itm
                    };

                this.ListItems.Add(vmitm);
                }

            // copy cfg
            CfgDataMgr.Cfg_System cfg = CfgDataMgr.Instance.CfgSystem;

            foreach (VMListSimpleCheck vmitm in this.ListItems)
                {
                // This is an exact string match, so a stored code that is not in the list, for
                // example fr, leaves every row unchecked.
                if (((LANGUAGE_DATA)vmitm.CustomTag).net_language == cfg.Language)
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

            CfgDataMgr.Cfg_System cfg       = CfgDataMgr.Instance.CfgSystem;
            // Captured before the loop so that a change of language can be detected after the
            // checked row is applied.
            string                old_lang  = cfg.Language;

            // The loop does not stop at the first hit, so if several rows were checked the last
            // one wins. With none checked, the stored language is kept and no restart follows.
            foreach (VMListSimpleCheck vmitm in this.ListItems)
                {
                if (vmitm.IsChecked == true)
                    {
                    // Language found. Save it into cfg.                   
                    cfg.Language = ((LANGUAGE_DATA)vmitm.CustomTag).net_language;
                    }
                }

            // Save Settings
            CfgDataMgr.Instance.CfgSystem = cfg;

            // Forms Restart Never Returns, that’s why we must run it in new thread.      
            if (old_lang != cfg.Language)
                {
                System.Threading.Tasks.Task.Run(() =>
                    {
                    // BeginInvokeOnMainThread only queues the restart, so it runs on the UI thread
                    // after this handler has returned rather than inside it.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                        Program.Instance.RestartNavigation();
                        });
                    });
                }
            }


        async private void ItemListTapped(object sender, ItemTappedEventArgs e)
            {
            VMListSimpleCheck selectedItem = e.Item as VMListSimpleCheck;

            ListView.SelectedItem = null;

            // Clearing every check before setting the tapped one leaves exactly one row checked.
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
