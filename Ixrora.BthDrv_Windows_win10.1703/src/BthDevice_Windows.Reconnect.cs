using System;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthDevice_Windows
    {
        /// <summary>
        /// Reports the lost link, then asks for the services uncached, which makes Windows
        /// reconnect once the device is back, and reports the connection so that the users enable
        /// their notifications again. A Disconnect meanwhile ends it.
        /// </summary>
        private async Task ReconnectAsync()
        {
            OnBthDeviceDisconnected(true);

            BluetoothLEDevice w_device = windows_device;
            while (m_is_connected && (w_device != null))
            {
                GattDeviceServicesResult gattResult = await w_device.GetGattServicesAsync(BluetoothCacheMode.Uncached).AsTask();
                if ((gattResult.Status == GattCommunicationStatus.Success) && m_is_connected)
                {
                    OnBthDeviceConnected();
                    return;
                }
                await Task.Delay(1000);
            }
        }
    }
}
