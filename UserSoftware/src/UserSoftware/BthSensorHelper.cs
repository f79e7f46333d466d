/*
 * Reads identifying data from a Bluetooth sensor and finds a configured sensor again in a scan,
 * showing a busy indicator on the calling page during each wait. BluetoothReadIdData connects and
 * fills a new Cfg_Sensors_Item with the device name, address, a sensor type and a serial number.
 * Its finally block disconnects and closes the indicator. BluetoothSearchDevice runs one scan and
 * returns the first device whose name matches the stored item, and whose address matches too when
 * both sides have one. If no device matches, it tells the user and returns null.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
    using System.Collections.Generic;
    using Ixrora.BikePowerMeter_Bth;
    using Ixrora.BikePowerMeter_Interfaces;
    using Ixrora.BthDrv_Interfaces;

    public class BthSensorHelper
    {
        /// <summary>
        /// The item is built step by step, and the type starts as UNKNOWN or HEART_RATE. If the
        /// service lookup fails, the item is returned with only its name, address and that type.
        /// Any exception, including a failed number parse, reaches the caller after the finally
        /// block has cleaned up.
        /// </summary>
        public static async Task<CfgDataMgr.Cfg_Sensors_Item> BluetoothReadIdData(
                        Page current_page,
                        IBthDevice bth_device, 
                        bool sensor_is_heart_rate, 
                        bool sensor_is_power_meter_rotor)
        {
            try
            {
                await UserWindows.ShowActivityAsync(
                    current_page,
                        MsgLocale.frm_sensors_setup_GetIdData_wait_for_id_data);
                await Task.Delay(1000);

                bth_device.Connect();

                // The same timeout value is passed to every service lookup and every data wait
                // below.
                double timeout = 30000;
                CfgDataMgr.Cfg_Sensors_Item new_item;
                new_item = new CfgDataMgr.Cfg_Sensors_Item();
                new_item.bluetooth_name = bth_device.BthDeviceName;

                // A null or empty device address is not copied, so the item keeps the address it
                // was created with.
                if (string.IsNullOrEmpty(bth_device.BthDeviceAddress) == false)
                {
                    new_item.bluetooth_address = bth_device.BthDeviceAddress;
                }

                new_item.sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.UNKNOWN;
                if (sensor_is_heart_rate)
                {
                    new_item.sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.HEART_RATE;
                }

                // A null service means the item is returned at once, without a model-based type or
                // a serial number.
                var bth_service_0x180a = bth_device.GetBthService(new Guid("0000180a-0000-1000-8000-00805f9b34fb"), timeout);

                if (bth_service_0x180a == null)
                {
                    return new_item;
                }

                {
                    byte[] data = null;
                    IBthCharacteristic bth_characteristic;

                    // The model is read only for rotor sensors. Its text is parsed as a decimal
                    // 64-bit integer, so non-numeric text makes Convert.ToInt64 throw. A model
                    // outside the three cases leaves the type unchanged: UNKNOWN, or HEART_RATE if
                    // both flags were set.
                    if (sensor_is_power_meter_rotor == true)
                    {
                        bth_characteristic = bth_service_0x180a.GetBthCharacteristic(new Guid("00002a24-0000-1000-8000-00805f9b34fb"), timeout);
                        if (bth_characteristic != null)
                        {
                            bth_characteristic.ReadBthCharacteristic();
                            data = bth_characteristic.GetLastData(timeout);
                            
                            if (data != null)
                            {
                                var model_name = IxroraBikePowerMeter_BthDev.GetPowerModel(Convert.ToInt64(System.Text.Encoding.UTF8.GetString(data, 0, data.Length)));

                                switch (model_name)
                                {
                                    case POWER_MODEL.INPOWER_2:
                                        new_item.sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER;
                                        break;

                                    case POWER_MODEL.INPOWER_DM:
                                        new_item.sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INPOWERDM;
                                        break;

                                    case POWER_MODEL.INPOWER_SPIDER:
                                        new_item.sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INSPIDER;
                                        break;
                                }
                            }
                        }
                    }


                    // The serial number is read for every sensor, whether or not the model was
                    // read. A missing characteristic, or no data within the timeout, leaves
                    // serial_number unset.
                    bth_characteristic = bth_service_0x180a.GetBthCharacteristic(new Guid("00002a25-0000-1000-8000-00805f9b34fb"), timeout);
                    if (bth_characteristic != null)
                    {
                        bth_characteristic.ReadBthCharacteristic();
                        data = bth_characteristic.GetLastData(timeout);
                        
                        if (data != null)
                        {
                            string serial_number = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                            new_item.serial_number = serial_number;
                        }
                    }
                }
                
                return new_item;
            }
            finally
            {
                // Errors from IsConnected or Disconnect are swallowed. This way the activity
                // window is still closed, and an exception from the try block is not replaced by a
                // cleanup error.
                try
                {
                    if (bth_device.IsConnected() == true)
                    {
                        bth_device.Disconnect();
                    }
                }
                catch
                {
                }

                await UserWindows.CloseActivityAsync(current_page);
            }
        }

        public static async Task<IBthDevice> BluetoothSearchDevice(
                        Page current_page,
                        CfgDataMgr.Cfg_Sensors_Item cfg_sensor_item)
        {
            // This empty list is replaced by the scan result.
            List<IBthDevice> list_bth_devices = new List<IBthDevice>();
                                
            await UserWindows.ShowActivityAsync(
                    current_page,
                    MsgLocale.frm_sensors_setup_btn_add_Clicked_wait_for_searching_sensor);

            // The indicator is closed only after the scan has returned its whole list, and before
            // any matching.
            list_bth_devices = (await BthMgr.Instance.ScanForDeviceInpower(5000));

            await UserWindows.CloseActivityAsync(current_page);

            foreach (IBthDevice scan_device in list_bth_devices)
            {
                if (scan_device.BthDeviceName == cfg_sensor_item.bluetooth_name)
                {
                    bool exist = true;

                    // A device is rejected only when both addresses are known and differ; if
                    // either is empty, a name match is enough. For example, with an empty stored
                    // address and two devices of the same name, the first one in scan order is
                    // returned.
                    if (string.IsNullOrEmpty(cfg_sensor_item.bluetooth_address) == false && string.IsNullOrEmpty(scan_device.BthDeviceAddress) == false && cfg_sensor_item.bluetooth_address != scan_device.BthDeviceAddress)
                    {
                        exist = false;
                    }

                    if (exist)
                    {
                        return scan_device;
                    }
                }
            }

            // This is reached when the scan list is empty or nothing matched, so callers must
            // handle the null result.
            await UserWindows.ShowInfoAsync(current_page, MsgLocale.error_rotor_power_sensor_not_found);
            return null;
        }
    }
}
