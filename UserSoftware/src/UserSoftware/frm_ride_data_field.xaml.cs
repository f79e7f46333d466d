/*
 * Shows a one-row switch list that turns auto pause on and off in the ride configuration. The
 * constructor copies the current flag into the row and subscribes to its PropertyChanged. Each
 * change writes both auto pause flags on the cached ride config and assigns it back to
 * CfgDataMgr.Instance.CfgRide.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using OxyPlot.Series;
using OxyPlot.Axes;
using Xamarin.Auth;
using UserSoftware;

namespace UserSoftware
{
  public class frm_auto_pause_setup : frm_generic_list_switch
  {
    const int ID_AUTO_PAUSE = 0;                        

    NavigationPage m_navigation_page;

    CfgDataMgr.Cfg_Ride m_cfg_ride;

    /// <summary>
    /// Gate for CheckListView_PropertyChanged, false until the constructor has wired the row, so
    /// building it causes no write-back.
    /// </summary>
    bool m_enable_events_CheckListView;

    public frm_auto_pause_setup(NavigationPage navigation_page) : base(MsgLocale.TITLE_AUTO_PAUSE_SETUP)
    {
      m_navigation_page = navigation_page;

      m_cfg_ride = CfgDataMgr.Instance.CfgRide;

      var item = new VMListSimpleCheck()
      {
        Name = MsgLocale.frm_auto_pause_setup_value_auto_pause_enabled,
        Id = ID_AUTO_PAUSE,
        IsChecked = m_cfg_ride.AutoPause.auto_pause_enabled,
        CfgImageChecked = "btn_check",
      };

      ListItems.Add (item);

      foreach (var lst_item in ListItems)
        lst_item.PropertyChanged += CheckListView_PropertyChanged;

      ListView.ItemTapped += ItemListTapped;
      m_enable_events_CheckListView = true;
    }
 
    void CheckListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!m_enable_events_CheckListView)
        return;

      var item = sender as VMListSimpleCheck;
      int id = item.Id;
      if (id == ID_AUTO_PAUSE)
      {
        // Both flags follow the single switch, so checking it sets auto_pause_enabled and
        // when_stoped_enabled together.
        m_cfg_ride.AutoPause.auto_pause_enabled = item.IsChecked;
        m_cfg_ride.AutoPause.when_stoped_enabled = item.IsChecked;
      }

      CfgDataMgr.Instance.CfgRide = m_cfg_ride;
    }

    async void ItemListTapped(object sender, ItemTappedEventArgs e)
    {
      var item = e.Item;
      // Tapping only clears the selection; toggling is handled through the row's PropertyChanged.
      ListView.SelectedItem = null;
    }
  }
}
