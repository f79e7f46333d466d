/*
 * Shows the sensors stored in CfgDataMgr.Instance.CfgSensors in two groups, power sensors and
 * heart-rate sensors, and lets the user add, rename, delete, query or calibrate them. Each list
 * item keeps its Cfg_Sensors_Item in CustomTag, so that object is shared between the view and the
 * configuration. Every change is made to the groups first, and then SaveItemList rebuilds the
 * configured list from both groups. Adding a sensor scans Bluetooth, drops devices that are
 * already configured, lets the user pick one from a pushed page, and reads its identification
 * before it joins a group. Reading ID data and calibration both connect an
 * IxroraBikePowerMeter_BthDev, poll with retries and timeouts, and disconnect in a finally block.
 */
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BthDrv_Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Binds the two sensor groups to the inherited grouped ListView and handles taps on the
    /// toolbar Add button and on list items.
    /// </summary>
    public class frm_sensors_setup : frm_generic_list_grouped_image_left
    {

        /// <summary>
        /// Group ids are stored in each item's Id by CreateItemList, and GetSensorGroup maps them
        /// back to the group collections; 0 selects the power group and 1 the heart-rate group.
        /// </summary>
        private const int ID_GROUP_SENSOR_POWER = 0;
        private const int ID_GROUP_SENSOR_HEART_RATE = 1;

        /// <summary>
        /// Root of the grouped list given to ListItems; its groups are added in the order power,
        /// then heart rate.
        /// </summary>
        private VMListGroupedSimpleImage Sensors { get; set; }
        private VMListGroupedSimpleImage GroupSensorsPower { get; set; }
        private VMListGroupedSimpleImage GroupSensorsHearRate { get; set; }
        /// <summary>
        /// Used to push the device-selection and ID-data pages and to pop the selection page once a
        /// device is chosen.
        /// </summary>
        private NavigationPage m_navigation_page;

        /// <summary>
        /// Both group properties must be created before PopulateList runs, because GetSensorGroup
        /// returns them directly and CreateItemList routes every configured sensor into one of
        /// them.
        /// </summary>
        public frm_sensors_setup(NavigationPage navigation_page) : base(MsgLocale.TITLE_SENSORS_SETUP)
        {
            m_navigation_page = navigation_page;

            ListView.ItemTapped += OnListViewItemClicked;

            CreateButtonAdd();

            Sensors = new VMListGroupedSimpleImage();
            GroupSensorsPower = new VMListGroupedSimpleImage { GroupName = MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor };
            GroupSensorsHearRate = new VMListGroupedSimpleImage { GroupName = MsgLocale.frm_sensors_setup_FieldGroup_heart_rate };
            Sensors.Groups.Add(GroupSensorsPower);
            Sensors.Groups.Add(GroupSensorsHearRate);
            // The groups are assigned before they are filled, so items added later by PopulateList
            // or by the add flow land in collections the view already holds.
            ListItems = Sensors;
            PopulateList();
            if (GroupSensorsPower.Count == 0 && GroupSensorsHearRate.Count == 0)
            {
                // The warning is started but not awaited, so the constructor finishes while it is
                // shown.
                UserWindows.ShowWarningAsync(this, MsgLocale.frm_sensors_setup_waning_no_sensors, false);
            }
        }

        private void CreateButtonAdd()
        {
            string icon_file_name = "btn_add.png";
            ToolbarItem item = new ToolbarItem(MsgLocale.btn_Add, icon_file_name, btn_add_Clicked, ToolbarItemOrder.Primary);
            this.ToolbarItems.Add(item);
        }

        /// <summary>
        /// Clears the configured sensor list and refills it from the groups, power sensors first
        /// and then heart-rate sensors, so the stored order follows group order rather than the
        /// order in which sensors were added. Entries with sensor_type NONE are skipped by
        /// PopulateList and never reach a group, so the next save drops them from the
        /// configuration.
        /// </summary>
        private void SaveItemList()
        {
            CfgDataMgr.Cfg_Sensors cfg_sensors = CfgDataMgr.Instance.CfgSensors;
            cfg_sensors.Sensors.Clear();
            foreach (VMListSimpleImage rpm_item in GetSensorGroup(ID_GROUP_SENSOR_POWER))
            {
                // CustomTag always holds a Cfg_Sensors_Item here, because CreateItemList is the
                // only place the items of these groups are built.
                CfgDataMgr.Cfg_Sensors_Item item = rpm_item.CustomTag as CfgDataMgr.Cfg_Sensors_Item;
                cfg_sensors.Sensors.Add(item);
            }
            foreach (VMListSimpleImage rpm_item in GetSensorGroup(ID_GROUP_SENSOR_HEART_RATE))
            {
                CfgDataMgr.Cfg_Sensors_Item item = rpm_item.CustomTag as CfgDataMgr.Cfg_Sensors_Item;
                cfg_sensors.Sensors.Add(item);
            }

            // Writes the rebuilt list back through the CfgSensors property.
            CfgDataMgr.Instance.CfgSensors = cfg_sensors;
        }

        /// <summary>
        /// Flow: choose a sensor kind, scan, filter out already-configured devices, then push a
        /// selection page whose tap handler reads ID data, adds the sensor and saves. The method is
        /// async void, so every failure has to be caught below and shown as a warning.
        /// </summary>
        private async void btn_add_Clicked()
        {
            try
            {
                List<string> option_list = new List<string>();
                option_list.Add(MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor);
                option_list.Add(MsgLocale.frm_sensors_setup_FieldGroup_heart_rate);
                string menu_title = MsgLocale.frm_sensors_setup_btn_add_Clicked_menu_title;
                string sensor_group_selection = await UserWindows.ShowMenuAsync(this, menu_title, option_list);
                // Cancelling the menu returns before any activity popup is shown, so there is
                // nothing to close.
                if (UserWindows.IsBtnCancel(sensor_group_selection)) { return; }

                // Starts empty, so a menu result that matches neither option skips both scans and
                // falls through to the generic sensor-not-found message.
                List<IBthDevice> list_bth_devices = new List<IBthDevice>();
                string error_msg = MsgLocale.error_sensor_not_found;
                await UserWindows.ShowActivityAsync(this, MsgLocale.frm_sensors_setup_btn_add_Clicked_wait_for_searching_sensor);
                if (sensor_group_selection == MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor)
                {
                    // Uses the same value, 5000, that the heart-rate scan passes as its timeout.
                    list_bth_devices = await BthMgr.Instance.ScanForDeviceInpower(5000);
                    error_msg = MsgLocale.error_rotor_power_sensor_not_found;
                }
                else if (sensor_group_selection == MsgLocale.frm_sensors_setup_FieldGroup_heart_rate)
                {
                    // 0x180D is the standard Bluetooth GATT Heart Rate service, written as a full
                    // UUID on the Bluetooth base UUID.
                    list_bth_devices = await BthMgr.Instance.ScanForDevice(new Guid("0000180d-0000-1000-8000-00805f9b34fb"), 5000);
                    error_msg = MsgLocale.error_heart_rate_sensor_not_found;
                }
                // Closes the activity popup before results are checked. If a scan throws, the
                // outer catch closes it instead.
                await UserWindows.CloseActivityAsync(this);

                if (list_bth_devices.Count == 0)
                {
                    await UserWindows.ShowInfoAsync(this, error_msg);
                    return;
                }

                //--- Filtrar duplicados (sensores ya configurados)
                CfgDataMgr.Cfg_Sensors cfg_sensors = CfgDataMgr.Instance.CfgSensors;
                // A found device is skipped when a configured item has the same name and the
                // addresses do not contradict each other. The addresses count as contradicting
                // only when both are non-empty and differ. Example: configured "X" at address A
                // and found "X" at address B stays in the list, but found "X" with an empty
                // address is dropped. Here add_sensor being true means the device is already
                // configured.
                List<IBthDevice> filtered_bth_device_list = new List<IBthDevice>();
                foreach (IBthDevice bth_device in list_bth_devices)
                {
                    bool add_sensor = false;
                    foreach (CfgDataMgr.Cfg_Sensors_Item cfg_sensors_item in cfg_sensors.Sensors)
                    {
                        if (bth_device.BthDeviceName == cfg_sensors_item.bluetooth_name)
                        {
                            add_sensor = true;
                            if (!string.IsNullOrEmpty(cfg_sensors_item.bluetooth_address) && !string.IsNullOrEmpty(bth_device.BthDeviceAddress))
                            {
                                if (cfg_sensors_item.bluetooth_address != bth_device.BthDeviceAddress)
                                {
                                    add_sensor = false;
                                }
                            }
                            if (add_sensor)
                            {
                                // Stops at the first configured item that confirms the match. A
                                // name match with a different address keeps checking the remaining
                                // items.
                                break;
                            }
                        }
                    }
                    if (!add_sensor)
                    {
                        filtered_bth_device_list.Add(bth_device);
                    }
                }
                // Devices were found, but every one of them is already configured.
                if (filtered_bth_device_list.Count == 0)
                {
                    await UserWindows.ShowInfoAsync(this, MsgLocale.frm_sensors_setup_btn_add_Clicked_error_not_new_sensor);
                    return;
                }
                //---

                frm_generic_list_simple frm = new frm_generic_list_simple(MsgLocale.TITLE_SENSORS_SELECTION);
                // Only the Bluetooth name is displayed; the IBthDevice rides in CustomTag for the
                // tap handler.
                foreach (IBthDevice bth_device in filtered_bth_device_list)
                {
                    VMListSimple sensor_to_add = new VMListSimple();
                    sensor_to_add.Name = bth_device.BthDeviceName;
                    sensor_to_add.CustomTag = bth_device;
                    frm.ListItems.Add(sensor_to_add);
                }

                // Runs when the user picks a device. It captures sensor_group_selection from the
                // menu above, and its finally block pops the selection page whether the sensor was
                // added, rejected or failed.
                frm.ListView.ItemTapped += async (sender, e) =>
                {
                    try
                    {
                        VMListSimple searched_sensor_selected = e.Item as VMListSimple;
                        ListView.SelectedItem = null;
                        Task.Delay(1000).Wait();
                        var bth_device = (IBthDevice)searched_sensor_selected.CustomTag;
                        // These flags tell BluetoothReadIdData which kind of sensor the user asked
                        // for.
                        bool is_heart_rate = (sensor_group_selection == MsgLocale.frm_sensors_setup_FieldGroup_heart_rate);
                        bool is_power_meter = (sensor_group_selection == MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor);
                        CfgDataMgr.Cfg_Sensors_Item sensor_item = await BthSensorHelper.BluetoothReadIdData(this, bth_device, is_heart_rate, is_power_meter);
                        // A null result or type NONE means no usable identification was read. The
                        // return still runs the finally, which pops the page.
                        if (sensor_item == null || sensor_item.sensor_type == CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.NONE)
                        {
                            UserWindows.ShowWarningAsync(this, string.Format(MsgLocale.error_unable_get_id_data, bth_device.BthDeviceName), false);
                            return;
                        }
                        // Gives the new sensor a default display name built from its Bluetooth
                        // name; the rename menu option can change it later.
                        sensor_item.user_device_name = string.Format(MsgLocale.frm_sensors_setup_btn_add_Clicked_default_sensor_name, bth_device.BthDeviceName);
                        // The group is chosen from the sensor_type that was read, not from the
                        // menu choice. A type CreateItemList does not handle throws and is
                        // reported by the catch below.
                        VMListSimpleImage added_sensor = CreateItemList(sensor_item);
                        GetSensorGroup(added_sensor.Id).Add(added_sensor);
                        SaveItemList();
                    }
                    catch (Exception ex)
                    {
                        UserWindows.ShowWarningAsync(this, ex, false);
                    }
                    finally
                    {
                        // Not awaited; it returns to this page after every tap, successful or not.
                        m_navigation_page.PopAsync();
                    }
                };
                // The tap handler is attached before the page is shown, so the first tap is
                // already handled.
                await m_navigation_page.PushAsync(frm);

            }
            catch (Exception ex)
            {
                // Closes the activity popup in case the exception came while a scan was still
                // showing it.
                await UserWindows.CloseActivityAsync(this);
                UserWindows.ShowWarning(this, ex, false);
                return;
            }
        }

        /// <summary>
        /// Clears the selection, waits 250 ms, and then offers a menu of actions for the tapped
        /// sensor. Rename and delete change the groups and save; the ID-data and calibration
        /// actions talk to the device.
        /// </summary>
        private async void OnListViewItemClicked(object sender, ItemTappedEventArgs e)
        {
            try
            {
                VMListSimpleImage listview_selected_item = e.Item as VMListSimpleImage;
                ListView.SelectedItem = null;
                await Task.Delay(250);
                int group_id = listview_selected_item.Id;
                CfgDataMgr.Cfg_Sensors_Item sensor_item = listview_selected_item.CustomTag as CfgDataMgr.Cfg_Sensors_Item;
                string item_name = listview_selected_item.Name;

                List<string> option_list = new List<string>();
                // Heart-rate sensors get only rename and delete; every other sensor type also gets
                // get-ID-data and calibrate.
                if (sensor_item.sensor_type != CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.HEART_RATE)
                {
                    option_list.Add(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_get_id_data);
                    option_list.Add(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_calibrate);
                }
                option_list.Add(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_rename);
                option_list.Add(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_delete);
                string menu_title = item_name;
                string option_selected = await UserWindows.ShowMenuAsync(this, menu_title, option_list);
                if (UserWindows.IsBtnCancel(option_selected))
                {
                    return;
                }

                if (option_selected == MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_rename)
                {
                    string message = string.Format(MsgLocale.popup_message_input_value, MsgLocale.frm_sensors_setup_Field_Name);
                    string old_rotor_power_sensor_name = listview_selected_item.Name;
                    UserWindows.RET_INPUT result = await UserWindows.ShowInputAsync(this, message, old_rotor_power_sensor_name);
                    if (UserWindows.IsBtnCancel(result.btn_pressed))
                    {
                        return;
                    }
                    // The view item and its config item are both updated before saving.
                    // sensor_item is the same object held in CustomTag, so SaveItemList writes the
                    // new name.
                    listview_selected_item.Name = result.value;
                    sensor_item.user_device_name = result.value;
                    SaveItemList();
                    return;
                }
                else if (option_selected == MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_delete)
                {
                    string message = string.Format(MsgLocale.popup_message_confirm_delete, item_name);
                    if (UserWindows.IsBtnNo(await UserWindows.ShowQuestion_YesNoAsync(this, message)))
                    {
                        return;
                    }
                    // Removes the item from the group its Id points to. The save then rebuilds the
                    // configuration without it.
                    GetSensorGroup(group_id).Remove(listview_selected_item);
                    SaveItemList();
                    return;
                }
                else if (option_selected == MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_get_id_data)
                {
                    // The returned task is not awaited, so this handler returns while the device
                    // operation continues. The same applies to the calibrate branch below.
                    RotorPowerSensor_GetIdData(sensor_item);
                    return;
                }
                else if (option_selected == MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_calibrate)
                {
                    RotorPowerSensor_Calibrate(sensor_item);
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
                return;
            }
        }

        /// <summary>
        /// Rebuilds the view from the configuration at construction. Each non-NONE entry goes to
        /// the group CreateItemList assigns. An unhandled type throws out of the constructor.
        /// </summary>
        private void PopulateList()
        {
            CfgDataMgr.Cfg_Sensors cfg_sensors = CfgDataMgr.Instance.CfgSensors;
            for (int i = 0; i < cfg_sensors.Sensors.Count; i++)
            {
                CfgDataMgr.Cfg_Sensors_Item power_meter_item = cfg_sensors.Sensors[i];
                if (power_meter_item.sensor_type == CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.NONE)
                {
                    continue;
                }
                VMListSimpleImage sensor_item = CreateItemList(power_meter_item);
                GetSensorGroup(sensor_item.Id).Add(sensor_item);
            }
        }

        /// <summary>
        /// Builds the display item for a sensor. Name is the user name and Value is the Bluetooth
        /// name, plus a second line when a serial exists. Example: serial "123" gives Value =
        /// bluetooth_name + newline + "S/N: 123". Id carries the group id used by GetSensorGroup.
        /// </summary>
        private VMListSimpleImage CreateItemList(CfgDataMgr.Cfg_Sensors_Item sensor_item)
        {
            VMListSimpleImage item = new VMListSimpleImage_image_def_size();
            item.Name = sensor_item.user_device_name;
            item.Value = sensor_item.bluetooth_name;
            if (!string.IsNullOrEmpty(sensor_item.serial_number)) { item.Value += Environment.NewLine + "S/N: " + sensor_item.serial_number; }
            item.CustomTag = sensor_item;
            switch (sensor_item.sensor_type)
            {
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.HEART_RATE:
                    item.ImageFile = "ic_heartrate";
                    item.Id = ID_GROUP_SENSOR_HEART_RATE;
                    break;
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER:
                    item.ImageFile = "ic_2inpower";
                    item.Id = ID_GROUP_SENSOR_POWER;
                    break;
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INPOWERDM:
                    item.ImageFile = "ic_inpower";
                    item.Id = ID_GROUP_SENSOR_POWER;
                    break;
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INSPIDER:
                    item.ImageFile = "ic_inspider";
                    item.Id = ID_GROUP_SENSOR_POWER;
                    break;
                default:
                    // Also reached for NONE, which is why PopulateList filters it out first and
                    // the add flow rejects it.
                    throw new Exception("unexpected type");
            }

            return item;
        }

        /// <summary>
        /// Maps a group id stored in an item back to its collection; any other id throws.
        /// </summary>
        private VMListGroupedSimpleImage GetSensorGroup(int group_id)
        {
            if (group_id == ID_GROUP_SENSOR_POWER)
            {
                return GroupSensorsPower;
            }
            else if (group_id == ID_GROUP_SENSOR_HEART_RATE)
            {
                return GroupSensorsHearRate;
            }
            throw new Exception("unknown group_id");
        }

        /// <summary>
        /// Finds the device, connects, waits up to 10 s for Bluetooth services, and then asks for
        /// ID data until all three reply messages are present. It shows them grouped as
        /// manufacturer, product and battery on a pushed read-only page. The finally block
        /// disconnects after that page has been pushed, or after any early return or error.
        /// </summary>
        private async Task RotorPowerSensor_GetIdData(CfgDataMgr.Cfg_Sensors_Item sensor_item)
        {
            IBthDevice bth_device = await (BthSensorHelper.BluetoothSearchDevice(this, sensor_item));
            if (bth_device == null)
            {
                return;
            }

            IxroraBikePowerMeter_BthDev power_meter_bth = null;
            try
            {
                power_meter_bth = new IxroraBikePowerMeter_BthDev();
                power_meter_bth.Connect(bth_device);

                await UserWindows.ShowActivityAsync(this, MsgLocale.frm_sensors_setup_GetIdData_wait_for_id_data);
                DateTime time_start_search = DateTime.Now;
                // Polls every 500 ms until at least one service appears or 10 s pass. An exception
                // skips the delay, so a failing call is retried at once. On timeout the code goes
                // on to the ID requests without reporting anything.
                while ((DateTime.Now - time_start_search).TotalSeconds < 10)
                {
                    try
                    {
                        //--- GET BLUETOOTH SERVICES
                        List<IBthService> b = bth_device.GetAllBthServices();
                        if (b.Count > 0)
                        {
                            break;
                        }
                        await Task.Delay(500);
                    }
                    catch (Exception)
                    {
                        //--- Continue until timeout
                    }
                }

                //--- GET POWER METER ID
                bool id_received = false;
                int loop_count = 0;
                // Up to 10 requests, each followed by a 2 s wait, so about 20 s at most. A throw
                // waits 1 s instead. Success needs LastMsg50, LastMsg51 and LastMsg52 all set.
                while (loop_count < 10 && !id_received)
                {
                    try
                    {
                        power_meter_bth.CmdGetId(null);
                        await Task.Delay(2000);
                        if (power_meter_bth.LastMsg50 != null && power_meter_bth.LastMsg51 != null && power_meter_bth.LastMsg52 != null)
                        {
                            id_received = true;
                        }
                    }
                    catch (Exception)
                    {
                        await Task.Delay(1000);
                    }
                    loop_count++;
                }
                await UserWindows.CloseActivityAsync(this);
                if (!id_received)
                {
                    await UserWindows.ShowInfoAsync(this, MsgLocale.frm_sensors_setup_GetIdData_err_not_id_data_received);
                    return;
                }

                VMListGroupedSimple list_info = new VMListGroupedSimple();
                VMListGroupedSimple listgroup_manid;
                ANT_MSG_50 msg50 = power_meter_bth.LastMsg50;
                listgroup_manid = new VMListGroupedSimple { GroupName = MsgLocale.frm_sensors_setup_GetIdData_FieldGroup_manid };
                // A recognised manufacturer is shown by a fixed name; otherwise the numeric
                // manufacturer id from message 50 is shown.
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_manufacturer, Value = string.Format("{0}", (power_meter_bth.IsValidManufacturer()) ? "VELOCORE" : msg50.msg50_manufacturer_id.ToString()) });
                POWER_MODEL power_meter_model = power_meter_bth.GetPowerModel();
                string power_meter_model_str;
                // Uses the model name from CGlobal when the model is recognised; otherwise it
                // shows the raw model number.
                if (power_meter_model != POWER_MODEL.POWER_MODEL_UNDEFINED)
                {
                    power_meter_model_str = CGlobal.GetPwr_ModelName_ToString(power_meter_model);
                }
                else
                {
                    power_meter_model_str = string.Format("{0}", msg50.msg50_model_number.ToString());
                }
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_model_number, Value = power_meter_model_str });
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_hw_revision, Value = string.Format("{0}", msg50.msg50_hw_revision) });
                list_info.Groups.Add(listgroup_manid);

                ANT_MSG_51 msg51 = power_meter_bth.LastMsg51;
                listgroup_manid = new VMListGroupedSimple { GroupName = MsgLocale.frm_sensors_setup_GetIdData_FieldGroup_productid };
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_serial_number, Value = msg51.msg51_serial_number.ToString() });
                // The software revision is stored in thousandths. Example: 1234 becomes 1.234 and
                // is shown as "1.234". 950 becomes 0.95; because it is below 1.0 it is shown as
                // "LOADER (.950)", since the ".000" format prints no leading digit.
                double fw_revision = (msg51.msg51_sw_revision / 1000.0);
                string fw_revision_str;
                if (fw_revision < 1.0)
                {
                    fw_revision_str = "LOADER (" + String.Format("{0:.000}", fw_revision) + ")";
                }
                else
                {
                    fw_revision_str = String.Format("{0:.000}", fw_revision);
                }
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_firmware_revision, Value = fw_revision_str });
                list_info.Groups.Add(listgroup_manid);

                ANT_MSG_52 msg52 = power_meter_bth.LastMsg52;
                listgroup_manid = new VMListGroupedSimple { GroupName = MsgLocale.frm_sensors_setup_GetIdData_FieldGroup_batteryid };
                string battery_status_str = "";
                string estimated_battery_life = "";
                // Each battery status maps to a label and an estimated range of hours. A status
                // not listed leaves both strings empty.
                switch (msg52.msg52_battery_status)
                {
                    case ANT_MSG_52.BATTERY_STATUS.BATTERY_STATUS_NEW:
                        battery_status_str = MsgLocale.battery_status_New;
                        estimated_battery_life = "240 .. 300 " + MsgLocale.unit_time_hours;
                        break;
                    case ANT_MSG_52.BATTERY_STATUS.BATTERY_STATUS_GOOD:
                        battery_status_str = MsgLocale.battery_status_Good;
                        estimated_battery_life = "180 .. 240 " + MsgLocale.unit_time_hours;
                        break;
                    case ANT_MSG_52.BATTERY_STATUS.BATTERY_STATUS_OK:
                        battery_status_str = MsgLocale.battery_status_Ok;
                        estimated_battery_life = "120 .. 180 " + MsgLocale.unit_time_hours;
                        break;
                    case ANT_MSG_52.BATTERY_STATUS.BATTERY_STATUS_LOW:
                        battery_status_str = MsgLocale.battery_status_Low;
                        estimated_battery_life = "60 .. 120 " + MsgLocale.unit_time_hours;
                        break;
                    case ANT_MSG_52.BATTERY_STATUS.BATTERY_STATUS_CRITICAL:
                        battery_status_str = MsgLocale.battery_status_Critical;
                        estimated_battery_life = "0 .. 60 " + MsgLocale.unit_time_hours;
                        break;
                }
                // Example: a good battery at 2.95 V shows the localized status label followed by "
                // (2.95 V)".
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_battery_status, Value = battery_status_str + " (" + msg52.msg52_battery_voltage_volt.ToString("0.00") + " V)" });
                listgroup_manid.Add(new VMListSimple { Name = MsgLocale.frm_sensors_setup_GetIdData_Field_estimated_battery, Value = estimated_battery_life });
                list_info.Groups.Add(listgroup_manid);

                frm_generic_list_grouped frm = new frm_generic_list_grouped(sensor_item.user_device_name);
                frm.ListItems = list_info;
                // The info page is read-only; a tap only clears the selection.
                frm.ListView.ItemTapped += (sender, args) =>
                {
                    ListView.SelectedItem = null;
                    Task.Delay(250).Wait();
                    return;
                };
                // When the push completes, the finally block disconnects the device while the info
                // page stays on screen.
                await m_navigation_page.PushAsync(frm);

            }
            catch (Exception ex)
            {
                await UserWindows.CloseActivityAsync(this);
                UserWindows.ShowWarning(this, ex, false);
                return;
            }
            finally
            {
                //--- Sensor power disconnection to allow cycle-power process
                if (power_meter_bth != null)
                {
                    try
                    {
                        power_meter_bth.Disconnect();
                    }
                    catch (Exception)
                    {
                        //--- On other makers' devices an exception is always received
                    }
                    power_meter_bth = null;
                }
            }
        }

        /// <summary>
        /// Four steps: read the current GaugeOffset value, send manual calibration until the device
        /// answers 1000, ask the user to confirm with OK, then send manual calibration again and
        /// take whatever value comes back. The values before and after are shown together. Every
        /// exit, including Cancel, disconnects in the finally block.
        /// </summary>
        private async Task RotorPowerSensor_Calibrate(CfgDataMgr.Cfg_Sensors_Item sensor_item)
        {
            IBthDevice bth_device = await (BthSensorHelper.BluetoothSearchDevice(this, sensor_item));
            if (bth_device == null)
            {
                return;
            }
            IxroraBikePowerMeter_BthDev power_meter_bth = null;
            int calibration_data = 0;
            int prev_calibration_data = 0;
            int post_calibration_data = 0;
            bool calib_value_retrieved = false;

            try
            {
                power_meter_bth = new IxroraBikePowerMeter_BthDev();
                power_meter_bth.Connect(bth_device);

                //--- Wait until power meter connected and communications stabilized
                await UserWindows.ShowActivityAsync(this, MsgLocale.frm_sensors_setup_Calibrate_wait_for_calibration_value);
                DateTime time_start_search = DateTime.Now;
                // Same service wait as in the ID-data path: poll every 500 ms for up to 10 s, then
                // continue even if no service appeared.
                while ((DateTime.Now - time_start_search).TotalSeconds < 10)
                {
                    try
                    {
                        //--- GET BLUETOOTH SERVICES
                        List<IBthService> b = bth_device.GetAllBthServices();
                        if (b.Count > 0) { break; }
                        await Task.Delay(500);
                    }
                    catch (Exception)
                    {
                        //--- Continue until timeout
                    }
                }

                calib_value_retrieved = false;
                int retry = 0;
                while (retry < 50 && !calib_value_retrieved) // 5 sec approx
                {
                    try
                    {
                        // ReadCalibration throws when the request fails, so the catch counts the
                        // attempt and waits before the next one.
                        ReadCalibration(power_meter_bth, out calibration_data);
                        calib_value_retrieved = true;
                    }
                    catch
                    {
                        await Task.Delay(100);
                    }
                    retry++;
                }
                await UserWindows.CloseActivityAsync(this);
                if (!calib_value_retrieved)
                {
                    await UserWindows.ShowWarningAsync(this, MsgLocale.frm_sensors_setup_Calibrate_error_reading_current_calibration, false);
                    return;
                }
                // Kept so it can be shown beside the new value at the end.
                prev_calibration_data = calibration_data;

                await UserWindows.ShowActivityAsync(this, MsgLocale.frm_sensors_setup_Calibrate_wait_for_calibration_command);
                await Task.Delay(1000);
                calib_value_retrieved = false;
                retry = 0;
                while (retry < 50 && !calib_value_retrieved)
                {
                    try
                    {
                        // This step succeeds only when the decoded value is exactly 1000. A
                        // response with any other value counts as a retry but skips the 100 ms
                        // wait.
                        SendManualCalibration(power_meter_bth, out calibration_data);
                        if(calibration_data == 1000)
                        {
                            calib_value_retrieved = true;
                        }
                    }
                    catch
                    {
                        await Task.Delay(100);
                    }
                    retry++;
                }
                await UserWindows.CloseActivityAsync(this);
                if (!calib_value_retrieved)
                {
                    await UserWindows.ShowWarningAsync(this, MsgLocale.frm_sensors_setup_Calibrate_error_first_calibration_step, false);
                    return;
                }
                string message = string.Format(MsgLocale.frm_sensors_setup_Calibrate_calibration_question_msg, Environment.NewLine);
                string caption = MsgLocale.frm_sensors_setup_Calibrate_calibration_question_caption;
                // Cancel leaves the device after the first calibration step and returns; the
                // finally block still disconnects.
                if (UserWindows.IsBtnCancel(await UserWindows.ShowQuestion_OkCancelAsync(this, message)))
                {
                    return;
                }
                await UserWindows.ShowActivityAsync(this, MsgLocale.frm_sensors_setup_Calibrate_wait_for_calibration_command);
                await Task.Delay(1000);
                calib_value_retrieved = false;
                retry = 0;
                while (retry < 50 && !calib_value_retrieved)
                {
                    try
                    {
                        // Unlike the first step, any successful response ends the loop, and its
                        // value becomes the post-calibration result.
                        SendManualCalibration(power_meter_bth, out calibration_data);
                        calib_value_retrieved = true;
                    }
                    catch
                    {
                        await Task.Delay(100);
                    }
                    retry++;
                }
                await UserWindows.CloseActivityAsync(this);
                if (!calib_value_retrieved)
                {
                    await UserWindows.ShowWarningAsync(this, MsgLocale.frm_sensors_setup_Calibrate_error_second_calibration_step, false);
                    return;
                }
                post_calibration_data = calibration_data;

                // The format takes a newline, the value before and the value after as its three
                // arguments.
                message = string.Format(MsgLocale.frm_sensors_setup_Calibrate_final_result, Environment.NewLine, prev_calibration_data, post_calibration_data);
                // Not awaited, so the finally block disconnects while the result is still on
                // screen.
                UserWindows.ShowInfoAsync(this, message);
            }
            catch (Exception ex)
            {
                await UserWindows.CloseActivityAsync(this);
                UserWindows.ShowWarning(this, ex, false);
                return;
            }
            finally
            {
                //--- Sensor power disconnection to allow cycle-power process
                if (power_meter_bth != null)
                {
                    try
                    {
                        power_meter_bth.Disconnect();
                    }
                    catch (Exception)
                    {
                        //--- On other makers' devices an exception is always received
                    }
                    power_meter_bth = null;
                }
            }
        }

        /// <summary>
        /// Sends a manual calibration and decodes the returned data as a signed 16-bit value.
        /// Example: 0xFFF6 (65526) has bit 15 set; ~65526 + 1 is -65526, masking with 0xFFFF gives
        /// 10, and the result is -10. Values without bit 15, such as 1000, pass through unchanged.
        /// Throws when the command fails, so the callers' retry loops can catch it.
        /// </summary>
        private void SendManualCalibration(IIxroraBikePowerMeter pwr, out int calibration_data)
        {
            calibration_data = 0;
            ANT_MSG_01_AC_AF msg_post_calibration;
            if (pwr.SendManualCalibration(out msg_post_calibration))
            {
                calibration_data = (int)msg_post_calibration.msg01_ac_af_cal_data;
                if ((calibration_data & 0x8000) != 0)
                {
                    calibration_data = ~(calibration_data) + 1;
                    calibration_data = calibration_data & 0xFFFF;
                    calibration_data = -1 * calibration_data;
                }
            }
            else
            {
                throw new Exception(MsgLocale.error_sendig_command);
            }
        }
        /// <summary>
        /// Looks up the calibration id for the name "GaugeOffset" through CCalibrationMgr, requests
        /// that value from the device and narrows it from long to int. Throws when the request
        /// fails, which the caller's retry loop relies on.
        /// </summary>
        private void ReadCalibration(IIxroraBikePowerMeter pwr, out int calibration_data)
        {
            calibration_data = 0;
            string cal_name = "GaugeOffset";
            int cal_number = Support.CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
            long calib_value;
            if (pwr.SendCalibrationRequest(cal_number, out calib_value))
            {
                calibration_data = (int)calib_value;
                return;
            }
            throw new Exception(MsgLocale.error_sendig_command);
        }
    }

    /// <summary>
    /// Declares no members.
    /// </summary>
    class frm_rotor_power_setup
    {

    }
}
