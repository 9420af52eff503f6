// Stands in for javax.crypto as the "AndroidKeyStore" provider offers it: secret key generation into the key
// store (AES, Hmac<digest>) and MACs, done with .NET crypto.
using System;
using System.Security.Cryptography;
using Android.Security.Keystore;
using Java.Security;
using Java.Security.Spec;

namespace Javax.Crypto
{
    public interface ISecretKey : IKey { }

    public sealed class KeyGenerator : Java.Lang.Object
    {
        private readonly string _algorithm;
        private KeyGenParameterSpec _spec;

        private KeyGenerator(string algorithm) { _algorithm = algorithm; }

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            KeyStore.CheckProvider(provider);
            return new KeyGenerator(algorithm);
        }

        public void Init(IAlgorithmParameterSpec @params) { _spec = (KeyGenParameterSpec)@params; }

        // An HMAC key is as long as its digest's output; an AES key 128 bits, the key store's default.
        public ISecretKey GenerateKey()
        {
            _spec.CheckStrongBox();
            int length = _algorithm == "AES" ? 16 : Mac.Compute(_algorithm, new byte[1], new byte[0]).Length;
            byte[] key = RandomNumberGenerator.GetBytes(length);
            KeyStore.Save(_spec.Alias, _algorithm, key);
            return new StoredKey(_algorithm, key, false);
        }
    }

    public sealed class Mac : Java.Lang.Object
    {
        private readonly string _algorithm;
        private byte[] _key;

        private Mac(string algorithm) { _algorithm = algorithm; }

        public static Mac GetInstance(string algorithm)
        {
            Compute(algorithm, new byte[1], new byte[0]);
            return new Mac(algorithm);
        }

        public void Init(IKey key) { _key = ((StoredKey)key).Bytes; }

        public byte[] DoFinal(byte[] input) => Compute(_algorithm, _key, input);

        // Java names: Hmac<digest>, e.g. HmacSHA256.
        internal static byte[] Compute(string algorithm, byte[] key, byte[] data)
        {
            if (!algorithm.StartsWith("Hmac", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("No MAC " + algorithm);
            return CryptographicOperations.HmacData(new HashAlgorithmName(algorithm.Substring(4).ToUpperInvariant()), key, data);
        }
    }
}
