/*
 * Describes the requesting device by name, maker and model, and whether it uses secure hardware.
 */
namespace Activation
{
    internal sealed class DeviceDescription
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public bool UsesSecureHardware { get; set; }
    }
}
