/*
 * Two flags that report whether the device is known and whether it should update.
 */
namespace Activation
{
    internal sealed class DeviceStatus
    {
        public bool DeviceKnown { get; set; }
        public bool ShouldUpdate { get; set; }
    }
}
