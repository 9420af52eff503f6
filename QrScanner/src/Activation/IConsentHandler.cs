namespace Activation {
    /// <summary>
    /// Lets the screen be captured (true) or keeps it secure (false).
    /// </summary>
    public interface IConsentHandler
    {
        void AllowScreenCapture(bool allowed);
    }
}
