/*
 * Creates, uses and deletes two keys stored under fixed aliases in the platform key store: a
 * secret key that ComputeMac uses and an EC key pair used for signing. CreateKeyMaterial generates
 * both keys and returns the encoded public key with a flag saying whether the private key is
 * hardware-backed. ComputeMac and the signer from CreateSignerAsync later load these keys back by
 * alias, so they expect CreateKeyMaterial to have run. DeleteKeys removes both entries.
 */
namespace DeviceSecurity {
    using Activation;
    using Android.Security.Keystore;
    using Java.Security;
    using Java.Security.Spec;
    using Javax.Crypto;
    using Strings;
    using System.Threading.Tasks;
    
    
    internal sealed class KeyStoreManager: ISigningClient {
        
        /// <summary>
        /// The provider name and both aliases come from StringTable. The aliases link keys across
        /// calls, so changing an alias leaves these methods unable to find keys already created
        /// under the old one.
        /// </summary>
        private static readonly string _provider = StringTable.GetString14();
        
        private static readonly string _encryptionKeyAlias = StringTable.GetString15();
        
        private static readonly string _signatureKeyAlias = StringTable.GetString16();
        
        private static string Provider {
            get {
                return KeyStoreManager._provider;
            }
        }
        
        private static string EncryptionKeyAlias {
            get {
                return KeyStoreManager._encryptionKeyAlias;
            }
        }
        
        private static string SignatureKeyAlias {
            get {
                return KeyStoreManager._signatureKeyAlias;
            }
        }
        
        public EncodedPayload CreateKeyMaterial() {
            KeyPair keyPair;
            try {
                // StrongBox is tried first. If the device reports it unavailable, both keys are
                // generated again with StrongBox off, which also switches the signature key to the
                // other curve name chosen in GenerateKeyPair.
                keyPair = KeyStoreManager.GenerateKeyPair(true);
            }
            catch (StrongBoxUnavailableException ) {
                keyPair = KeyStoreManager.GenerateKeyPair(false);
            }
            // Only the public half is encoded. The private key stays in the key store, and the
            // flag records where it lives.
            return new EncodedPayload(keyPair.Public.GetEncoded(), KeyStoreManager.IsHardware(keyPair.Private));
        }
        
        /// <summary>
        /// Generates the MAC key first and then the signature pair. A StrongBoxUnavailableException
        /// from either generator propagates to CreateKeyMaterial, which reruns both steps with
        /// StrongBox off.
        /// </summary>
        private static KeyPair GenerateKeyPair(bool enableStrongBox) {
            KeyGenParameterSpec.Builder encryptionKeyParameterSpec = new KeyGenParameterSpec.Builder(KeyStoreManager.EncryptionKeyAlias, KeyStorePurpose.Sign).SetIsStrongBoxBacked(enableStrongBox);
            KeyGenerator encryptionKeyGenerator = KeyGenerator.GetInstance(StringTable.GetString9(), KeyStoreManager.Provider);
            encryptionKeyGenerator.Init(encryptionKeyParameterSpec.Build());
            encryptionKeyGenerator.GenerateKey();
            // The curve name depends on enableStrongBox, and exactly one digest is allowed.
            KeyGenParameterSpec.Builder signatureKeyParameterSpec = new KeyGenParameterSpec.Builder(KeyStoreManager.SignatureKeyAlias, KeyStorePurpose.Sign).SetAlgorithmParameterSpec(new ECGenParameterSpec(enableStrongBox ? StringTable.GetString11() : StringTable.GetString10())).SetDigests(new string[] {
                        StringTable.GetString12()}).SetIsStrongBoxBacked(enableStrongBox);
            KeyPairGenerator signatureKeyGenerator = KeyPairGenerator.GetInstance(StringTable.GetString13(), KeyStoreManager.Provider);
            signatureKeyGenerator.Initialize(signatureKeyParameterSpec.Build());
            return signatureKeyGenerator.GenerateKeyPair();
        }
        
