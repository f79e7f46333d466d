/*
 * Shows a read-only summary of one history entry as name/value rows. The stored SI values are
 * wrapped in a Meas_Buffer and converted to the user's units. Each parameter in
 * GetTrainingSummaryParams that has a value becomes a row whose name carries the unit symbol. The
 * list is filled once in the constructor, and tapping a row only clears the selection.
 */
using System;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System.IO;
using Ixrora.SupportLib;
using Ixrora.SupportLib.XamarinForms;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using static UserSoftware.CfgDataMgr;
using FileAccess = Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess;
using FileMode = Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode;

namespace UserSoftware
{
  internal class frm_training_summary : frm_generic_list_double_horizontal
  {
    NavigationPage m_navigation_page;
    Cfg_History_File_Item m_file_item;

    public frm_training_summary(NavigationPage navigation_page, CfgDataMgr.Cfg_History_File_Item file_item) : base(MsgLocale.TITLE_TRAINING_SUMMARY)
    {
      m_navigation_page = navigation_page;
      m_file_item = file_item;
      ListView.ItemTapped += OnListViewItemClicked;

      PopulateList();
    }

    /// <summary>
    /// Fixed order of the summary rows; PopulateList shows them in this order and skips any
    /// parameter with no stored value.
    /// </summary>
    public static ID_PARAM_NAME[] GetTrainingSummaryParams()
    {
      ID_PARAM_NAME[] param_names = {
          ID_PARAM_NAME.TIME_START,
          ID_PARAM_NAME.TIME_ELAPSED,
          ID_PARAM_NAME.TIME,
          ID_PARAM_NAME.CALORIES,
          ID_PARAM_NAME.ASCENT,
          ID_PARAM_NAME.DESCENT,
          ID_PARAM_NAME.DISTANCE,
          ID_PARAM_NAME.SPEED_AVG,
          ID_PARAM_NAME.SPEED_MAX,
          ID_PARAM_NAME.HR_AVG,
          ID_PARAM_NAME.BALANCE_AVG,
          ID_PARAM_NAME.CADENCE_AVG,
          ID_PARAM_NAME.CADENCE_MAX,
          ID_PARAM_NAME.OCA_AVG,
          ID_PARAM_NAME.OCP_AVG,
          ID_PARAM_NAME.POWER_AVG,
          ID_PARAM_NAME.POWER_MAX,
          ID_PARAM_NAME.POWER_IF,
          ID_PARAM_NAME.POWER_NP,
          ID_PARAM_NAME.POWER_TSS,
          ID_PARAM_NAME.LAPS
      };

      return param_names;
    }

    void PopulateList()
    {
      ID_PARAM_NAME[] param_names = GetTrainingSummaryParams();
      CUserParamCfg cfg = new CUserParamCfg();

      Meas_Buffer params_si = new Meas_Buffer(m_file_item.param_values_si);
      var param_values_user = cfg.GetUserMeasBuffer(params_si);

      foreach (var param_name in param_names)
      {
        // A null result means the entry has no value for this parameter, and no row is added for
        // it.
        var value = param_values_user.Get(param_name, false);
        if (value != null)
        {
          ID_PARAM_UNIT user_unit = cfg.GetUserUnitFromParamName(param_name);
          var param_string_convertion = cfg.GetUserParamValueStringConversion(param_name, user_unit);

          string name = CParamNameMgr.Instance.GetParamName_short_Translated(param_name);
          string unit_str = CParamUnitMgr.Instance.GetSymbol_Translated(user_unit);
          // The unit goes in parentheses only when its symbol is non-empty: a name with symbol
          // "km" becomes "Name (km)", while a unitless count keeps just the name.
          string name_to_show = name; if (unit_str != "") name_to_show += " (" + unit_str + ")";

          string value_to_show = "";
          // A value holding two entries is shown as entry 1 and entry 2 joined by " | ", named avg
          // and max; any other count uses the default conversion.
          if (value.NumValues == 2)
          {
            string avg = param_string_convertion.ToString(value, value_inx:1);
            string max = param_string_convertion.ToString(value, value_inx:2);
            value_to_show = avg + " | " + max;
          } else 
          {
            value_to_show = param_string_convertion.ToString(value);
          }
            
          ListItems.Add(CreateItemList(name_to_show, value_to_show));
        }
      }
    }

    VMListSimple CreateItemList(string name, string value)
    {
      var item = new VMListSimple()
      {
        Id = -1,
        Name = name,
        Value = value
      };
      return item;
    }

    async void OnListViewItemClicked(object sender, ItemTappedEventArgs e)
    {
      try
      {
        var item = (e.Item as VMListSimple);
        // Rows have no action; clearing SelectedItem only removes the tap highlight.
        ListView.SelectedItem = null;
      }
      catch (Exception ex)
      {
        UserWindows.ShowWarning(this, ex);
      }
    }
  }
}
