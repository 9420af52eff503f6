/*
 * Holds fifty strings as one byte array, which the static constructor transforms once and which is
 * decoded to text on first request. Each GetStringN passes a fixed slot, offset and length to
 * Decode. Decode reads that byte range as UTF-8 and stores the text in DecodedCache, so later
 * calls return the cached string. The ranges run back to back: each offset equals the previous
 * offset plus its length, ending at 713 plus 34, which is 747, the array size.
 */
using System.Text;

namespace Strings
{
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// After the static constructor runs, holds the bytes that Decode reads. Every offset plus
		/// length used below must fit within its 747 bytes.
		/// </summary>
		internal static byte[] EncodedData;

		/// <summary>
		/// One slot per getter, indexed 0 to 49, where null means not yet decoded. Two threads
		/// making a first call at the same time can both decode and store equal strings, and either
		/// reference may remain.
		/// </summary>
		internal static string[] DecodedCache;

		static StringTable()
		{
			// The size must equal the highest getter index plus one, so adding GetString50
			// requires 51 slots.
			DecodedCache = new string[50];
			// These values are stored before the transform below, so the literal must not be read
			// as text directly.
			EncodedData = new byte[747]
			{
				201, 196, 197, 135, 207, 193, 200, 223, 205, 202,
				196, 143, 197, 207, 214, 202, 215, 222, 215, 203,
				217, 145, 209, 210, 200, 218, 220, 221, 215, 153,
				210, 220, 248, 238, 238, 230, 246, 236, 227, 224,
				172, 238, 233, 226, 244, 232, 247, 234, 252, 239,
				182, 252, 243, 242, 228, 254, 253, 254, 190, 254,
				230, 242, 230, 244, 196, 137, 154, 134, 153, 156,
				137, 159, 129, 140, 141, 207, 149, 130, 135, 203,
				155, 149, 156, 139, 145, 150, 152, 211, 147, 131,
				128, 223, 133, 149, 134, 154, 189, 184, 173, 187,
				173, 160, 161, 227, 166, 182, 163, 170, 162, 178,
				167, 174, 189, 180, 246, 180, 177, 189, 181, 177,
				183, 253, 177, 191, 178, 165, 187, 188, 78, 74,
				70, 77, 92, 64, 69, 73, 12, 74, 78, 85,
				67, 73, 80, 11, 91, 88, 76, 80, 81, 81,
				18, 107, 123, 118, 103, 89, 66, 67, 68, 70,
				105, 100, 101, 39, 111, 97, 104, 127, 109, 106,
				100, 47, 100, 117, 107, 114, 105, 126, 106, 55,
				127, 111, 108, 113, 123, 112, 113, 101, 127, 120,
				122, 74, 3, 15, 32, 4, 15, 12, 63, 37,
				35, 81, 85, 87, 21, 2, 7, 21, 73, 67,
				76, 11, 79, 12, 25, 30, 2, 65, 69, 71,
				4, 70, 39, 61, 11, 102, 122, 124, 120, 10,
				15, 12, 44, 39, 50, 46, 47, 35, 15, 32,
				35, 8, 44, 54, 44, 58, 49, 36, 27, 23,
				126, 51, 51, 122, 60, 56, 203, 200, 133, 223,
				159, 194, 213, 228, 230, 141, 194, 196, 139, 204,
				193, 220, 151, 205, 137, 205, 219, 204, 200, 144,
				217, 214, 201, 194, 193, 223, 221, 214, 226, 248,
				253, 166, 234, 238, 248, 236, 173, 239, 239, 226,
				231, 235, 171, 246, 239, 180, 252, 248, 234, 254,
				179, 241, 253, 240, 241, 253, 185, 245, 253, 251,
				197, 152, 157, 198, 138, 142, 152, 140, 205, 143,
				143, 130, 135, 139, 203, 157, 152, 146, 150, 214,
				141, 138, 211, 142, 144, 154, 158, 222, 133, 130,
				219, 134, 191, 228, 170, 160, 160, 224, 191, 184,
				237, 176, 185, 178, 178, 162, 169, 234, 184, 178,
				182, 246, 173, 170, 243, 174, 171, 160, 164, 180,
				187, 248, 182, 188, 68, 4, 91, 92, 0, 74,
				84, 89, 13, 80, 85, 14, 85, 94, 87, 81,
				95, 86, 23, 91, 87, 81, 19, 91, 83, 90,
				92, 66, 87, 81, 81, 26, 121, 126, 39, 122,
				119, 124, 120, 104, 111, 44, 115, 101, 41, 127,
				102, 108, 116, 52, 107, 108, 49, 108, 101, 110,
				102, 118, 125, 62, 99, 100, 102, 58, 29, 14,
				69, 7, 11, 10, 8, 64, 16, 12, 15, 21,
				73, 20, 17, 74, 9, 2, 11, 13, 27, 18,
				83, 5, 16, 26, 30, 94, 5, 2, 91, 22,
				43, 40, 32, 44, 97, 60, 57, 98, 38, 34,
				52, 32, 105, 52, 49, 106, 62, 62, 46, 118,
				45, 42, 12, 28, 6, 27, 106, 126, 37, 46,
				39, 33, 207, 198, 135, 218, 215, 220, 216, 200,
				207, 140, 194, 200, 200, 136, 215, 220, 201, 207,
				221, 212, 145, 204, 222, 212, 220, 156, 195, 200,
				197, 195, 209, 216, 165, 243, 234, 224, 224, 160,
				250, 232, 236, 231, 239, 243, 169, 229, 237, 235,
				181, 232, 250, 240, 240, 176, 249, 233, 241, 254,
				255, 228, 248, 227, 230, 226, 185, 163, 169, 219,
				219, 217, 155, 132, 150, 139, 165, 162, 162, 180,
				165, 171, 155, 143, 145, 143, 155, 223, 175, 146,
				145, 152, 149, 133, 179, 143, 151, 144, 186, 191,
				161, 166, 160, 239, 163, 163, 226, 139, 148, 149,
				150, 231, 182, 160, 171, 174, 189, 170, 170, 229,
				252, 147, 179, 167, 185, 167, 179, 247, 135, 134,
				102, 99, 73, 71, 74, 92, 68, 76, 73, 70,
				101, 89, 69, 66, 84, 81, 83, 84, 86, 25,
				81, 81, 28, 117, 102, 103, 96, 17, 68, 82,
				69, 64, 111, 120, 124, 51, 46, 65, 109, 121,
				107, 117, 101, 33, 79, 72, 65, 125, 121, 126,
				104, 109, 119, 112, 114, 61, 125, 125, 48, 89,
				66, 67, 68, 53, 24, 14, 25, 28, 11, 28,
				24, 87, 66, 45, 1, 21, 15, 17, 1, 69,
				63, 3, 27, 28, 14, 11, 21, 18, 28, 83,
				31, 31, 86, 63, 32, 33, 26, 107, 58, 44,
				63, 58, 41, 62, 54, 121, 96
			};
			// Transforms each byte in place by XOR with the low byte of its index and with 0xAA,
			// so equal stored values at different positions give different results. For example,
			// index 300 casts to byte 44, so that byte is XORed with 44 and then with 170. This
			// runs once, before any getter can read the array.
			for (int i = 0; i < EncodedData.Length; i++)
			{
				EncodedData[i] = (byte)(EncodedData[i] ^ (byte)i ^ 0xAAu);
			}
		}

