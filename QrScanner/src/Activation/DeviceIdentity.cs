/*
 * Wraps a single device identifier string in its own type.
 */
namespace Activation
{
    internal sealed class DeviceIdentity
    {
        public string DeviceId { get; set; }
    }
}
