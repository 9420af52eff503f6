/*
 * Holds one read-only flag, fixed at construction, telling whether the device is activated.
 */
namespace QrScanner.Views
{
    public sealed class MenuOptions
    {
        private readonly bool _isDeviceActivated;

        public MenuOptions(bool isDeviceActivated)
        {
            _isDeviceActivated = isDeviceActivated;
        }

        public bool IsDeviceActivated => _isDeviceActivated;
    }
}