		/// <summary>
		/// The length counts bytes, not characters, so a string with multi-byte UTF-8 characters
		/// has fewer characters than its length. Offset plus length must stay within EncodedData,
		/// or Encoding.GetString throws ArgumentOutOfRangeException.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string text = Encoding.UTF8.GetString(EncodedData, offset, length);
			DecodedCache[index] = text;
			return text;
		}

		public static string GetString0()
		{
			// When slot 0 is empty, the ?? operator falls through to Decode, which fills the slot
			// from bytes 0 through 17.
			return DecodedCache[0] ?? Decode(0, 0, 18);
		}

		public static string GetString1()
		{
			return DecodedCache[1] ?? Decode(1, 18, 19);
		}

		public static string GetString2()
		{
			return DecodedCache[2] ?? Decode(2, 37, 18);
		}

		public static string GetString3()
		{
			return DecodedCache[3] ?? Decode(3, 55, 17);
		}

		public static string GetString4()
		{
			return DecodedCache[4] ?? Decode(4, 72, 28);
		}

		public static string GetString5()
		{
			return DecodedCache[5] ?? Decode(5, 100, 29);
		}

		public static string GetString6()
		{
			return DecodedCache[6] ?? Decode(6, 129, 26);
		}

		public static string GetString7()
		{
			return DecodedCache[7] ?? Decode(7, 155, 5);
		}

		public static string GetString8()
		{
			return DecodedCache[8] ?? Decode(8, 160, 34);
		}

		public static string GetString9()
		{
			// KeyStoreManager uses this one name both for the key generator and for the Mac, which
			// keeps the key and the MAC algorithm in step.
			return DecodedCache[9] ?? Decode(9, 194, 10);
		}

		public static string GetString10()
		{
			return DecodedCache[10] ?? Decode(10, 204, 9);
		}

		public static string GetString11()
		{
			return DecodedCache[11] ?? Decode(11, 213, 9);
		}

		public static string GetString12()
		{
			return DecodedCache[12] ?? Decode(12, 222, 7);
		}

		public static string GetString13()
		{
			return DecodedCache[13] ?? Decode(13, 229, 2);
		}

		public static string GetString14()
		{
			return DecodedCache[14] ?? Decode(14, 231, 15);
		}

		public static string GetString15()
		{
			return DecodedCache[15] ?? Decode(15, 246, 15);
		}

		public static string GetString16()
		{
			return DecodedCache[16] ?? Decode(16, 261, 14);
		}

		public static string GetString17()
		{
			return DecodedCache[17] ?? Decode(17, 275, 9);
		}

		public static string GetString18()
		{
			return DecodedCache[18] ?? Decode(18, 284, 5);
		}

		public static string GetString19()
		{
			// CheckRootCommand and CheckRootPaths share this value, so changing it affects both
			// the command probe and the file lookup.
			return DecodedCache[19] ?? Decode(19, 289, 2);
		}

		public static string GetString20()
		{
			return DecodedCache[20] ?? Decode(20, 291, 14);
		}

		public static string GetString21()
		{
			return DecodedCache[21] ?? Decode(21, 305, 18);
		}

		public static string GetString22()
		{
			return DecodedCache[22] ?? Decode(22, 323, 19);
		}

		public static string GetString23()
		{
			return DecodedCache[23] ?? Decode(23, 342, 8);
		}

		public static string GetString24()
		{
			return DecodedCache[24] ?? Decode(24, 350, 10);
		}

		public static string GetString25()
		{
			return DecodedCache[25] ?? Decode(25, 360, 14);
		}

		public static string GetString26()
		{
			return DecodedCache[26] ?? Decode(26, 374, 21);
		}

		public static string GetString27()
		{
			return DecodedCache[27] ?? Decode(27, 395, 23);
		}

		public static string GetString28()
		{
			return DecodedCache[28] ?? Decode(28, 418, 18);
		}

		public static string GetString29()
		{
			return DecodedCache[29] ?? Decode(29, 436, 27);
		}

		public static string GetString30()
		{
			return DecodedCache[30] ?? Decode(30, 463, 15);
		}

		public static string GetString31()
		{
			return DecodedCache[31] ?? Decode(31, 478, 9);
		}

		public static string GetString32()
		{
			return DecodedCache[32] ?? Decode(32, 487, 8);
		}

		public static string GetString33()
		{
			return DecodedCache[33] ?? Decode(33, 495, 7);
		}

		public static string GetString34()
		{
			return DecodedCache[34] ?? Decode(34, 502, 4);
		}

		public static string GetString35()
		{
			// This one-byte string is the separator RootDetector uses to split the environment
			// variable named by GetString34.
			return DecodedCache[35] ?? Decode(35, 506, 1);
		}

		public static string GetString36()
		{
			return DecodedCache[36] ?? Decode(36, 507, 7);
		}

		public static string GetString37()
		{
			return DecodedCache[37] ?? Decode(37, 514, 11);
		}

		public static string GetString38()
		{
			return DecodedCache[38] ?? Decode(38, 525, 12);
		}

		public static string GetString39()
		{
			return DecodedCache[39] ?? Decode(39, 537, 12);
		}

		public static string GetString40()
		{
			return DecodedCache[40] ?? Decode(40, 549, 11);
		}

		public static string GetString41()
		{
			return DecodedCache[41] ?? Decode(41, 560, 5);
		}

		public static string GetString42()
		{
			return DecodedCache[42] ?? Decode(42, 565, 4);
		}

		public static string GetString43()
		{
			return DecodedCache[43] ?? Decode(43, 569, 5);
		}

		public static string GetString44()
		{
			return DecodedCache[44] ?? Decode(44, 574, 2);
		}

		public static string GetString45()
		{
			return DecodedCache[45] ?? Decode(45, 576, 15);
		}

		public static string GetString46()
		{
			return DecodedCache[46] ?? Decode(46, 591, 40);
		}

		public static string GetString47()
		{
			return DecodedCache[47] ?? Decode(47, 631, 46);
		}

		public static string GetString48()
		{
			return DecodedCache[48] ?? Decode(48, 677, 36);
		}

		public static string GetString49()
		{
			// Ends exactly at byte 747, the end of EncodedData, so a string appended to the table
			// would start at offset 747 and the array would need to grow by its length.
			return DecodedCache[49] ?? Decode(49, 713, 34);
		}
	}
}
