using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static UserSoftware.CUserParamCfg;
using static UserSoftware.CfgDataMgr;
using Ixrora.SupportLib.XamarinForms;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using FileMode = Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode;
using FileAccess = Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess;
using System.IO;
using Ixrora.SupportLib;
using Rg.Plugins.Popup.Services;

namespace UserSoftware
{
  /// <summary>
  /// Lists recorded rides newest first. The on-screen order is the stored history list reversed, so
  /// every save must reverse it back.
  /// </summary>
  public class frm_history : frm_generic_list_double_vertical
  {
    NavigationPage m_navigation_page;

    public frm_history(NavigationPage navigation_page) : base(MsgLocale.TITLE_HISTORY)
    {
      m_navigation_page = navigation_page;
      ListView.ItemTapped += OnListViewItemClicked;

      PopulateList();

      if (ListItems.Count == 0)
        UserWindows.ShowWarningAsync(this, MsgLocale.frm_history_waning_no_history);
    }
    #region LIST ITEMS
    /// <summary>
    /// Rebuilds the stored history from the on-screen list. It keeps the same file item objects, so
    /// flags changed on them (such as upload targets) are written too.
    /// </summary>
    void SaveItemList ()
    {
      // pasamos de ObservableCollection a una lista normal, y guardamos los datos
      Cfg_History history = Instance.CfgHistory;

      history.HistoryFiles.list_files.Clear();

      // The list shows newest first while the stored list is oldest first, so reversing here keeps
      // the stored order stable across a populate and save round trip.
      foreach (VMListSimple item in ListItems.Reverse())  // we save the list in reverse order
       {
        var file_item = item.CustomTag as CfgDataMgr.Cfg_History_File_Item;
        history.HistoryFiles.list_files.Add(file_item);
      }

      Instance.CfgHistory = history;
    }
    void PopulateList()
    {
      ListItems.Clear();

      // Reversed so the most recent ride appears at the top.
      foreach (var file_item in Enumerable.Reverse(Instance.CfgHistory.HistoryFiles.list_files))
      {
        ListItems.Add(CreateItemList(file_item));
      }
    }
    /// <summary>
    /// Builds one row: the recording mode as the name, and "start date (elapsed time)" as the
    /// value. Either figure is left empty when the ride has no such parameter, giving for example "
    /// (01:20:00)".
    /// </summary>
    VMListSimple CreateItemList(CfgDataMgr.Cfg_History_File_Item file_item)
    {
      string train_date = "";
      string train_time = "";
      string rem = RecordingModeExtensions.ToString_translated(file_item.recording_mode);

      CUserParamCfg cfg = new CUserParamCfg();

      // Stored values are in SI units and are converted to the rider's chosen units before being
      // formatted.
      Meas_Buffer params_si = new Meas_Buffer(file_item.param_values_si);
      var param_values_user = cfg.GetUserMeasBuffer(params_si);

      // train date:
      ID_PARAM_NAME param_name = ID_PARAM_NAME.TIME_START;
      var value = param_values_user.Get(param_name, false);
      if (value != null)
      {
        ID_PARAM_UNIT user_unit = cfg.GetUserUnitFromParamName(param_name);
        var param_string_convertion = cfg.GetUserParamValueStringConversion(param_name, user_unit);

        train_date = param_string_convertion.ToString(value);
      }

      // train_time:
      param_name = ID_PARAM_NAME.TIME_ELAPSED;
      value = param_values_user.Get(param_name, false);
      if (value != null)
      {
        ID_PARAM_UNIT user_unit = cfg.GetUserUnitFromParamName(param_name);
        var param_string_convertion = cfg.GetUserParamValueStringConversion(param_name, user_unit);

        train_time = param_string_convertion.ToString(value);
      }

      string name = rem;
      string value_string = train_date + " (" + train_time + ")";

      VMListSimple item = new VMListSimple()
      {
        Id = -1,
        CustomTag = file_item,
        Name = name,
        Value = value_string
      };

      return item;
    }
    #endregion

