using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using App.Resources;

namespace Activation
{
	public sealed class EncodedPayload
	{
		private readonly object encoded;
		private readonly bool usesSecureHardware;

		public bool UsesSecureHardware() => usesSecureHardware;

		public EncodedPayload(byte[] rawData, bool usesSecureHardware)
		{
			encoded = Convert.ToBase64String(rawData);
			this.usesSecureHardware = usesSecureHardware;
		}

		public object GetValue() => encoded;
	}

	public abstract class PayloadEncoder : IDisposable
	{
		public string EncodeText(string data)
		{
			byte[] arg = Encoding.UTF8.GetBytes(data);
			byte[] signature = Sign(arg);
			// The output wraps the Base64 of the plain UTF-8 bytes and the Base64 of their
			// signature between three fixed text pieces.
			return StringTable.GetText81() + Convert.ToBase64String(arg) + StringTable.GetText82() + Convert.ToBase64String(signature) + StringTable.GetText83();
		}

		/// <summary>
		/// Lazy: each item is signed only when enumerated, so the encoder must not be disposed
		/// before enumeration ends.
		/// </summary>
		public IEnumerable<byte[]> EncodeAll(IEnumerable<byte[]> digests)
		{
			foreach (byte[] item in digests)
			{
				yield return Sign(item);
			}
		}

		public abstract void Dispose();

		protected abstract byte[] Sign(byte[] encodedData);
	}
}
