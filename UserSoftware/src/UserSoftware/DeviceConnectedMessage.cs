/*
 * Message payload with a DEVICE_NAME, a connection flag and a name string that defaults to empty.
 */
namespace UserSoftware
{
    public class DeviceConnectedMessage
    {
        public DEVICE_NAME DeviceName { get; set; }
        public bool IsConnected { get; set; } = false;       
        public string UserDeviceName { get; set; } = "";     

    }
}
