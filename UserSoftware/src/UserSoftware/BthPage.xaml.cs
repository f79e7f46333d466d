/*
 * Gives a page of controls that drives the IBthDrv driver one step at a time: scan for devices
 * with a chosen service GUID, fetch the discovered list, connect, list services and
 * characteristics, then write, read, subscribe and fetch the last received data. Each list box is
 * filled from a driver list in the same order, so a selected index is turned back into an object
 * by position, and the device, service and characteristic lookups build on one another. Device and
 * notification events arrive from driver callbacks. They are queued as text in two locked lists,
 * then moved into editors on the main thread. Every button handler catches its exceptions and
 * shows them as a warning instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixrora.BthDrv_Interfaces;

namespace UserSoftware
{
    public partial class BthPage : ContentPage
    {
        /// <summary>
        /// Service GUIDs offered as scan filters. Their order matches the items of
        /// cb_scanning_devices_uuid, so the combo box's selected index picks the GUID directly.
        /// </summary>
        private List<Guid> m_list_guid_services = new List<Guid>();
        private IBthDrv m_bth_drv;
        /// <summary>
        /// Stays null until the discovered list is first fetched, and is replaced on each fetch.
        /// lb_scanning_devices is filled from it in the same order, which the connect handler
        /// relies on.
        /// </summary>
        private List<IBthDevice> m_list_discovered_devices;
        /// <summary>
        /// Kept index-aligned with lb_connected_devices items. Entries are added together with a
        /// list box item on connect and removed together with one on disconnect;
        /// GetBthDeviceSelected and the disconnect handler index both by the same position.
        /// </summary>
        private List<IBthDevice> m_list_connected_devices = new List<IBthDevice>();

        /// <summary>
        /// Pending event text waiting for the main thread. Each list is locked on itself wherever
        /// it is touched, because callbacks add to it while the refresh drains it.
        /// </summary>
        private List<string> m_list_device_log = new List<string>();
        private List<string> m_list_characteristic_log = new List<string>();

        public BthPage()
        {
            InitializeComponent();
            // One shared driver instance, taken once here and used by every handler on the page.
            m_bth_drv = Program.BthDrv;


            m_list_guid_services.Add(new Guid("0000180d-0000-1000-8000-00805f9b34fb"));
            m_list_guid_services.Add(new Guid("00001818-0000-1000-8000-00805f9b34fb"));

            cb_scanning_devices_uuid.Items.Clear();
            foreach (var guid in m_list_guid_services)
            {
                cb_scanning_devices_uuid.Items.Add(GuiToString(guid));
            }
            // Preselecting the first entry avoids a SelectedIndex of -1. With -1, indexing
            // m_list_guid_services in the start handler would throw, and that throw would only
            // surface as a warning.
            if (cb_scanning_devices_uuid.Items.Count > 0)
            {
                cb_scanning_devices_uuid.SelectedIndex = 0;
            }

            //EVENTS
            btn_scanning_devices_start.Clicked += btn_scanning_devices_start_Click;
            btn_scanning_devices_stop.Clicked += btn_scanning_devices_stop_Click;
            btn_scanning_devices_isscanning.Clicked += btn_scanning_devices_isscanning_Clicked;
            btn_scanning_devices_getlist.Clicked += btn_scanning_devices_getlist_Clicked;
            btn_connected_devices_connect.Clicked += btn_connected_devices_connect_Clicked;
            btn_connected_devices_disconnect.Clicked += btn_connected_devices_disconnect_Clicked;
            btn_connected_devices_isconnected.Clicked += btn_connected_devices_isconnected_Clicked;
            btn_device_services_get.Clicked += btn_device_services_get_Clicked;
            btn_service_characteristics_get.Clicked += btn_service_characteristics_get_Clicked;
            btn_characteristics_operations_write.Clicked += btn_characteristics_operations_write_Clicked;
            btn_characteristics_operations_write_nr.Clicked += btn_characteristics_operations_write_nr_Clicked;
            btn_characteristics_operations_read.Clicked += btn_characteristics_operations_read_Clicked;
            btn_characteristics_operations_notify.Clicked += btn_characteristics_operations_notify_Clicked;
            btn_characteristics_operations_indicate.Clicked += btn_characteristics_operations_indicate_Clicked;
            btn_characteristics_operations_clear_last_data.Clicked += btn_characteristics_operations_clear_last_data_Clicked;
            btn_characteristics_operations_get_last_data.Clicked += btn_characteristics_operations_get_last_data_Clicked;
        }

        /// <summary>
        /// Builds a short label from the GUID's first four bytes followed by the BthHelper text.
        /// For 0000180d-…, ToByteArray stores that first field little-endian as 0D 18 00 00. The
        /// first loop stops at index 1, the first non-zero byte from the top, and the second loop
        /// emits bytes 1 and 0 as "180D", which gives "180D-" plus the helper string.
        /// </summary>
        static private string GuiToString(Guid guid)
        {
            string text = "";
            byte[] arr = guid.ToByteArray();
            int inx;
            // Skips only whole zero bytes from the high end. A byte such as 0x0F is still printed
            // as "0F", so leading zeros inside a byte are kept. If all four bytes are zero, inx
            // ends at -1 and the label is just "-" plus the helper string.
            for (inx=3;inx>=0;inx--)
            {
                if (arr[inx] != 0)
                    break;
            }

            for(;inx>=0;inx--)
            {
                text += arr[inx].ToString("X2");
            }
            text += "-" + BthHelper.BthGuidToString(guid);

            return text;
        }

        private void btn_scanning_devices_start_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws if nothing is selected, because index -1 is out of range; the catch below
                // reports it.
                var guid = m_list_guid_services[cb_scanning_devices_uuid.SelectedIndex];
                m_bth_drv.StartScanningForDevices(guid);
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_scanning_devices_stop_Click(object sender, EventArgs e)
        {
            try
            {
                m_bth_drv.StopScanningForDevices();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        /// <summary>
        /// async void, so an exception raised after the await does not reach the caller. The
        /// try/catch inside is what reports it. The message reads like "res= True".
        /// </summary>
        private async void btn_scanning_devices_isscanning_Clicked(object sender, EventArgs e)
        {
            try
            {
                var res = m_bth_drv.IsScanning();
                await UserWindows.ShowInfoAsync(this, "res= " + res.ToString());
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }

        }

        private void btn_scanning_devices_getlist_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Replaces the cached list so the indexes of the list box rebuilt below refer to
                // this snapshot.
                m_list_discovered_devices = m_bth_drv.GetDiscoveredBthDevices();

                lb_scanning_devices.Items.Clear();
                foreach (var device in m_list_discovered_devices)
                {
                    string desc = device.BthDeviceName;
                    // RSSI and address are appended only when present. A device with RSSI -60 and
                    // no address shows as its name plus " rssi=-60".
                    if (device.BthDeviceRssi_dbm != null)
                    {
                        desc += " rssi=" + device.BthDeviceRssi_dbm.Value;
                    }
                    if(!string.IsNullOrEmpty(device.BthDeviceAddress))
                    {
                        desc += " addr=" + device.BthDeviceAddress;
                    }
                    lb_scanning_devices.Items.Add(desc);
                }
                if (lb_scanning_devices.Items.Count > 0)
                {
                    lb_scanning_devices.SelectedIndex = 0;
                }
                lbl_scanning_devices_count.Text = lb_scanning_devices.Items.Count.ToString();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_connected_devices_connect_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The index is valid for m_list_discovered_devices only because
                // lb_scanning_devices was built from that same list in the same order.
                int inx = lb_scanning_devices.SelectedIndex;
                if (inx >= 0)
                {
                    var bth_device = m_list_discovered_devices[inx];
                    // A device that already reports itself connected is neither subscribed again
                    // nor reconnected, so repeated clicks do not attach the handlers a second time
                    // once the connection is up.
                    if (!bth_device.IsConnected())
                    {
                        bth_device.BthCharacteristicNotified += Bth_device_BthCharacteristicNotified;
                        bth_device.BthDeviceConnected += Bth_device_BthDeviceConnected;
                        bth_device.BthDeviceDisconnected += Bth_device_BthDeviceDisconnected;

                        bth_device.Connect();
                    }

                    // IsEqual decides duplicates, so connecting the same device twice leaves one
                    // entry in both the list and the list box. The new item is selected so the
                    // following service queries target it.
                    if (m_list_connected_devices.Find(x => x.IsEqual(bth_device)) == null)
                    {
                        m_list_connected_devices.Add(bth_device);
                        lb_connected_devices.Items.Add(bth_device.BthDeviceName);
                        lb_connected_devices.SelectedIndex = lb_connected_devices.Items.Count - 1;
                    }

                    lb_connected_devices_count.Text = m_list_connected_devices.Count.ToString();
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_connected_devices_disconnect_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Uses the connected list box index, which matches m_list_connected_devices by
                // position.
                int inx = lb_connected_devices.SelectedIndex;
                if (inx >= 0)
                {
                    var bth_device = m_list_connected_devices[inx];
                    DisconnectDevice(bth_device);
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private async void btn_connected_devices_isconnected_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Returns null when no connected device is selected, and in that case no message
                // is shown.
                var device = GetBthDeviceSelected();
                if (device != null)
                {
                    var res = device.IsConnected();
                    await UserWindows.ShowInfoAsync(this, "res= " + res.ToString());
                }
            }
            catch  (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }

        }

        private void btn_device_services_get_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cleared before the lookup so that, with no device selected, the list shows empty
                // and the count shows 0.
                lb_device_services.Items.Clear();

                var device = GetBthDeviceSelected();
                if (device != null)
                {
                    // Items are added in the order GetAllBthServices returns.
                    // GetBthServiceSelected later calls it again and indexes the result by list
                    // position.
                    var services = device.GetAllBthServices();
                    foreach (var service in services)
                    {
                        lb_device_services.Items.Add(GuiToString(service.UuidBthService));
                    }
                }

                if (lb_device_services.Items.Count > 0)
                {
                    lb_device_services.SelectedIndex = 0;
                }
                lb_device_services_count.Text = lb_device_services.Items.Count.ToString();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_service_characteristics_get_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the service list: clear, fill in driver order, select the first
                // item, show the count.
                lb_service_characteristics.Items.Clear();

                var service = GetBthServiceSelected();
                if (service != null)
                {
                    foreach (var bth_characteristic in service.GetAllBthCharacteristics())
                    {
                        lb_service_characteristics.Items.Add(GuiToString(bth_characteristic.UuidBthCharacteristic));
                    }
                }

                if (lb_service_characteristics.Items.Count > 0)
                {
                    lb_service_characteristics.SelectedIndex = 0;
                }
                lb_service_characteristics_count.Text = lb_service_characteristics.Items.Count.ToString();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_characteristics_operations_write_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    // Parses space-separated hex bytes, so "0A FF 1" becomes 0x0A, 0xFF, 0x01.
                    // Convert.ToByte with base 16 throws on text that is not hex or is above FF.
                    // Because the write happens only after the loop, a bad token means nothing is
                    // written.
                    List<byte> lb = new List<byte>();
                    string[] arr_str_data = txt_characteristics_operations_write_data.Text.Split(' ');
                    foreach (var str in arr_str_data)
                    {
                        var x = Convert.ToByte(str, 16);
                        lb.Add(x);
                    }

                    bth_charcteristic.WriteBthCharacteristic(lb.ToArray());
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }

        }

        private void btn_characteristics_operations_write_nr_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    List<byte> lb = new List<byte>();
                    // Same hex parsing as the write handler; only the driver call differs.
                    string[] arr_str_data = txt_characteristics_operations_write_data.Text.Split(' ');
                    foreach (var str in arr_str_data)
                    {
                        var x = Convert.ToByte(str, 16);
                        lb.Add(x);
                    }

                    bth_charcteristic.WriteWithoutReponseBthCharacteristic(lb.ToArray());
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_characteristics_operations_read_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    // The value read is not shown here; data is fetched separately through the get
                    // last data button.
                    bth_charcteristic.ReadBthCharacteristic();
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_characteristics_operations_notify_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    // The toggle state is passed as-is, so the same button both enables and
                    // disables notifications. The indicate handler works the same way with its own
                    // toggle.
                    bool enable_notify = chk_characteristics_operations_notify_enable_notify.IsToggled;
                    bth_charcteristic.NotifyBthCharacteristic(enable_notify);
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_characteristics_operations_indicate_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    bool enable_indicate = chk_characteristics_operations_indicate_enable_indicate.IsToggled;
                    bth_charcteristic.IndicateBthCharacteristic(enable_indicate);
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }

        }

        private void btn_characteristics_operations_clear_last_data_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    bth_charcteristic.ClearLastData();
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        private void btn_characteristics_operations_get_last_data_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both boxes are cleared first, so they stay empty when nothing is selected or
                // when GetLastData returns null.
                txt_characteristics_operations_read_data.Text = "";
                txt_characteristics_operations_read_num_data.Text = "";

                var bth_charcteristic = GetBthCharacteristicSelected();
                if (bth_charcteristic != null)
                {
                    // 500 is passed straight to the driver; the page only checks the result for
                    // null.
                    var arr = bth_charcteristic.GetLastData(500);
                    if (arr != null)
                    {
                        string str = "";
                        // Each byte becomes two hex digits plus a space. {0x06, 0x48} shows as "06
                        // 48 " with a count of 2.
                        foreach (var x in arr)
                        {
                            str += x.ToString("X2") + " ";
                        }
                        txt_characteristics_operations_read_num_data.Text = arr.Length.ToString();
                        txt_characteristics_operations_read_data.Text = str;
                    }
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(this, ex, false);
            }
        }

        /// <summary>
        /// Handlers are removed before Disconnect is called, so this page stops receiving that
        /// device's events before the disconnect starts. It is called from the disconnect button
        /// with a device taken from m_list_connected_devices.
        /// </summary>
        void DisconnectDevice(IBthDevice bth_device)
        {
            bth_device.BthCharacteristicNotified -= Bth_device_BthCharacteristicNotified;
            bth_device.BthDeviceConnected -= Bth_device_BthDeviceConnected;
            bth_device.BthDeviceDisconnected -= Bth_device_BthDeviceDisconnected;

            bth_device.Disconnect();

            // Finds the entry by IsEqual rather than by reference. The list entry is removed at
            // once, while the matching list box item is removed on the main thread.
            for (int inx = 0; inx < m_list_connected_devices.Count; inx++)
            {
                if (m_list_connected_devices[inx].IsEqual(bth_device))
                {
                    m_list_connected_devices.RemoveAt(inx);
                    // The lambda reads inx later. This works because the break right after it
                    // leaves inx at the matched index. The count shown is read when the lambda
                    // runs, after RemoveAt has already taken effect.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lb_connected_devices.Items.RemoveAt(inx);
                        lb_connected_devices_count.Text = m_list_connected_devices.Count.ToString();
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Runs from a driver callback. It only formats a timestamped line and queues it under the
        /// lock, leaving all control updates to the main-thread flush.
        /// </summary>
        private void Bth_device_BthDeviceConnected(object sender, BthDeviceConnectEventArgs e)
        {
            string str = DateTime.Now.ToString("HH:mm:ss.fff") + " Con:" + e.BthDevice.BthDeviceName + " ";
            str += Environment.NewLine;
            lock (m_list_device_log)
            {
                m_list_device_log.Add(str);
            }
            // Called directly, not by a timer, with null arguments that the method does not use.
            // It posts the queue flush to the main thread.
            refresh_timer_Tick(null, null);
        }

        private void Bth_device_BthDeviceDisconnected(object sender, BthDeviceDisconnectEventArgs e)
        {
            string date = DateTime.Now.ToString("HH:mm:ss.fff");

            string str = date + " Dis:" + e.BthDevice.BthDeviceName + " signal_lost=" + e.SignalLost;
            str += Environment.NewLine;
            lock (m_list_device_log)
            {
                m_list_device_log.Add(str);
            }
            refresh_timer_Tick(null, null);
        }

        /// <summary>
        /// Builds a two-line entry: "time device/service/characteristic", then the payload as hex
        /// bytes, for example "06 48 ". The timestamp is the one carried in the event, not the time
        /// this handler runs.
        /// </summary>
        private void Bth_device_BthCharacteristicNotified(object sender, BthCharacteristicNotifyEventArgs e)
        {
            string date = e.TimeReceived.ToString("HH:mm:ss.fff");
            string name = e.BthCharacteristic.BthService.BthDevice.BthDeviceName;
            string service_uuid = GuiToString(e.BthCharacteristic.BthService.UuidBthService);
            string characteristic_uuid = GuiToString(e.BthCharacteristic.UuidBthCharacteristic);

            string str = date + " " + name + "/" + service_uuid + "/" + characteristic_uuid;
            str += Environment.NewLine;
            foreach (var x in e.Data)
            {
                str += x.ToString("X2") + " ";
            }
            str += Environment.NewLine;
            lock (m_list_characteristic_log)
            {
                m_list_characteristic_log.Add(str);
            }
            refresh_timer_Tick(null, null);
        }

        /// <summary>
        /// Moves all queued text into the two editors. Device events go to txt_device_events and
        /// notifications to txt_notifications. Because the work is posted with
        /// BeginInvokeOnMainThread, it can safely be called from any thread. Exceptions from
        /// posting the work are caught and ignored here.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The queue is drained from the front so entries appear in the order the
                    // events arrived. The handlers add entries from driver callbacks while this
                    // loop runs on the main thread, so each list is locked while it is used.
                    lock (m_list_device_log)
                    {
                        while (m_list_device_log.Count > 0)
                        {
                            var x = m_list_device_log[0];
                            AddLineToTextBox(x, txt_device_events, 1000);
                            m_list_device_log.RemoveAt(0);
                        }
                    }
                    lock (m_list_characteristic_log)
                    {
                        while (m_list_characteristic_log.Count > 0)
                        {
                            var x = m_list_characteristic_log[0];
                            AddLineToTextBox(x, txt_notifications, 1000);
                            m_list_characteristic_log.RemoveAt(0);
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when no connected device is selected. Otherwise it returns the entry at the
        /// same position as the list box selection.
        /// </summary>
        IBthDevice GetBthDeviceSelected()
        {
            IBthDevice device = null;

            int inx = lb_connected_devices.SelectedIndex;
            if (inx >= 0)
            {
                device = m_list_connected_devices[inx];
            }

            return device;
        }

        /// <summary>
        /// Resolves the service through the selected device. Both a selected device and a selected
        /// service row are needed, or it returns null.
        /// </summary>
        IBthService GetBthServiceSelected()
        {
            IBthService ret = null;

            var device = GetBthDeviceSelected();
            if (device != null)
            {
                var inx = lb_device_services.SelectedIndex;
                if (inx >= 0)
                {
                    var desc1 = lb_device_services.Items[inx];
                    // Fetches the service list again and indexes it by row. This gives the right
                    // service only while the driver returns services in the same order as when the
                    // list box was filled.
                    ret = device.GetAllBthServices()[inx];
                }
            }

            return ret;
        }

        /// <summary>
        /// Chains through GetBthServiceSelected, then indexes a fresh GetAllBthCharacteristics
        /// result by the selected row. Device, service and characteristic must all be selected, or
        /// it returns null.
        /// </summary>
        IBthCharacteristic GetBthCharacteristicSelected()
        {
            IBthCharacteristic ret = null;

            var service = GetBthServiceSelected();
            if (service != null)
            {
                var inx = lb_service_characteristics.SelectedIndex;
                if (inx >= 0)
                {
                    var desc2 = lb_service_characteristics.Items[inx];
                    ret = service.GetAllBthCharacteristics()[inx];
                }
            }

            return ret;
        }

        /// <summary>
        /// Appends the text as-is; callers already end every entry with Environment.NewLine.
        /// </summary>
        static void AddLineToTextBox(string stringToPrint, Editor boxToPrintTo, int max_lines = -1)
        {
            boxToPrintTo.Text += stringToPrint;
        }

    }
}
