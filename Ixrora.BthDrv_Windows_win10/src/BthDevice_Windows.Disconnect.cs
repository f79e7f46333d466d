using Ixrora.BthDrv_Interfaces;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthDevice_Windows
    {
        /// <summary>
        /// Windows closes the link once the device and its services are disposed. The status
        /// handler is detached first, so closing is not reported as a lost signal.
        /// </summary>
        void IBthDevice.Disconnect()
        {
            m_is_connected = false;

            lock (device_services)
            {
                foreach (BthService_Windows bth_service in device_services)
                {
                    bth_service.Dispose();
                }
                device_services.Clear();
            }

            if (windows_device != null)
            {
                windows_device.ConnectionStatusChanged -= Windows_device_ConnectionStatusChanged;
                windows_device.Dispose();
                windows_device = null;

                OnBthDeviceDisconnected(false);
            }

            m_bth_drv.OnBthDeviceDisconnected(this);
        }
    }
}