        /// <summary>
        /// A key whose KeyInfo spec cannot be obtained counts as not hardware-backed.
        /// </summary>
        private static bool IsHardware(IPrivateKey key) {
            KeyFactory keyFactory = KeyFactory.GetInstance(key.Algorithm, KeyStoreManager.Provider);
            KeyInfo keyInfo;
            try {
                keyInfo = ((KeyInfo)(keyFactory.GetKeySpec(key, Java.Lang.Class.FromType(typeof(KeyInfo)))));
            }
            catch (InvalidKeySpecException ) {
                return false;
            }
            // From API 31 (S), SecurityLevel 1 or 2 counts as hardware; these values are
            // KeyProperties' trusted-environment and StrongBox levels. Any other value counts as
            // not hardware. Older releases use IsInsideSecureHardware instead.
            if ((Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S)) {
                int securityLevel = keyInfo.SecurityLevel;
                return ((securityLevel == 1) 
                            || (securityLevel == 2));
            }
            return keyInfo.IsInsideSecureHardware;
        }
        
        public void DeleteKeys() {
            // Load(null) must run before any entry can be read or deleted.
            using (KeyStore keyStore = KeyStore.GetInstance(KeyStoreManager.Provider)) {
                keyStore.Load(null);
                keyStore.DeleteEntry(KeyStoreManager.EncryptionKeyAlias);
                keyStore.DeleteEntry(KeyStoreManager.SignatureKeyAlias);
            }
        }
        
        /// <summary>
        /// The input is encoded as UTF-8, so every character, not only ASCII, counts in the MAC.
        /// </summary>
        public byte[] ComputeMac(string data) {
            using (KeyStore keyStore = KeyStore.GetInstance(KeyStoreManager.Provider)) {
                keyStore.Load(null);
                keyStore.GetEntry(KeyStoreManager.EncryptionKeyAlias, null);
                using (Java.Security.IKey key = keyStore.GetKey(KeyStoreManager.EncryptionKeyAlias, null)) {
                    // No provider is passed here, unlike the other lookups. The algorithm name is
                    // the same one GetString9 gave the key generator, so the key matches the MAC.
                    using (Mac mac = Mac.GetInstance(StringTable.GetString9())) {
                        mac.Init(key);
                        return mac.DoFinal(System.Text.Encoding.UTF8.GetBytes(data));
                    }
                }
            }
        }
        
        /// <summary>
        /// Completes synchronously. The signer loads the private key in its constructor, so a
        /// missing signature entry throws from this call directly instead of faulting the returned
        /// task.
        /// </summary>
        public Task<PayloadEncoder> CreateSignerAsync() {
            return Task.FromResult<PayloadEncoder>(new KeyStoreSigner());
        }
        
        /// <summary>
        /// Keeps the stored private key handle for its whole lifetime. Dispose releases that
        /// handle, so Sign must not be called after Dispose.
        /// </summary>
        private sealed class KeyStoreSigner: PayloadEncoder {
            
            private readonly IPrivateKey _privateKey;
            
            public KeyStoreSigner() {
                using (KeyStore keyStore = KeyStore.GetInstance(KeyStoreManager.Provider)) {
                    keyStore.Load(null);
                    KeyStore.PrivateKeyEntry keyEntry = ((KeyStore.PrivateKeyEntry)(keyStore.GetEntry(KeyStoreManager.SignatureKeyAlias, null)));
                    this._privateKey = keyEntry.PrivateKey;
                }
            }
            
            protected override byte[] Sign(byte[] data) {
                // Each call creates a fresh Signature object, so calls share no state apart from
                // the key.
                using (Java.Security.Signature signature = Java.Security.Signature.GetInstance(StringTable.GetString45())) {
                    signature.InitSign(this._privateKey);
                    signature.Update(data);
                    return signature.Sign();
                }
            }
            
            public override void Dispose() {
                this._privateKey.Dispose();
            }
        }
    }
}