    async void OnListViewItemClicked(object sender, ItemTappedEventArgs e)
    {
      try
      {
        var listview_selected_item = (e.Item as VMListSimple);
        // Clearing the selection lets the same row be tapped again to reopen its menu.
        ListView.SelectedItem = null;

        //You need some delay to give time to display the listview item highlighting in the list. Otherwise Pop will hide immediately
        await Task.Delay(250);

        var file_item = listview_selected_item.CustomTag as CfgDataMgr.Cfg_History_File_Item;
        string item_name = listview_selected_item.Name + Environment.NewLine + listview_selected_item.Value;
        string item_name_short = listview_selected_item.Value;
        var btns = new List<string> ();
        btns.Add(MsgLocale.frm_history_OnListViewItemClicked_menu_view_training_summary);
        btns.Add(MsgLocale.frm_history_OnListViewItemClicked_menu_delete);
         
        // Sharing is offered only when the ride has at least one FIT file, because only FIT files
        // are uploaded.
        bool there_are_some_fit_files = false;
        foreach (var file_data in file_item.files)
        {
          if (file_data.file_type== RECORDING_FILE_TYPE.FIT)
            there_are_some_fit_files = true;
        }
        if (there_are_some_fit_files)
          btns.Add(MsgLocale.TITLE_SHARING_DATA);

        string menu_return = await UserWindows.ShowMenuAsync(this, item_name, btns);
        if (UserWindows.IsBtnCancel(menu_return))
          return;

        //---- TRAINING SUMMARY
        if (menu_return == MsgLocale.frm_history_OnListViewItemClicked_menu_view_training_summary)
        {
          await m_navigation_page.PushAsync(new frm_training_summary(m_navigation_page, file_item));
        }
        //---- DELETING SUMMARY
        else if (menu_return == MsgLocale.frm_history_OnListViewItemClicked_menu_delete)
        {
          if (UserWindows.IsBtnNo( await UserWindows.ShowQuestion_YesNoAsync(this, string.Format(MsgLocale.popup_message_confirm_delete, item_name_short))))
            return;

          // borramos los archivos que nos hemos registrado:
          IDirectory dir_manager = DependencyService.Get<IDirectory>(DependencyFetchTarget.GlobalInstance);
          // Each file is deleted on its own and errors are swallowed, so one missing or locked
          // file does not stop the rest or keep the ride from leaving the history.
          foreach (var file_data in file_item.files)
          {
            try
            {
              if (dir_manager.FileExists(file_data.file_name))
                dir_manager.FileDelete(file_data.file_name);
            }
            catch (Exception) { }
          }

          // removemos el elemento de la lista, y la guardamos (para que no salga ya en el historial
          ListItems.Remove(listview_selected_item);
          // Saving after the removal keeps the deleted ride from coming back the next time the
          // list is loaded.
          SaveItemList();
        }
        //---- SHARING DATA
        else if (menu_return == MsgLocale.TITLE_SHARING_DATA)
        {
          await ShowMenuWebUpload(file_item);
        }
      }
      catch (Exception ex)
      {
        UserWindows.ShowWarning(this, ex);
      }

    }

    /// <summary>
    /// Lets the rider pick a service, then uploads each FIT file of the ride in the background. The
    /// method returns before the uploads finish.
    /// </summary>
    private async Task ShowMenuWebUpload(Cfg_History_File_Item file_item)
    {
      //- menú de selección de web
      List<VMMenuListSimpleImage> menu_items = new List<VMMenuListSimpleImage>();

      foreach (var item in ListWebUploaders.Instance.GetListWebUploaders())
      {
        VMMenuListSimpleImage vm = new VMMenuListSimpleImage_image_h1xw5_size_notext()
        {
          Name = item.WebNameString,
          ImageFile = item.WebNameImage,
          IsImageVisible = true,
          CustomTag = item
        };
        menu_items.Add(vm);
      }
      
      var menu_return = await UserWindows.ShowMenuAsync(this, MsgLocale.frm_history_ShowMenuWebUpload_menu , menu_items);
      if (UserWindows.IsBtnCancel(menu_return.btn_pressed))
        return;

      var web_action = menu_return.value.CustomTag as IWebUpload;

      //--- SUBIMOS LOS ARCHIVOS
      if (web_action != null)
      {
        foreach (var it in file_item.files)
        {
          if (it.file_type == RECORDING_FILE_TYPE.FIT)
          {
            // Runs off the UI thread and is not awaited, so errors must be caught here and shown
            // through the main thread; otherwise they would be lost.
            Task.Run(async () => { 
              try
              {
                if (!await WebUploadAsync(web_action, it.file_name))
                  return;

                // guardamos el historial, para que no haga falta volverlo a subir
                Device.BeginInvokeOnMainThread(() => {
                  var files_uploaded_to = file_item.files_uploaded_to;
                  // Records each service only once, even when the ride has several FIT files
                  // uploaded to it.
                  if (!files_uploaded_to.Exists(x => x == web_action.WebName))
                  {
                    file_item.files_uploaded_to.Add (web_action.WebName);
                    // Save runs on the main thread; it reads ListItems, which the UI thread
                    // owns.
                    SaveItemList();
                  }
                });
              }
              catch (Exception ex)
              {
                Device.BeginInvokeOnMainThread(() => {
                  UserWindows.ShowWarningAsync(this, ex);
                });
              }
            });
          }  
        }
      }
    }

