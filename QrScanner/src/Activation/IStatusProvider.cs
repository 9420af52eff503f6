namespace Activation {
    /// <summary>
    /// The root check: whether the device is rooted, and the message to show when it is.
    /// </summary>
    public interface IStatusProvider
    {
        bool IsDeviceRooted();
        string GetRootedMessage();
    }
}
