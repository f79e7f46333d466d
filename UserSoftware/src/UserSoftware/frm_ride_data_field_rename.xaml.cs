/*
 * Lists the training pages stored in CfgRide.RidePages.list_pages as switch rows, each carrying
 * its Cfg_Ride_Page_Item in CustomTag. PopulateList builds the rows in config order, and
 * SaveItemList rebuilds list_pages from the rows in display order, so the ListItems order is the
 * stored page order. Toggling, adding or deleting a page, and leaving the screen, all call
 * SaveItemList. Tapping a row opens a menu to edit the page in frm_training_page_setup or to
 * delete it, after which the remaining pages are renamed by rebuilding the list.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using OxyPlot.Series;
using OxyPlot.Axes;
using System.Collections.Generic;
using Xamarin.Auth;
using UserSoftware;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Ixrora.SupportLib;
using Ixrora.SupportLib.XamarinForms;

namespace UserSoftware
{
  public class frm_training_pages_setup : frm_generic_list_switch
  {
    NavigationPage m_navigation_page;

    /// <summary>
    /// When false, row PropertyChanged events are ignored; PopulateList clears it while it adds
    /// rows so building the list triggers no saves.
    /// </summary>
    bool m_enable_events_CheckListView = true;

    public frm_training_pages_setup(NavigationPage navigation_page) : base(MsgLocale.TITLE_TRAINING_PAGES_SETUP)
    {
      m_navigation_page = navigation_page;
      ListView.ItemTapped += OnListViewItemClicked;

      CreateButtonAdd();
      PopulateList();

      if (ListItems.Count==0)
        UserWindows.ShowWarningAsync(this, MsgLocale.frm_training_pages_setup_waning_no_pages);
    }

    protected override void OnDisappearing()
    {
      // Saving on leaving stores the current row order and enabled flags even if no other action
      // saved them.
      SaveItemList();
      base.OnDisappearing();
    }

    private void SaveItemList()
    {
      var cfg_ride = CfgDataMgr.Instance.CfgRide;

      // The list is cleared and refilled from the rows, so a page whose row was removed is dropped
      // from the config.
      cfg_ride.RidePages.list_pages.Clear();

      foreach (VMListSimpleCheck item in ListItems)
      {
        var ride_page_cfg = item.CustomTag as CfgDataMgr.Cfg_Ride_Page_Item;
        cfg_ride.RidePages.list_pages.Add(ride_page_cfg);
      }
      
      CfgDataMgr.Instance.CfgRide = cfg_ride;
    }

    void PopulateList()
    {
      m_enable_events_CheckListView = false;

      ListItems.Clear();

      var cfg_ride = CfgDataMgr.Instance.CfgRide;

      int page_inx = 0;
      foreach (var page_item in cfg_ride.RidePages.list_pages)
      {
        ListItems.Add(CreateItemList(page_item, page_inx));

        page_inx++;
      }

      m_enable_events_CheckListView = true;
    }

    VMListSimpleCheck CreateItemList(CfgDataMgr.Cfg_Ride_Page_Item page_item, int page_inx)
    {
      // Names come from the position, not stored text: page_inx 0 is formatted as 1, so after
      // deleting page 2 of 3 a rebuild renames the old page 3 to 2. The name is written into the
      // config item as well as into the row.
      page_item.page_name = string.Format (MsgLocale.frm_training_page_setup_page_name, page_inx + 1);

      var item = new VMListSimpleCheck()
      {
        Id = -1,
        CustomTag = page_item,
        Name = page_item.page_name,
        IsChecked = page_item.is_enabled
      };

      // Subscribed after the initializer has set IsChecked, so creating the row does not raise a
      // save.
      item.PropertyChanged += CheckListView_PropertyChanged;

      return item;
    }

    void CheckListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!m_enable_events_CheckListView)
        return;

      var item = sender as VMListSimpleCheck;

      (item.CustomTag as CfgDataMgr.Cfg_Ride_Page_Item).is_enabled = item.IsChecked;

      // The toggled flag was just written into the page item; the whole list is stored again.
      SaveItemList();
    }

    void CreateButtonAdd()
    {
      string icon_file = "btn_add.png";
      var calculate_button = new ToolbarItem(MsgLocale.btn_Add, icon_file, btn_add_Clicked, ToolbarItemOrder.Primary, 0);
      ToolbarItems.Add(calculate_button);
    }

    void btn_add_Clicked()
    {
      try
      {
        CfgDataMgr.Cfg_Ride_Page_Item page_item = new CfgDataMgr.Cfg_Ride_Page_Item();
        page_item.is_enabled = true;
        // A new page starts enabled with the default parameter set for the maximum parameter
        // count.
        page_item.param_names = RidePageDesignHelper.GetDefaultPageParamNames(RidePageDesignHelper.MAX_PARAMS);

        // The index equals the current count, so with three rows present the new page is named as
        // the fourth.
        int page_inx = ListItems.Count;
        var item = CreateItemList(page_item, page_inx);

        ListItems.Add(item);

        SaveItemList();
      }
      catch (Exception ex)
      {
        UserWindows.ShowWarning(this, ex);
      }
    }

    async void OnListViewItemClicked(object sender, ItemTappedEventArgs e)
    {
      try
      {
        var listview_selected_item = (e.Item as VMListSimpleCheck);
        ListView.SelectedItem = null;

        //You need some delay to give time to display the listview item highlighting in the list. Otherwise Pop will hide immediately
        await Task.Delay(250);

        var page_item = listview_selected_item.CustomTag as CfgDataMgr.Cfg_Ride_Page_Item;
        string item_name = listview_selected_item.Name;

        var btns = new List<string>();
        btns.Add(MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_edit_page);
        btns.Add(MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_delete_page);

        string menu_return = await UserWindows.ShowMenuAsync(this, item_name, btns);
        if (UserWindows.IsBtnCancel(menu_return))
          return;

        //---- EDIT PAGE
        if (menu_return == MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_edit_page)
        {
          // The editor receives the same Cfg_Ride_Page_Item instance held in CustomTag, so edits
          // made there act on this list's item.
          await m_navigation_page.PushAsync(new frm_training_page_setup(m_navigation_page, listview_selected_item.Name, page_item));
        }
        //---- DELETE PAGE
        else if (menu_return == MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_delete_page)
        {
          if (UserWindows.IsBtnNo( await UserWindows.ShowQuestion_YesNoAsync(this, string.Format(MsgLocale.popup_message_confirm_delete, item_name))))
            return;

          // Removing the row and saving drops the page from the config; the remaining rows keep
          // their old names until PopulateList rebuilds them from the saved list.
          ListItems.Remove(listview_selected_item);
          SaveItemList();

          //---- we need to rename totall training pages, cause event changing pages if deleting a page from the middle
          await UserWindows.ShowActivityAsync(this, MsgLocale.frm_training_pages_setup_OnListViewItemClicked_wait_renamig_pages);      await Task.Delay(millisecondsDelay: 500);
          // Rebuilding reruns CreateItemList with fresh indices so the names are consecutive
          // again; the short delays keep the activity popup visible around the rebuild.
          PopulateList();                                                                                                                  await Task.Delay(millisecondsDelay: 500);
          await UserWindows.CloseActivityAsync(this);
        }

      }
      catch (Exception ex)
      {
        UserWindows.ShowWarning(this, ex);
      }

    }

  }
}
