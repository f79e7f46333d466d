using System;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthCharacteristic_Windows
    {
        /// <summary>
        /// ValueChanged is unhooked only if it was hooked, and then the Windows object is dropped.
        /// A second call finds the object null and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (windows_characteristic != null))
            {
                if (event_valuechanged_set)
                {
                    windows_characteristic.ValueChanged -= OnCharacteristic_ValueChanged;
                    event_valuechanged_set = false;
                }
                windows_characteristic = null;
            }
        }


        /// <summary>
        /// Writes the client characteristic configuration descriptor from both flags, and hooks
        /// ValueChanged on first use. The returned status is not checked.
        /// </summary>
        void SendNotifyIndicate()
        {
            // Starting from None means a flag that is now off gets cleared instead of kept from an
            // earlier write. With both flags off, None is written.
            GattClientCharacteristicConfigurationDescriptorValue value = GattClientCharacteristicConfigurationDescriptorValue.None;
            if (m_notify_enabled)
            {
                value |= GattClientCharacteristicConfigurationDescriptorValue.Notify;
            }
            if (m_indicate_enabled)
            {
                value |= GattClientCharacteristicConfigurationDescriptorValue.Indicate;
            }

            if (!event_valuechanged_set)
            {
                windows_characteristic.ValueChanged += OnCharacteristic_ValueChanged;
                event_valuechanged_set = true;
            }

            var task = windows_characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(value).AsTask();
            // The call blocks until the descriptor write completes.
            task.Wait();
        }
    }
}
