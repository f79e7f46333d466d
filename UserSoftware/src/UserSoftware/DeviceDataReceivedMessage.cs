/*
 * Message payload that names a device by its DEVICE_NAME value and carries nothing else.
 */
namespace UserSoftware
{
    public class DeviceDataReceivedMessage
    {
        public DEVICE_NAME DeviceName { get; set; }
    }
}
