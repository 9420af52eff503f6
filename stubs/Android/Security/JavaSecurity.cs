// Stands in for java.security / javax.crypto as the "AndroidKeyStore" provider offers them: key generation,
// the key store, signatures and MACs, done with .NET crypto. Keys are kept as files in the app's data folder
// (StandIn.Phone.DataFolder/keystore), so they outlive the app's process as on a phone.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.Security.Keystore;
using Java.Security.Spec;

namespace Java.Security
{
    public interface IKey : IDisposable
    {
        string Algorithm { get; }
        byte[] GetEncoded();
    }

    public interface IPrivateKey : IKey { }

    public interface IPublicKey : IKey { }

    /// <summary>A key of the key store: a secret key's bytes, a private key as PKCS#8, a public key as X.509.</summary>
    internal sealed class StoredKey : Java.Lang.Object, IPrivateKey, IPublicKey, Javax.Crypto.ISecretKey
    {
        internal readonly byte[] Bytes;
        private readonly bool _exportable;

        internal StoredKey(string algorithm, byte[] bytes, bool exportable)
        {
            Algorithm = algorithm;
            Bytes = bytes;
            _exportable = exportable;
        }

        public string Algorithm { get; }

        // Only public keys leave the key store; private and secret keys give no encoding.
        public byte[] GetEncoded() => _exportable ? (byte[])Bytes.Clone() : null;

        internal AsymmetricAlgorithm OpenPrivate()
        {
            AsymmetricAlgorithm key = Algorithm == "RSA" ? RSA.Create() : ECDsa.Create();
            key.ImportPkcs8PrivateKey(Bytes, out _);
            return key;
        }
    }

    public sealed class KeyPair : Java.Lang.Object
    {
        internal KeyPair(IPublicKey publicKey, IPrivateKey privateKey)
        {
            Public = publicKey;
            Private = privateKey;
        }

        public IPublicKey Public { get; }
        public IPrivateKey Private { get; }
    }

    public sealed class KeyStore : Java.Lang.Object
    {
        public interface IEntry { }
        public interface ILoadStoreParameter { }
        public interface IProtectionParameter { }

        /// <summary>
        /// Carries only the private key in this stub; Java's KeyStore.PrivateKeyEntry also holds
        /// the certificate and certificate chain, so here the public key cannot be read back from
        /// an entry.
        /// </summary>
        public sealed class PrivateKeyEntry : Java.Lang.Object, IEntry
        {
            internal PrivateKeyEntry(IPrivateKey privateKey) { PrivateKey = privateKey; }
            public IPrivateKey PrivateKey { get; }
        }

        public sealed class SecretKeyEntry : Java.Lang.Object, IEntry
        {
            internal SecretKeyEntry(Javax.Crypto.ISecretKey secretKey) { SecretKey = secretKey; }
            public Javax.Crypto.ISecretKey SecretKey { get; }
        }

        private KeyStore() { }

        /// <summary>
        /// An unknown type throws NotSupportedException here, where Java's KeyStore.getInstance
        /// throws KeyStoreException.
        /// </summary>
        public static KeyStore GetInstance(string type)
        {
            CheckProvider(type);
            return new KeyStore();
        }

        /// <summary>
        /// Does nothing in this stub, so the store works without it; Java's KeyStore throws
        /// KeyStoreException from its entry methods until load has been called.
        /// </summary>
        public void Load(ILoadStoreParameter param) { }

        // Deleting an alias that holds nothing is not an error.
        public void DeleteEntry(string alias)
        {
            if (File.Exists(PathOf(alias)))
                File.Delete(PathOf(alias));
        }

        public IEntry GetEntry(string alias, IProtectionParameter protParam)
        {
            IKey key = GetKey(alias, null);
            if (key == null)
                return null;
            return key.Algorithm.StartsWith("Hmac", StringComparison.Ordinal) || key.Algorithm == "AES"
                ? new SecretKeyEntry((Javax.Crypto.ISecretKey)key)
                : new PrivateKeyEntry((IPrivateKey)key);
        }

        public IKey GetKey(string alias, char[] password)
        {
            string path = PathOf(alias);
            if (!File.Exists(path))
                return null;
            string[] lines = File.ReadAllLines(path);
            return new StoredKey(lines[0], Convert.FromBase64String(lines[1]), false);
        }

        // File of one alias: line 1 the algorithm, line 2 the secret or PKCS#8 private key, line 3 the public key.
        internal static void Save(string alias, string algorithm, byte[] key, byte[] publicKey = null)
        {
            string path = PathOf(alias);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, algorithm + "\n" + Convert.ToBase64String(key) + "\n"
                + (publicKey == null ? "" : Convert.ToBase64String(publicKey)) + "\n");
        }

        private static string PathOf(string alias) => Path.Combine(StandIn.Phone.DataFolder, "keystore", alias);

