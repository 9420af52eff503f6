namespace Activation {
    /// <summary>
    /// Takes the user's answer to a consent prompt.
    /// </summary>
    public interface IConsentHandler
    {
        void SetConsent(bool granted);
    }
}