    /// <summary>
    /// Reads the file, checks that the service is reachable and the login is valid (asking for a
    /// login if needed), then uploads. Every dialog is marshalled to the main thread because this
    /// runs from a background task. Returns true when the file was uploaded.
    /// </summary>
    async Task<bool> WebUploadAsync(IWebUpload web_upload, string file_name)
    {
      MemoryStream ms = null;
      try
      {
        string msg_validating_user = string.Format (MsgLocale.popup_activity_message_validating_user, web_upload.WebNameString);
        string msg_upload_file = string.Format (MsgLocale.frm_history_WebUpload_upload_file, web_upload.WebNameString);

        // lo ponemos con BeginInvokeOnMainThread para que se ejecute en el MainThread
        Device.BeginInvokeOnMainThread(() => { UserWindows.ShowActivityAsync(this, msg_validating_user); });
        
        //--- leemos el archivo
        if (Device.OS == TargetPlatform.iOS)
        {
          // En este caso viene dada una ruta completa, con el path también.
          // Solo podemos subir desde el APP PATH, así que copiamos la ruta completa en el APP PATH
          string only_file_name = Path.GetFileName(file_name);
          string app_path = CGlobal.AppBaseDir();
          // On iOS only the file name is kept and re-rooted under the app base directory, because
          // uploads can only be read from there.
          file_name = Path.Combine(app_path, only_file_name);
        }

        IFileStream file_stream = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
        ms = new MemoryStream();
        file_stream.Initialize(file_name, FileMode.Open, FileAccess.ReadWrite);
        file_stream.Stream.CopyTo(ms);
        byte[] file_bytes = ms.ToArray();
        file_stream.Close();
        // Ownership of the bytes has passed to file_bytes; the memory stream is no longer needed.
        ms = null;

        //---- SEE IF THE USER IS LOGGED IN
        if (! await web_upload.IsWebAvailable())
        {
          // mostramos mensaje luego un delay
          Device.BeginInvokeOnMainThread(() => {
            // we need to do the CloseActivityAsync first.
            UserWindows.CloseActivityAsync (this);
          });

          // Gives the activity popup time to close before the warning opens, so the two popups do
          // not overlap.
          await Task.Delay (millisecondsDelay:1000);

          Device.BeginInvokeOnMainThread(() => {
            UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.error_webserver_not_available, web_upload.WebNameString));
          });
          return false;
        }

        // An invalid login is deauthorized first, so the service will reject stale credentials
        // instead of accepting them silently, and then the login form is shown.
        if (! await web_upload.IsUserLoginValid())
        {
          // - Deauthorize
          await web_upload.Deauthorization(); // para ver porque Wikiloc no da error en caso de usuario no autorizado

          Device.BeginInvokeOnMainThread(() => {
            // we need to do the CloseActivityAsync first.
            UserWindows.CloseActivityAsync (this);
          });

          await Task.Delay(millisecondsDelay:2000);  // we need to wait a moment to show the login form

          if (! await web_upload.CfgUserLogin(m_navigation_page))
          {
            Device.BeginInvokeOnMainThread(() => {
              // we need to do the CloseActivityAsync first.
              UserWindows.CloseActivityAsync (this);
            }); 

            await Task.Delay (millisecondsDelay:1000);

            Device.BeginInvokeOnMainThread(() => {
              UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.error_user_not_logged_in, web_upload.WebNameString));
            });

            return false;
          }

          // After a successful login the activity popup was closed, so it is reopened before the
          // upload message replaces its text.
          Device.BeginInvokeOnMainThread(() => {
            UserWindows.ShowActivityAsync(this, msg_validating_user);
          });
        }

        Device.BeginInvokeOnMainThread(() => {
          UserWindows.ModifyActivityAsync(this, msg_upload_file, true);
        });

        //--- USER ALLOWED
        if (await web_upload.UploadFile(file_name, file_bytes))
        {
          Device.BeginInvokeOnMainThread(() => {
            // we need to do the CloseActivityAsync first.
            UserWindows.CloseActivityAsync (this);
          }); 

          await Task.Delay (millisecondsDelay:1000);

          Device.BeginInvokeOnMainThread(() => {
            var x = string.Format(MsgLocale.frm_history_WebUpload_datafile_uploaded, web_upload.WebNameString);
            UserWindows.ShowInfoAsync(this, x);
          });
          return true;

        }
        else
        {
          Device.BeginInvokeOnMainThread(() => {
            // we need to do the CloseActivityAsync first.
            UserWindows.CloseActivityAsync (this);
          });

          await Task.Delay (millisecondsDelay:1000);

          Device.BeginInvokeOnMainThread(() => {
            UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.frm_history_WebUpload_datafile_not_uploaded, web_upload.WebNameString));
          });
          return false;
        }
      }
      catch (Exception ex)
      {
        Device.BeginInvokeOnMainThread(() => {
          // we need to do the CloseActivityAsync first.
          UserWindows.CloseActivityAsync (this);
        });
        await Task.Delay (millisecondsDelay:1000);

        // Rethrown so the caller shows the error; the activity popup has already been closed
        // above.
        throw ex; // esto debe realizarlo el que lanza esta función.
      }
    }
  }
}