        internal static void CheckProvider(string provider)
        {
            if (provider != "AndroidKeyStore")
                throw new NotSupportedException("Provider not found: " + provider);
        }
    }

    public sealed class KeyPairGenerator : Java.Lang.Object
    {
        private readonly string _algorithm;
        private KeyGenParameterSpec _spec;

        private KeyPairGenerator(string algorithm) { _algorithm = algorithm; }

        public static KeyPairGenerator GetInstance(string algorithm, string provider)
        {
            KeyStore.CheckProvider(provider);
            if (algorithm != "EC" && algorithm != "RSA")
                throw new NotSupportedException("No key pair generator for " + algorithm);
            return new KeyPairGenerator(algorithm);
        }

        public void Initialize(IAlgorithmParameterSpec @params) { _spec = (KeyGenParameterSpec)@params; }

        public KeyPair GenerateKeyPair()
        {
            _spec.CheckStrongBox();
            using (AsymmetricAlgorithm key = _algorithm == "RSA"
                ? RSA.Create(2048)
                : ECDsa.Create(CurveOf(((ECGenParameterSpec)_spec.AlgorithmSpec)?.Name ?? "secp256r1")))
            {
                byte[] privateKey = key.ExportPkcs8PrivateKey();
                byte[] publicKey = key.ExportSubjectPublicKeyInfo();
                KeyStore.Save(_spec.Alias, _algorithm, privateKey, publicKey);
                return new KeyPair(new StoredKey(_algorithm, publicKey, true), new StoredKey(_algorithm, privateKey, false));
            }
        }

        private static ECCurve CurveOf(string name)
        {
            switch (name)
            {
                case "secp256r1": case "prime256v1": case "P-256": return ECCurve.NamedCurves.nistP256;
                case "secp384r1": case "P-384": return ECCurve.NamedCurves.nistP384;
                case "secp521r1": case "P-521": return ECCurve.NamedCurves.nistP521;
                default: return ECCurve.CreateFromFriendlyName(name);
            }
        }
    }

    public sealed class KeyFactory : Java.Lang.Object
    {
        private KeyFactory() { }

        public static KeyFactory GetInstance(string algorithm, string provider)
        {
            KeyStore.CheckProvider(provider);
            return new KeyFactory();
        }

        public IKeySpec GetKeySpec(IKey key, Java.Lang.Class keySpec)
        {
            if (!(key is StoredKey) || keySpec.Type != typeof(KeyInfo))
                throw new InvalidKeySpecException("Unsupported key spec");
            return new KeyInfo();
        }
    }

    public sealed class Signature : Java.Lang.Object
    {
        private readonly HashAlgorithmName _digest;
        private readonly string _algorithm;
        private AsymmetricAlgorithm _key;
        private readonly MemoryStream _data = new MemoryStream();

        // Java names: <digest>with<algorithm>, e.g. SHA256withECDSA, SHA512withRSA.
        private Signature(string name)
        {
            int with = name.IndexOf("with", StringComparison.OrdinalIgnoreCase);
            if (with < 0)
                throw new NotSupportedException("No signature " + name);
            _digest = new HashAlgorithmName(name.Substring(0, with).Replace("-", "").ToUpperInvariant());
            _algorithm = name.Substring(with + 4).ToUpperInvariant();
        }

        /// <summary>
        /// Accepts any name containing "with" and fails only at Sign for an unknown algorithm,
        /// where Java's Signature.getInstance throws NoSuchAlgorithmException at once.
        /// </summary>
        public static Signature GetInstance(string algorithm) => new Signature(algorithm);

        public void InitSign(IPrivateKey privateKey)
        {
            _key = ((StoredKey)privateKey).OpenPrivate();
            _data.SetLength(0);
        }

        /// <summary>
        /// Buffers data even before InitSign in this stub; Java's Signature.update throws
        /// SignatureException while the object is not initialized.
        /// </summary>
        public void Update(byte[] data) => _data.Write(data, 0, data.Length);

        // ECDSA signatures come DER-encoded, as Java gives them.
        public byte[] Sign()
        {
            byte[] data = _data.ToArray();
            _data.SetLength(0);
            if (_algorithm == "ECDSA")
                return ((ECDsa)_key).SignData(data, _digest, DSASignatureFormat.Rfc3279DerSequence);
            if (_algorithm == "RSA")
                return ((RSA)_key).SignData(data, _digest, RSASignaturePadding.Pkcs1);
            throw new NotSupportedException("No signature algorithm " + _algorithm);
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec { }

    public interface IKeySpec { }

    public sealed class ECGenParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        public ECGenParameterSpec(string stdName) { Name = stdName; }
        public string Name { get; }
    }

    public class InvalidKeySpecException : Java.Lang.Exception
    {
        public InvalidKeySpecException(string message) : base(message) { }
    }
}
