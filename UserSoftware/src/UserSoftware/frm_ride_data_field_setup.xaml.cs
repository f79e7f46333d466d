/*
 * Shows a two-entry menu for ride data field settings and pushes the matching setup page onto the
 * shared navigation page when an entry is picked.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using OxyPlot.Series;
using OxyPlot.Axes;
using System.Collections.Generic;
using Xamarin.Auth;
using UserSoftware;

namespace UserSoftware
{
  public class frm_data_field : frm_generic_menu
  {
    NavigationPage m_navigation_page;

    frm_generic_menu m_frm;

    //---
    const int ID_MENU_DATA_FIELD_TRAINING_PAGES_SETUP = 0;
    /// <summary>
    /// These ids are passed to MENU_OPTION_DATA and matched in frm_EventMenuOptionSelected, so each
    /// new entry needs a matching case there.
    /// </summary>
    const int ID_MENU_DATA_FIELD_AUTO_PAUSE_SETUP = 1;

    public frm_data_field(NavigationPage navigationPage) : base(MsgLocale.TITLE_RIDE_DATA_FIELD)
    {
      m_navigation_page = navigationPage;

      var btns = new List<MENU_OPTION_DATA>();
      btns.Add(new MENU_OPTION_DATA(ID_MENU_DATA_FIELD_TRAINING_PAGES_SETUP, MsgLocale.TITLE_TRAINING_PAGES_SETUP, null));
      btns.Add(new MENU_OPTION_DATA(ID_MENU_DATA_FIELD_AUTO_PAUSE_SETUP, MsgLocale.TITLE_AUTO_PAUSE_SETUP, null));

      AddButtons(btns);

      EventMenuOptionSelected += frm_EventMenuOptionSelected;
    }

    void frm_EventMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed)
    {
      // An id with no case is ignored; PushAsync is not awaited, so the handler returns before the
      // page is shown.
      switch (menu_option_pressed.id)
      {
        case ID_MENU_DATA_FIELD_TRAINING_PAGES_SETUP:
          m_navigation_page.PushAsync(new frm_training_pages_setup(m_navigation_page));
          break;

        case ID_MENU_DATA_FIELD_AUTO_PAUSE_SETUP:
          m_navigation_page.PushAsync(new frm_auto_pause_setup(m_navigation_page));
          break;
      }
    }
  }
}
