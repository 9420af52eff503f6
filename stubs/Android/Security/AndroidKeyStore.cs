// Stands in for Android's key store API (Android.Security.Keystore): the key generation spec, KeyInfo and the
// StrongBox failure. This device has no StrongBox, so a StrongBox-backed key fails at generation as on such a phone.
using Java.Security.Spec;

namespace Android.Security.Keystore
{
    [System.Flags]
    public enum KeyStorePurpose { Encrypt = 1, Decrypt = 2, Sign = 4, Verify = 8 }

    public sealed class KeyGenParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        internal string Alias;
        internal KeyStorePurpose Purposes;
        internal IAlgorithmParameterSpec AlgorithmSpec;
        internal string[] Digests;
        internal bool StrongBox;

        public sealed class Builder : Java.Lang.Object
        {
            private readonly KeyGenParameterSpec _spec = new KeyGenParameterSpec();

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                _spec.Alias = keystoreAlias;
                _spec.Purposes = purposes;
            }

            public Builder SetIsStrongBoxBacked(bool isStrongBoxBacked) { _spec.StrongBox = isStrongBoxBacked; return this; }
            public Builder SetAlgorithmParameterSpec(IAlgorithmParameterSpec spec) { _spec.AlgorithmSpec = spec; return this; }
            public Builder SetDigests(params string[] digests) { _spec.Digests = digests; return this; }
            public KeyGenParameterSpec Build() => _spec;
        }

        internal void CheckStrongBox()
        {
            if (StrongBox)
                throw new StrongBoxUnavailableException("No StrongBox on this device");
        }
    }

    /// <summary>What the key store tells about one of its keys; this device keeps keys in software.</summary>
    public sealed class KeyInfo : Java.Lang.Object, IKeySpec
    {
        public int SecurityLevel => 0; // KeyProperties.SecurityLevelSoftware
        public bool IsInsideSecureHardware => false;
    }

    public class StrongBoxUnavailableException : Java.Lang.RuntimeException
    {
        public StrongBoxUnavailableException(string message) : base(message) { }
    }
}
