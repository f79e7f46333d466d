/*
 * Message payload that names a device by its DEVICE_NAME value and carries nothing else.
 */
namespace UserSoftware
{
    public class DeviceFailedMessage
    {
        public DEVICE_NAME DeviceName { get; set; } 
    }
}
