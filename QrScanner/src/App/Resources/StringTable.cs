/*
 * Keeps the app's text literals in one byte array, which the type initializer unmasks in place
 * once, and hands out each literal through its own getter. The first time a getter is called, it
 * turns one fixed slice of the array into a string with UTF-8 and stores it in the cache slot for
 * its index; later calls return the stored string. The slices follow one another without gap or
 * overlap from offset 0 to 3034, the full array length, so every byte belongs to exactly one
 * literal. Getter numbers skip values, and the cache slots for skipped indices are never filled.
 */
using System.Text;

namespace App.Resources
{
	/// <summary>
	/// Holds every literal of the app as a single masked byte block that is decoded on first use
	/// and then cached per index.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Holds the masked bytes until the type initializer rewrites them; after that, each byte
		/// is the plain UTF-8 byte that Decode reads. Its length, 3034, is the end offset of the
		/// last slice.
		/// </summary>
		internal static byte[] EncodedData;

		/// <summary>
		/// One slot per literal index, 337 slots covering indices 0 to 336. A null slot means that
		/// literal has not been decoded yet, which is what each getter tests with ??.
		/// </summary>
		internal static string[] DecodedCache;

		/// <summary>
		/// Runs once, before the first access to any static member of the type, so every getter
		/// sees the cache allocated and the array already unmasked.
		/// </summary>
		static StringTable()
		{
			// 337 slots cover 336, the highest index any getter uses; an index of 337 or more
			// would throw IndexOutOfRangeException.
			DecodedCache = new string[337];
			// The declared size must match the number of listed values or the code does not
			// compile, which fixes the array at exactly 3034 bytes.
			EncodedData = new byte[3034]
			{
				197, 217, 193, 206, 199, 193, 207, 197, 208, 204,
				205, 196, 192, 206, 214, 192, 220, 212, 192, 202,
				223, 210, 207, 200, 220, 212, 213, 213, 209, 210,
				217, 198, 239, 239, 239, 236, 225, 255, 233, 255,
				227, 231, 245, 226, 237, 227, 241, 230, 241, 252,
				247, 234, 255, 241, 239, 176, 225, 246, 226, 248,
				240, 223, 241, 249, 156, 142, 156, 128, 141, 142,
				173, 157, 146, 165, 143, 143, 146, 161, 133, 136,
				147, 151, 129, 174, 150, 150, 136, 152, 177, 156,
				156, 158, 132, 167, 134, 156, 167, 170, 186, 176,
				154, 170, 180, 185, 129, 172, 172, 174, 180, 130,
				182, 183, 181, 169, 140, 188, 166, 171, 159, 178,
				190, 188, 162, 156, 179, 185, 161, 151, 75, 72,
				67, 78, 92, 64, 89, 67, 70, 96, 79, 77,
				73, 85, 119, 92, 88, 94, 86, 92, 70, 120,
				78, 88, 87, 93, 115, 94, 88, 89, 81, 86,
				126, 98, 103, 103, 46, 105, 109, 100, 110, 102,
				100, 82, 127, 101, 97, 107, 127, 99, 95, 107,
				123, 122, 114, 95, 96, 102, 99, 121, 90, 118,
				118, 112, 6, 45, 7, 7, 26, 60, 5, 23,
				7, 46, 5, 5, 15, 18, 9, 53, 8, 18,
				21, 24, 12, 6, 62, 8, 6, 7, 31, 31,
				37, 3, 13, 25, 47, 3, 45, 40, 42, 42,
				62, 14, 55, 49, 54, 36, 14, 34, 45, 34,
				50, 47, 20, 54, 57, 48, 20, 56, 59, 52,
				56, 37, 21, 50, 58, 33, 207, 217, 255, 193,
				199, 219, 201, 224, 130, 147, 140, 145, 134, 235,
				132, 151, 142, 151, 136, 153, 242, 159, 142, 137,
				158, 129, 132, 145, 250, 151, 132, 153, 184, 191,
				168, 211, 194, 224, 235, 226, 209, 247, 249, 237,
				227, 215, 229, 226, 255, 207, 253, 244, 238, 243,
				253, 233, 247, 219, 241, 226, 212, 246, 247, 254,
				168, 158, 156, 157, 129, 129, 174, 140, 129, 136,
				163, 142, 139, 138, 133, 139, 158, 182, 157, 151,
				139, 176, 140, 137, 155, 156, 158, 130, 185, 133,
				147, 148, 164, 162, 178, 168, 186, 166, 163, 163,
				150, 170, 180, 173, 163, 151, 165, 162, 191, 143,
				177, 173, 178, 186, 140, 188, 181, 182, 157, 180,
				165, 164, 181, 178, 79, 109, 65, 91, 93, 91,
				126, 88, 76, 96, 79, 76, 86, 75, 65, 81,
				95, 95, 105, 75, 109, 92, 93, 83, 92, 86,
				66, 31, 87, 71, 68, 70, 111, 127, 124, 96,
				96, 104, 127, 35, 104, 112, 111, 111, 87, 117,
				87, 102, 123, 117, 118, 124, 108, 49, 125, 109,
				98, 96, 117, 101, 98, 126, 122, 114, 25, 69,
				44, 12, 12, 26, 11, 67, 8, 16, 15, 15,
				29, 69, 32, 4, 14, 26, 90, 67, 92, 93,
				80, 95, 33, 26, 23, 31, 23, 3, 1, 7,
				47, 105, 114, 107, 108, 50, 25, 63, 43, 16,
				52, 32, 50, 50, 55, 6, 53, 63, 61, 28,
				44, 45, 51, 47, 31, 54, 35, 34, 55, 48,
				49, 37, 216, 194, 222, 200, 205, 214, 216, 200,
				208, 206, 211, 197, 195, 209, 205, 198, 223, 200,
				219, 214, 218, 218, 249, 211, 214, 195, 223, 216,
				216, 195, 199, 143, 221, 238, 234, 203, 239, 252,
				233, 200, 236, 231, 240, 238, 239, 233, 240, 246,
				160, 204, 253, 251, 216, 254, 240, 241, 240, 242,
				243, 250, 211, 249, 240, 229, 133, 130, 134, 157,
				157, 213, 173, 157, 139, 161, 129, 146, 131, 162,
				138, 129, 138, 148, 145, 151, 138, 140, 198, 188,
				130, 154, 182, 144, 154, 155, 150, 148, 169, 160,
				160, 189, 186, 191, 191, 165, 182, 183, 176, 238,
				170, 168, 163, 172, 180, 244, 247, 184, 171, 171,
				180, 242, 253, 178, 179, 165, 191, 161, 181, 161,
				79, 4, 7, 90, 71, 72, 66, 2, 13, 80,
				69, 82, 85, 78, 75, 75, 21, 83, 76, 77,
				78, 76, 6, 18, 29, 86, 72, 80, 91, 71,
				88, 80, 36, 104, 103, 100, 33, 107, 99, 122,
				108, 111, 111, 96, 98, 40, 87, 113, 123, 124,
				125, 88, 125, 107, 117, 107, 115, 103, 121, 126,
				120, 84, 123, 123, 12, 2, 26, 4, 15, 27,
				5, 2, 12, 50, 18, 34, 9, 3, 1, 54,
				15, 24, 27, 28, 13, 12, 61, 30, 6, 26,
				6, 16, 2, 30, 27, 27, 26, 34, 38, 12,
				32, 59, 41, 63, 3, 32, 52, 40, 48, 38,
				48, 44, 53, 53, 8, 48, 48, 17, 51, 41,
				31, 50, 36, 50, 62, 62, 58, 50, 235, 200,
				220, 192, 216, 206, 216, 196, 205, 205, 240, 200,
				200, 233, 203, 209, 236, 218, 212, 208, 218, 254,
				223, 201, 219, 197, 209, 197, 223, 216, 218, 229,
				227, 229, 218, 236, 203, 225, 248, 232, 240, 194,
				227, 245, 239, 241, 229, 241, 243, 244, 246, 200,
				236, 220, 243, 249, 247, 215, 245, 226, 245, 229,
				253, 229, 158, 130, 135, 135, 175, 140, 152, 132,
				148, 130, 148, 136, 137, 137, 181, 151, 185, 148,
				156, 156, 183, 145, 136, 152, 128, 157, 145, 157,
				165, 146, 134, 131, 175, 185, 141, 187, 188, 160,
				190, 140, 161, 183, 169, 183, 167, 179, 173, 170,
				180, 138, 170, 154, 177, 187, 185, 148, 188, 165,
				177, 189, 191, 179, 149, 182, 94, 66, 94, 72,
				90, 70, 67, 67, 115, 81, 99, 78, 66, 66,
				104, 74, 85, 80, 75, 117, 87, 84, 89, 124,
				71, 71, 88, 84, 88, 67, 93, 86, 107, 127,
				97, 102, 96, 94, 126, 78, 109, 103, 101, 64,
				101, 115, 109, 115, 123, 111, 113, 118, 112, 78,
				110, 94, 125, 119, 117, 93, 121, 120, 127, 102,
				38, 2, 3, 12, 42, 0, 27, 3, 14, 12,
				1, 5, 51, 21, 8, 36, 25, 15, 17, 15,
				31, 11, 21, 18, 28, 34, 2, 50, 25, 19,
				17, 57, 37, 36, 35, 58, 2, 38, 39, 40,
				17, 42, 39, 47, 47, 41, 35, 20, 40, 24,
				55, 61, 59, 30, 63, 41, 59, 37, 49, 37,
				63, 56, 58, 4, 216, 232, 199, 205, 203, 225,
				195, 217, 228, 204, 213, 207, 194, 230, 199, 209,
				211, 205, 217, 205, 215, 208, 210, 236, 192, 240,
				223, 213, 211, 229, 209, 196, 255, 238, 251, 253,
				218, 230, 225, 232, 237, 246, 244, 192, 229, 243,
				237, 243, 251, 239, 241, 246, 240, 206, 238, 222,
				253, 247, 245, 194, 243, 229, 226, 252, 137, 142,
				189, 135, 143, 153, 141, 132, 142, 130, 130, 141,
				131, 166, 135, 145, 147, 141, 153, 141, 151, 144,
				146, 172, 128, 176, 159, 149, 147, 162, 154, 145,
				175, 173, 161, 167, 171, 171, 137, 191, 176, 172,
				178, 128, 165, 179, 173, 179, 187, 175, 177, 182,
				176, 142, 174, 158, 189, 183, 181, 132, 165, 178,
				166, 146, 88, 78, 77, 93, 71, 65, 75, 94,
				99, 64, 84, 72, 80, 70, 80, 76, 85, 85,
				111, 92, 82, 92, 83, 80, 87, 126, 85, 66,
				69, 86, 83, 80, 75, 123, 120, 101, 103, 108,
				109, 121, 107, 108, 110, 67, 99, 110, 106, 98,
				91, 120, 108, 112, 104, 126, 104, 120, 118, 82,
				96, 97, 122, 126, 119, 116, 30, 2, 7, 7,
				34, 0, 11, 4, 12, 51, 1, 6, 3, 51,
				13, 17, 22, 30, 57, 9, 14, 19, 21, 30,
				19, 7, 25, 30, 24, 4, 60, 26, 39, 46,
				24, 40, 41, 42, 24, 36, 54, 47, 37, 0,
				54, 55, 17, 53, 62, 58, 44, 60, 28, 42,
				40, 41, 61, 61, 17, 33, 38, 2, 36, 49,
				203, 223, 205, 253, 203, 215, 216, 236, 210, 211,
				245, 209, 194, 198, 208, 192, 238, 210, 204, 213,
				219, 254, 201, 201, 218, 214, 222, 197, 223, 212,
				213, 193, 227, 228, 230, 202, 235, 253, 248, 228,
				228, 234, 227, 224, 242, 226, 205, 235, 236, 250,
				244, 240, 250, 210, 249, 238, 225, 242, 247, 244,
				215, 226, 224, 253, 143, 133, 156, 128, 141, 142,
				152, 132, 141, 141, 176, 128, 129, 130, 176, 140,
				142, 151, 157, 184, 139, 139, 148, 152, 156, 135,
				153, 146, 151, 131, 157, 154, 164, 155, 161, 167,
				139, 161, 184, 168, 176, 130, 181, 181, 174, 162,
				170, 177, 179, 184, 185, 173, 183, 176, 178, 141,
				187, 189, 156, 176, 165, 163, 128, 167, 83, 106,
				68, 76, 92, 91, 109, 88, 86, 75, 69, 79,
				82, 78, 71, 68, 78, 82, 87, 87, 110, 86,
				82, 115, 93, 71, 125, 80, 66, 84, 92, 92,
				100, 108, 73, 124, 122, 103, 105, 99, 118, 106,
				99, 96, 114, 110, 107, 107, 74, 114, 118, 87,
				113, 107, 81, 124, 102, 112, 120, 120, 120, 112,
				85, 121, 15, 25, 28, 61, 7, 27, 0, 8,
				35, 22, 20, 9, 3, 9, 16, 12, 25, 26,
				12, 16, 17, 17, 44, 20, 28, 61, 31, 5,
				59, 22, 0, 22, 34, 34, 38, 46, 2, 46,
				63, 57, 22, 49, 57, 0, 51, 51, 44, 32,
				52, 47, 49, 58, 63, 43, 53, 50, 60, 3,
				57, 63, 2, 37, 61, 48, 217, 238, 208, 202,
				203, 202, 200, 200, 198, 226, 204, 196, 212, 211,
				230, 201, 213, 216, 211, 253, 219, 201, 213, 222,
				215, 240, 223, 223, 208, 222, 198, 216, 201, 228,
				230, 239, 231, 253, 225, 207, 238, 236, 227, 234,
				194, 226, 242, 236, 249, 254, 219, 246, 240, 241,
				249, 254, 230, 250, 255, 255, 208, 246, 253, 249,
				159, 153, 141, 164, 139, 156, 159, 140, 133, 134,
				163, 142, 136, 148, 129, 139, 142, 189, 141, 149,
				146, 177, 157, 144, 151, 176, 159, 159, 133, 146,
				154, 129, 140, 190, 164, 165, 128, 174, 161, 168,
				131, 173, 164, 143, 175, 169, 135, 170, 180, 168,
				189, 183, 170, 140, 181, 186, 188, 186, 190, 182,
				146, 178, 178, 180, 95, 71, 92, 108, 92, 93,
				67, 95, 111, 70, 83, 82, 71, 64, 65, 96,
				72, 73, 87, 75, 110, 94, 91, 88, 102, 90,
				68, 93, 83, 114, 76, 69, 99, 121, 109, 109,
				79, 122, 120, 101, 103, 109, 116, 104, 101, 102,
				112, 108, 117, 117, 91, 118, 122, 122, 85, 115,
				100, 114, 124, 120, 114, 68, 125, 114, 4, 56,
				13, 26, 29, 6, 3, 3, 33, 12, 4, 4,
				44, 6, 13, 9, 24, 9, 23, 18, 27, 17,
				56, 24, 4, 26, 19, 20, 58, 24, 21, 17,
				35, 37, 47, 26, 39, 40, 34, 36, 44, 36,
				9, 47, 32, 40, 54, 40, 59, 47, 49, 54,
				48, 19, 51, 58, 59, 61, 19, 62, 56, 49,
				61, 39, 199, 202, 220, 192, 193, 193, 225, 200,
				209, 208, 193, 198, 195, 234, 205, 214, 201, 210,
				214, 222, 255, 220, 200, 212, 196, 210, 196, 216,
				217, 217, 246, 192, 254, 255, 231, 231, 195, 230,
				255, 254, 235, 237, 231, 192, 229, 243, 237, 243,
				251, 239, 241, 246, 240, 203, 249, 229, 230, 222,
				249, 226, 229, 254, 250, 242, 171, 136, 156, 128,
				152, 142, 152, 132, 141, 141, 180, 136, 146, 139,
				129, 171, 159, 131, 140, 183, 145, 177, 147, 180,
				156, 135, 149, 131, 152, 146, 128, 184, 175, 184,
				187, 168, 169, 170, 130, 162, 139, 173, 180, 164,
				180, 169, 161, 177, 142, 178, 172, 181, 187, 144,
				151, 146, 162, 182, 190, 149, 185, 165, 184, 180,
				120, 78, 68, 102, 94, 74, 66, 105, 77, 81,
				76, 64, 116, 66, 72, 97, 95, 77, 81, 90,
				91, 76, 108, 88, 64, 94, 89, 66, 69, 94,
				91, 91, 78, 98, 105, 101, 97, 104, 77, 99,
				102, 113, 111, 104, 98, 74, 97, 118, 105, 122,
				127, 124, 78, 122, 110, 112, 123, 96, 99, 120,
				121, 121, 80, 124, 11, 7, 7, 14, 7, 32,
				63, 32, 7, 16, 19, 0, 1, 2, 52, 0,
				8, 22, 17, 10, 13, 22, 19, 19, 54, 26,
				17, 29, 25, 16, 32, 28, 62, 39, 45, 25,
				39, 33, 15, 34, 38, 38, 16, 32, 33, 34,
				16, 44, 46, 55, 61, 9, 50, 58, 61, 46,
				55, 4, 49, 56, 34, 7, 38, 60, 220, 202,
				203, 208, 254, 192, 192, 196, 193, 218, 237, 196,
				213, 212, 197, 194, 223, 234, 202, 250, 209, 219,
				217, 244, 220, 197, 209, 221, 223, 211, 229, 199,
				201, 228, 236, 236, 194, 224, 227, 230, 241, 207,
				233, 234, 227, 198, 231, 241, 243, 237, 249, 237,
				247, 240, 242, 222, 253, 247, 245, 192, 228, 212,
				251, 241, 143, 167, 135, 134, 133, 156, 160, 132,
				137, 134, 164, 142, 145, 137, 136, 138, 155, 159,
				173, 139, 146, 174, 142, 190, 157, 151, 149, 189,
				153, 152, 159, 134, 134, 162, 163, 172, 129, 161,
				169, 153, 171, 174, 165, 145, 167, 180, 183, 178,
				181, 169, 188, 154, 177, 187, 185, 140, 160, 128,
				179, 176, 184, 185, 177, 167, 122, 74, 79, 76,
				122, 70, 88, 65, 71, 113, 79, 78, 82, 66,
				64, 97, 95, 77, 81, 90, 91, 108, 95, 92,
				92, 96, 83, 80, 88, 118, 87, 65, 99, 125,
				105, 125, 103, 96, 98, 78, 109, 103, 101, 81,
				116, 104, 105, 117, 110, 72, 123, 120, 112, 94,
				105, 105, 122, 118, 126, 101, 127, 116, 117, 97,
				3, 4, 6, 42, 1, 11, 9, 61, 16, 12,
				13, 17, 18, 52, 7, 4, 20, 46, 11, 16,
				16, 24, 53, 19, 6, 22, 2, 31, 23, 27,
				39, 22, 43, 37, 38, 44, 60, 2, 41, 62,
				49, 34, 39, 36, 21, 36, 37, 43, 15, 40,
				49, 55, 57, 22, 50, 41, 55, 33, 62, 48,
				58, 4, 55, 52, 196, 197, 205, 219, 250, 198,
				216, 193, 199, 240, 197, 210, 213, 206, 203, 203,
				251, 215, 202, 220, 223, 219, 197, 238, 219, 212,
				222, 212, 210, 228, 221, 210, 228, 200, 231, 231,
				232, 230, 254, 224, 227, 247, 233, 238, 232, 202,
				225, 246, 233, 250, 255, 252, 205, 246, 251, 243,
				251, 253, 247, 194, 255, 240, 250, 240, 152, 165,
				135, 157, 188, 138, 157, 152, 135, 144, 148, 132,
				130, 170, 129, 150, 137, 154, 159, 156, 173, 150,
				155, 147, 155, 157, 151, 162, 159, 144, 154, 144,
				184, 158, 166, 173, 171, 189, 141, 170, 167, 142,
				165, 178, 181, 166, 163, 160, 137, 178, 191, 183,
				142, 190, 187, 184, 134, 186, 164, 189, 179, 132,
				161, 182, 73, 78, 91, 90, 122, 74, 94, 64,
				81, 108, 70, 116, 85, 66, 105, 64, 73, 72,
				89, 94, 91, 107, 89, 78, 70, 126, 95, 85,
				83, 97, 93, 70, 99, 127, 95, 108, 108, 124,
				101, 121, 103, 78, 101, 114, 117, 102, 99, 96,
				77, 122, 106, 119, 119, 113, 123, 73, 119, 96,
				100, 92, 121, 115, 113, 66, 15, 7, 11, 6,
				3, 10, 53, 8, 17, 51, 9, 15, 48, 6,
				8, 12, 30, 26, 12, 22, 12, 61, 21, 19,
				22, 26, 30, 22, 53, 24, 26, 1, 47, 51,
				60, 8, 59, 59, 35, 103, 112, 105, 13, 97,
				118, 107, 116, 101, 22, 123, 105, 105, 110, 115,
				108, 125, 30, 115, 97, 97, 102, 123, 102, 101,
				138, 250, 136, 156, 158, 131, 156, 141, 146, 143,
				146, 145, 134, 253, 234, 192, 194, 207, 251, 214,
				211, 210, 221, 211, 214, 224, 211, 208, 216, 244,
				219, 216, 231, 234, 230, 237, 204, 250, 248, 249,
				237, 237, 212, 228, 254, 243, 199, 234, 247, 246,
				249, 247, 250, 254, 233, 233, 253, 195, 217, 223,
				182, 244, 251, 241, 143, 187, 129, 135, 171, 157,
				158, 130, 144, 183, 133, 153, 146, 174, 151, 171,
				149, 143, 186, 140, 141, 134, 181, 142, 176, 134,
				131, 136, 191, 132, 183, 154, 164, 184, 173, 167,
				186, 136, 165, 187, 167, 173, 161, 177, 182, 171,
				173, 166, 187, 175, 177, 182, 176, 240, 182, 174,
				189, 189, 131, 165, 183, 163, 161, 166, 81, 9,
				108, 76, 88, 70, 79, 72, 107, 71, 2, 27,
				4, 11, 6, 107, 85, 85, 91, 92, 109, 86,
				91, 83, 83, 71, 69, 67, 83, 21, 14, 23,
				40, 39, 42, 91, 107, 126, 121, 104, 113, 119,
				73, 101, 36, 61, 38, 39, 54, 57, 78, 124,
				108, 118, 122, 116, 113, 114, 100, 120, 121, 121,
				87, 122, 14, 14, 74, 83, 76, 77, 64, 79,
				46, 2, 21, 15, 5, 15, 41, 10, 30, 30,
				90, 67, 92, 93, 1, 82, 19, 3, 25, 94,
				23, 2, 0, 29, 47, 37, 60, 32, 45, 46,
				56, 40, 109, 32, 33, 45, 42, 37, 37, 38,
				49, 116, 26, 56, 58, 15, 53, 51, 16, 50,
				52, 1, 63, 57, 24, 52, 217, 223, 252, 219,
				215, 237, 205, 201, 242, 202, 206, 227, 202, 200,
				199, 206, 223, 223, 241, 215, 200, 222, 208, 212,
				214, 225, 213, 192, 195, 210, 199, 193, 195, 239,
				201, 252, 250, 231, 233, 227, 246, 234, 227, 224,
				242, 238, 235, 235, 220, 250, 241, 245, 251, 251,
				217, 239, 224, 252, 226, 210, 249, 243, 241, 199,
				143, 152, 152, 134, 128, 156, 137, 175, 141, 135,
				153, 206, 135, 151, 141, 202, 149, 137, 159, 152,
				144, 150, 134, 156, 134, 154, 159, 159, 217, 129,
				145, 135, 163, 173, 177, 134, 188, 168, 173, 163,
				171, 185, 161, 181, 175, 168, 170, 147, 191, 169,
				177, 191, 183, 188, 189, 169, 187, 188, 190, 151,
				183, 190, 184, 176, 78, 106, 88, 89, 20, 121,
				73, 95, 81, 74, 79, 79, 119, 85, 119, 70,
				91, 85, 86, 92, 76, 123, 89, 75, 91, 80,
				85, 97, 67, 85, 88, 92, 105, 64, 109, 112,
				74, 106, 122, 100, 97, 102, 80, 115, 111, 113,
				101, 113, 127, 80, 125, 96, 90, 122, 106, 116,
				113, 118, 68, 126, 125, 114, 122, 53, 3, 24,
				72, 7, 1, 27, 76, 30, 7, 23, 78, 21,
				9, 12, 1, 11, 42, 18, 22, 59, 18, 16,
				31, 22, 23, 23
			};
			// XOR is its own inverse, so each byte is unmasked by the same operation that masked
			// it; running the loop a second time would restore the masked bytes.
			for (int i = 0; i < EncodedData.Length; i++)
			{
				// The key for position i is the low 8 bits of i XORed with 0xAA, so it repeats
				// every 256 positions: i = 0 gives 0xAA, i = 1 gives 0xAB, and i = 256 gives 0xAA
				// again because (byte)256 is 0. The mixed byte, int and uint operands widen, and
				// the outer cast keeps only the low 8 bits.
				EncodedData[i] = (byte)(EncodedData[i] ^ (byte)i ^ 0xAAu);
			}
		}

		/// <summary>
		/// Turns one slice into a string and records it in the cache slot for index, so the
		/// caller's next ?? test finds it. index and offset are independent: GetText11 reads offset
		/// 51 into slot 11.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// length counts bytes, not characters, so a slice holding multi-byte UTF-8 yields a
			// string shorter than length. An offset plus length past 3034 would throw
			// ArgumentOutOfRangeException.
			string text = Encoding.UTF8.GetString(EncodedData, offset, length);
			// Two threads that find the same slot empty each decode and store an equal string; the
			// later store replaces the earlier one, and both callers get the same text.
			DecodedCache[index] = text;
			// Returns the new string directly rather than reading the slot again.
			return text;
		}

		/// <summary>
		/// Slice 0 starts at offset 0 and spans 6 bytes, so the next slice starts at 6; each
		/// getter's offset is the previous getter's offset plus its length.
		/// </summary>
		public static string GetText0()
		{
			// On the first call the slot is null and Decode fills it; later calls return the
			// stored string without touching the array.
			return DecodedCache[0] ?? Decode(0, 0, 6);
		}

		public static string GetText1()
		{
			return DecodedCache[1] ?? Decode(1, 6, 6);
		}

		/// <summary>
		/// Offset 12 is 6 + 6, the end of slices 0 and 1; its 7 bytes end at 19, where GetText3
		/// starts.
		/// </summary>
		public static string GetText2()
		{
			return DecodedCache[2] ?? Decode(2, 12, 7);
		}

		public static string GetText3()
		{
			return DecodedCache[3] ?? Decode(3, 19, 7);
		}

		/// <summary>
		/// 4 bytes from offset 26 end at 30, where GetText5 starts.
		/// </summary>
		public static string GetText4()
		{
			return DecodedCache[4] ?? Decode(4, 26, 4);
		}

		public static string GetText5()
		{
			return DecodedCache[5] ?? Decode(5, 30, 6);
		}

		public static string GetText6()
		{
			return DecodedCache[6] ?? Decode(6, 36, 5);
		}

		/// <summary>
		/// Slot 7 reads bytes 41 to 50, and GetText11 starts at 51, so no bytes lie between them
		/// even though slots 8 to 10 are skipped.
		/// </summary>
		public static string GetText7()
		{
			return DecodedCache[7] ?? Decode(7, 41, 10);
		}

		/// <summary>
		/// Slots 8, 9 and 10 have no getter, so they stay null in DecodedCache.
		/// </summary>
		public static string GetText11()
		{
			return DecodedCache[11] ?? Decode(11, 51, 10);
		}

		public static string GetText12()
		{
			return DecodedCache[12] ?? Decode(12, 61, 9);
		}

		public static string GetText13()
		{
			// Decoding this literal leaves the neighbouring slots null; each index is decoded only
			// when its own getter is called.
			return DecodedCache[13] ?? Decode(13, 70, 13);
		}

		public static string GetText14()
		{
			// 10 bytes from 83 end at 93, where GetText15 begins.
			return DecodedCache[14] ?? Decode(14, 83, 10);
		}

		public static string GetText15()
		{
			return DecodedCache[15] ?? Decode(15, 93, 16);
		}

		public static string GetText16()
		{
			return DecodedCache[16] ?? Decode(16, 109, 14);
		}

		public static string GetText17()
		{
			// 19 bytes from offset 123 end at 142, the start of GetText18.
			return DecodedCache[17] ?? Decode(17, 123, 19);
		}

		public static string GetText18()
		{
			return DecodedCache[18] ?? Decode(18, 142, 12);
		}

		public static string GetText19()
		{
			// Slot 19 ends at 171; slots 20 to 26 have no getter, and GetText27 starts at 171.
			return DecodedCache[19] ?? Decode(19, 154, 17);
		}

		public static string GetText27()
		{
			return DecodedCache[27] ?? Decode(27, 171, 17);
		}

		public static string GetText28()
		{
			return DecodedCache[28] ?? Decode(28, 188, 13);
		}

		public static string GetText32()
		{
			// Slot 32 follows slot 28 directly in the bytes: 188 + 13 = 201.
			return DecodedCache[32] ?? Decode(32, 201, 6);
		}

		public static string GetText35()
		{
			// Slots 33 and 34 have no getter; this slice starts where slot 32 ended, 201 + 6 =
			// 207.
			return DecodedCache[35] ?? Decode(35, 207, 18);
		}

		public static string GetText36()
		{
			return DecodedCache[36] ?? Decode(36, 225, 17);
		}

		public static string GetText37()
		{
			// Bytes 242 to 251; position 252 begins slot 38.
			return DecodedCache[37] ?? Decode(37, 242, 10);
		}

		public static string GetText38()
		{
			// Its bytes 252 to 257 straddle position 256, where the unmask key wrapped from 0x55
			// at position 255 back to 0xAA at 256.
			return DecodedCache[38] ?? Decode(38, 252, 6);
		}

		public static string GetText41()
		{
			return DecodedCache[41] ?? Decode(41, 258, 5);
		}

		public static string GetText42()
		{
			// Its bytes, 263 to 291, lie past position 256, so their keys wrapped: position 263
			// used (byte)263 = 7, the same low byte as position 7.
			return DecodedCache[42] ?? Decode(42, 263, 29);
		}

		public static string GetText43()
		{
			// 9 bytes from 292 end at 301, where GetText44 begins.
			return DecodedCache[43] ?? Decode(43, 292, 9);
		}

		public static string GetText44()
		{
			return DecodedCache[44] ?? Decode(44, 301, 12);
		}

		public static string GetText59()
		{
			// Slots 45 to 58 have no getter; the offset continues from 301 + 12 = 313.
			return DecodedCache[59] ?? Decode(59, 313, 13);
		}

		public static string GetText60()
		{
			return DecodedCache[60] ?? Decode(60, 326, 11);
		}

		public static string GetText63()
		{
			// Offset 337 and the cache size 337 are separate counts: offsets index bytes in
			// EncodedData, indices index DecodedCache slots.
			return DecodedCache[63] ?? Decode(63, 337, 11);
		}

		public static string GetText71()
		{
			// Slots 64 to 70 have no getter; 337 + 11 = 348 carries the chain on, and these 12
			// bytes end at 360.
			return DecodedCache[71] ?? Decode(71, 348, 12);
		}

		public static string GetText72()
		{
			return DecodedCache[72] ?? Decode(72, 360, 5);
		}

		public static string GetText75()
		{
			return DecodedCache[75] ?? Decode(75, 365, 9);
		}

		public static string GetText76()
		{
			// 11 bytes from 374 end at 385.
			return DecodedCache[76] ?? Decode(76, 374, 11);
		}

		public static string GetText77()
		{
			return DecodedCache[77] ?? Decode(77, 385, 17);
		}

		public static string GetText78()
		{
			// 26 bytes from 402 end at 428.
			return DecodedCache[78] ?? Decode(78, 402, 26);
		}

		public static string GetText79()
		{
			// One of the longer slices: 32 bytes, 428 to 459.
			return DecodedCache[79] ?? Decode(79, 428, 32);
		}

		public static string GetText81()
		{
			return DecodedCache[81] ?? Decode(81, 460, 9);
		}

		public static string GetText82()
		{
			return DecodedCache[82] ?? Decode(82, 469, 15);
		}

		public static string GetText83()
		{
			// A 2-byte slice at 484 and 485; it holds fewer than 2 characters if those bytes form
			// one UTF-8 sequence.
			return DecodedCache[83] ?? Decode(83, 484, 2);
		}

		public static string GetText85()
		{
			// Slot 84 has no getter; this 3-byte slice directly follows slot 83's, 484 + 2 = 486.
			return DecodedCache[85] ?? Decode(85, 486, 3);
		}

		public static string GetText86()
		{
			return DecodedCache[86] ?? Decode(86, 489, 10);
		}

		public static string GetText87()
		{
			return DecodedCache[87] ?? Decode(87, 499, 12);
		}

		public static string GetText88()
		{
			return DecodedCache[88] ?? Decode(88, 511, 7);
		}

		public static string GetText89()
		{
			// 5 bytes from 518 end at 523.
			return DecodedCache[89] ?? Decode(89, 518, 5);
		}

		public static string GetText90()
		{
			return DecodedCache[90] ?? Decode(90, 523, 7);
		}

		public static string GetText91()
		{
			return DecodedCache[91] ?? Decode(91, 530, 4);
		}

		public static string GetText92()
		{
			// Offset 534 = 530 + 4, the end of GetText91's slice.
			return DecodedCache[92] ?? Decode(92, 534, 17);
		}

		public static string GetText93()
		{
			return DecodedCache[93] ?? Decode(93, 551, 21);
		}

		public static string GetText94()
		{
			// 17 bytes from 572 end at 589, where GetText95 begins.
			return DecodedCache[94] ?? Decode(94, 572, 17);
		}

		public static string GetText95()
		{
			return DecodedCache[95] ?? Decode(95, 589, 21);
		}

		public static string GetText96()
		{
			// Position 610 has wrapped the key twice: (byte)610 is 98, since 610 - 512 = 98.
			return DecodedCache[96] ?? Decode(96, 610, 5);
		}

		public static string GetText97()
		{
			return DecodedCache[97] ?? Decode(97, 615, 4);
		}

		public static string GetText98()
		{
			return DecodedCache[98] ?? Decode(98, 619, 7);
		}

		public static string GetText99()
		{
			return DecodedCache[99] ?? Decode(99, 626, 6);
		}

		public static string GetText100()
		{
			// 10 bytes from 632 end at 642.
			return DecodedCache[100] ?? Decode(100, 632, 10);
		}

		public static string GetText101()
		{
			return DecodedCache[101] ?? Decode(101, 642, 6);
		}

		public static string GetText102()
		{
			return DecodedCache[102] ?? Decode(102, 648, 9);
		}

		public static string GetText103()
		{
			// 29 bytes from 657 end at 686.
			return DecodedCache[103] ?? Decode(103, 657, 29);
		}

		public static string GetText104()
		{
			return DecodedCache[104] ?? Decode(104, 686, 5);
		}

		public static string GetText105()
		{
			// 35 bytes, 691 to 725.
			return DecodedCache[105] ?? Decode(105, 691, 35);
		}

		public static string GetText106()
		{
			return DecodedCache[106] ?? Decode(106, 726, 18);
		}

		public static string GetText107()
		{
			return DecodedCache[107] ?? Decode(107, 744, 24);
		}

		public static string GetText108()
		{
			// Offset 768 is 3 × 256, so its first byte was unmasked with 0xAA, the same key as
			// position 0.
			return DecodedCache[108] ?? Decode(108, 768, 21);
		}

		public static string GetText109()
		{
			return DecodedCache[109] ?? Decode(109, 789, 20);
		}

		public static string GetText110()
		{
			// 27 bytes from 809 end at 836.
			return DecodedCache[110] ?? Decode(110, 809, 27);
		}

		public static string GetText111()
		{
			return DecodedCache[111] ?? Decode(111, 836, 35);
		}

		public static string GetText112()
		{
			return DecodedCache[112] ?? Decode(112, 871, 23);
		}

		public static string GetText113()
		{
			// The longest slice, 45 bytes from 894 to 938.
			return DecodedCache[113] ?? Decode(113, 894, 45);
		}

		public static string GetText114()
		{
			// 36 bytes from 939 end at 975.
			return DecodedCache[114] ?? Decode(114, 939, 36);
		}

		public static string GetText115()
		{
			return DecodedCache[115] ?? Decode(115, 975, 38);
		}

		public static string GetText116()
		{
			return DecodedCache[116] ?? Decode(116, 1013, 24);
		}

		public static string GetText117()
		{
			// Slot 117's 30 bytes end at 1067, where GetText118 begins.
			return DecodedCache[117] ?? Decode(117, 1037, 30);
		}

		public static string GetText118()
		{
			return DecodedCache[118] ?? Decode(118, 1067, 34);
		}

		public static string GetText119()
		{
			return DecodedCache[119] ?? Decode(119, 1101, 30);
		}

		public static string GetText120()
		{
			return DecodedCache[120] ?? Decode(120, 1131, 29);
		}

		public static string GetText121()
		{
			// 24 bytes from 1160 end at 1184.
			return DecodedCache[121] ?? Decode(121, 1160, 24);
		}

		public static string GetText122()
		{
			return DecodedCache[122] ?? Decode(122, 1184, 25);
		}

		public static string GetText123()
		{
			return DecodedCache[123] ?? Decode(123, 1209, 25);
		}

		public static string GetText124()
		{
			// 25 bytes from 1234 end at 1259.
			return DecodedCache[124] ?? Decode(124, 1234, 25);
		}

		public static string GetText125()
		{
			return DecodedCache[125] ?? Decode(125, 1259, 15);
		}

		public static string GetText126()
		{
			return DecodedCache[126] ?? Decode(126, 1274, 13);
		}

		public static string GetText127()
		{
			return DecodedCache[127] ?? Decode(127, 1287, 14);
		}

		public static string GetText128()
		{
			// 39 bytes from 1301 to 1339.
			return DecodedCache[128] ?? Decode(128, 1301, 39);
		}

		public static string GetText129()
		{
			return DecodedCache[129] ?? Decode(129, 1340, 23);
		}

		public static string GetText130()
		{
			// 22 bytes from 1363 end at 1385.
			return DecodedCache[130] ?? Decode(130, 1363, 22);
		}

		public static string GetText131()
		{
			return DecodedCache[131] ?? Decode(131, 1385, 29);
		}

		public static string GetText132()
		{
			return DecodedCache[132] ?? Decode(132, 1414, 28);
		}

		public static string GetText133()
		{
			return DecodedCache[133] ?? Decode(133, 1442, 38);
		}

		public static string GetText134()
		{
			// 35 bytes from 1480 end at 1515, the same length as slot 135 that follows.
			return DecodedCache[134] ?? Decode(134, 1480, 35);
		}

		public static string GetText135()
		{
			return DecodedCache[135] ?? Decode(135, 1515, 35);
		}

		public static string GetText136()
		{
			return DecodedCache[136] ?? Decode(136, 1550, 11);
		}

		public static string GetText137()
		{
			return DecodedCache[137] ?? Decode(137, 1561, 7);
		}

		public static string GetText138()
		{
			return DecodedCache[138] ?? Decode(138, 1568, 18);
		}

		public static string GetText139()
		{
			// 24 bytes from 1586 end at 1610.
			return DecodedCache[139] ?? Decode(139, 1586, 24);
		}

		public static string GetText140()
		{
			return DecodedCache[140] ?? Decode(140, 1610, 15);
		}

		public static string GetText141()
		{
			return DecodedCache[141] ?? Decode(141, 1625, 21);
		}

		public static string GetText142()
		{
			return DecodedCache[142] ?? Decode(142, 1646, 14);
		}

		public static string GetText143()
		{
			// 19 bytes from 1660 end at 1679.
			return DecodedCache[143] ?? Decode(143, 1660, 19);
		}

		public static string GetText144()
		{
			return DecodedCache[144] ?? Decode(144, 1679, 14);
		}

		public static string GetText145()
		{
			return DecodedCache[145] ?? Decode(145, 1693, 25);
		}

		public static string GetText146()
		{
			// 22 bytes from 1718 end at 1740.
			return DecodedCache[146] ?? Decode(146, 1718, 22);
		}

		public static string GetText147()
		{
			return DecodedCache[147] ?? Decode(147, 1740, 16);
		}

		public static string GetText148()
		{
			return DecodedCache[148] ?? Decode(148, 1756, 25);
		}

		public static string GetText149()
		{
			return DecodedCache[149] ?? Decode(149, 1781, 24);
		}

		public static string GetText150()
		{
			// 23 bytes from 1805 end at 1828.
			return DecodedCache[150] ?? Decode(150, 1805, 23);
		}

		public static string GetText151()
		{
			return DecodedCache[151] ?? Decode(151, 1828, 21);
		}

		public static string GetText152()
		{
			return DecodedCache[152] ?? Decode(152, 1849, 22);
		}

		public static string GetText153()
		{
			// Slots 153 and 154 are 4 and 2 bytes long; 1871 + 4 = 1875, where GetText154 starts.
			return DecodedCache[153] ?? Decode(153, 1871, 4);
		}

		public static string GetText154()
		{
			return DecodedCache[154] ?? Decode(154, 1875, 2);
		}

		public static string GetText155()
		{
			return DecodedCache[155] ?? Decode(155, 1877, 17);
		}

		public static string GetText156()
		{
			return DecodedCache[156] ?? Decode(156, 1894, 15);
		}

		public static string GetText157()
		{
			// Slot 157 is 2 bytes, at 1909 and 1910.
			return DecodedCache[157] ?? Decode(157, 1909, 2);
		}

		public static string GetText158()
		{
			return DecodedCache[158] ?? Decode(158, 1911, 12);
		}

		public static string GetText159()
		{
			return DecodedCache[159] ?? Decode(159, 1923, 19);
		}

		public static string GetText160()
		{
			// 30 bytes from 1942 end at 1972.
			return DecodedCache[160] ?? Decode(160, 1942, 30);
		}

		public static string GetText161()
		{
			return DecodedCache[161] ?? Decode(161, 1972, 26);
		}

		public static string GetText162()
		{
			return DecodedCache[162] ?? Decode(162, 1998, 21);
		}

		public static string GetText163()
		{
			return DecodedCache[163] ?? Decode(163, 2019, 16);
		}

		public static string GetText164()
		{
			return DecodedCache[164] ?? Decode(164, 2035, 10);
		}

		public static string GetText165()
		{
			// 20 bytes from 2045 end at 2065.
			return DecodedCache[165] ?? Decode(165, 2045, 20);
		}

		public static string GetText166()
		{
			return DecodedCache[166] ?? Decode(166, 2065, 13);
		}

		public static string GetText167()
		{
			return DecodedCache[167] ?? Decode(167, 2078, 29);
		}

		public static string GetText168()
		{
			return DecodedCache[168] ?? Decode(168, 2107, 26);
		}

		public static string GetText169()
		{
			// 34 bytes from 2133 to 2166.
			return DecodedCache[169] ?? Decode(169, 2133, 34);
		}

		public static string GetText170()
		{
			return DecodedCache[170] ?? Decode(170, 2167, 18);
		}

		public static string GetText171()
		{
			return DecodedCache[171] ?? Decode(171, 2185, 12);
		}

		public static string GetText172()
		{
			// 4 bytes, 2197 to 2200.
			return DecodedCache[172] ?? Decode(172, 2197, 4);
		}

		public static string GetText173()
		{
			return DecodedCache[173] ?? Decode(173, 2201, 24);
		}

		public static string GetText174()
		{
			// 28 bytes from 2225 end at 2253.
			return DecodedCache[174] ?? Decode(174, 2225, 28);
		}

		public static string GetText175()
		{
			return DecodedCache[175] ?? Decode(175, 2253, 31);
		}

		public static string GetText176()
		{
			return DecodedCache[176] ?? Decode(176, 2284, 29);
		}

		public static string GetText177()
		{
			// 20 bytes from 2313 end at 2333.
			return DecodedCache[177] ?? Decode(177, 2313, 20);
		}

		public static string GetText178()
		{
			return DecodedCache[178] ?? Decode(178, 2333, 23);
		}

		public static string GetText179()
		{
			return DecodedCache[179] ?? Decode(179, 2356, 32);
		}

		public static string GetText180()
		{
			// 28 bytes from 2388 end at 2416.
			return DecodedCache[180] ?? Decode(180, 2388, 28);
		}

		public static string GetText181()
		{
			return DecodedCache[181] ?? Decode(181, 2416, 13);
		}

		public static string GetText182()
		{
			return DecodedCache[182] ?? Decode(182, 2429, 7);
		}

		public static string GetText183()
		{
			return DecodedCache[183] ?? Decode(183, 2436, 17);
		}

		public static string GetText184()
		{
			return DecodedCache[184] ?? Decode(184, 2453, 8);
		}

		public static string GetText185()
		{
			// 19 bytes from 2461 end at 2480.
			return DecodedCache[185] ?? Decode(185, 2461, 19);
		}

		public static string GetText186()
		{
			return DecodedCache[186] ?? Decode(186, 2480, 15);
		}

		public static string GetText187()
		{
			return DecodedCache[187] ?? Decode(187, 2495, 7);
		}

		public static string GetText188()
		{
			// Slot 188 ends at 2505; slots 189 to 202 have no getter, and GetText203 starts at
			// 2505.
			return DecodedCache[188] ?? Decode(188, 2502, 3);
		}

		public static string GetText203()
		{
			return DecodedCache[203] ?? Decode(203, 2505, 12);
		}

		public static string GetText209()
		{
			// Slots 204 to 208 have no getter; 2505 + 12 = 2517.
			return DecodedCache[209] ?? Decode(209, 2517, 14);
		}

		public static string GetText210()
		{
			return DecodedCache[210] ?? Decode(210, 2531, 4);
		}

		public static string GetText211()
		{
			// A 1-byte slice at 2535. In UTF-8, one byte is a full character only when it is below
			// 0x80; otherwise GetString yields a replacement character.
			return DecodedCache[211] ?? Decode(211, 2535, 1);
		}

		public static string GetText212()
		{
			return DecodedCache[212] ?? Decode(212, 2536, 2);
		}

		public static string GetText213()
		{
			// 36 bytes from 2538 to 2573.
			return DecodedCache[213] ?? Decode(213, 2538, 36);
		}

		public static string GetText220()
		{
			// Slots 214 to 219 have no getter; 2538 + 36 = 2574.
			return DecodedCache[220] ?? Decode(220, 2574, 11);
		}

		public static string GetText228()
		{
			// Slots 221 to 227 have no getter; these 11 bytes run from 2585 to 2595.
			return DecodedCache[228] ?? Decode(228, 2585, 11);
		}

		public static string GetText233()
		{
			return DecodedCache[233] ?? Decode(233, 2596, 10);
		}

		public static string GetText234()
		{
			return DecodedCache[234] ?? Decode(234, 2606, 7);
		}

		public static string GetText255()
		{
			// Index 255 and offset 2613 are unrelated: slot 255 reads bytes 2613 to 2616.
			return DecodedCache[255] ?? Decode(255, 2613, 4);
		}

		public static string GetText256()
		{
			return DecodedCache[256] ?? Decode(256, 2617, 8);
		}

		public static string GetText257()
		{
			return DecodedCache[257] ?? Decode(257, 2625, 12);
		}

		public static string GetText260()
		{
			// Slots 258 and 259 have no getter; 2625 + 12 = 2637.
			return DecodedCache[260] ?? Decode(260, 2637, 9);
		}

		public static string GetText261()
		{
			return DecodedCache[261] ?? Decode(261, 2646, 6);
		}

		public static string GetText274()
		{
			// Slot 274 follows slot 261 in the bytes: 2646 + 6 = 2652.
			return DecodedCache[274] ?? Decode(274, 2652, 14);
		}

		public static string GetText278()
		{
			return DecodedCache[278] ?? Decode(278, 2666, 16);
		}

		public static string GetText280()
		{
			return DecodedCache[280] ?? Decode(280, 2682, 6);
		}

		public static string GetText287()
		{
			return DecodedCache[287] ?? Decode(287, 2688, 13);
		}

		public static string GetText292()
		{
			// Slots 288 to 291 have no getter; 19 bytes from 2701 end at 2720.
			return DecodedCache[292] ?? Decode(292, 2701, 19);
		}

		public static string GetText297()
		{
			return DecodedCache[297] ?? Decode(297, 2720, 15);
		}

		public static string GetText298()
		{
			return DecodedCache[298] ?? Decode(298, 2735, 22);
		}

		public static string GetText299()
		{
			return DecodedCache[299] ?? Decode(299, 2757, 16);
		}

		public static string GetText300()
		{
			// Slots 300 and 301 are single bytes, at 2773 and 2774.
			return DecodedCache[300] ?? Decode(300, 2773, 1);
		}

		public static string GetText301()
		{
			return DecodedCache[301] ?? Decode(301, 2774, 1);
		}

		public static string GetText302()
		{
			return DecodedCache[302] ?? Decode(302, 2775, 17);
		}

		public static string GetText303()
		{
			// 10 bytes from 2792 end at 2802.
			return DecodedCache[303] ?? Decode(303, 2792, 10);
		}

		public static string GetText304()
		{
			return DecodedCache[304] ?? Decode(304, 2802, 6);
		}

		public static string GetText305()
		{
			return DecodedCache[305] ?? Decode(305, 2808, 13);
		}

		public static string GetText306()
		{
			return DecodedCache[306] ?? Decode(306, 2821, 13);
		}

		public static string GetText307()
		{
			return DecodedCache[307] ?? Decode(307, 2834, 16);
		}

		public static string GetText308()
		{
			// 20 bytes from 2850 end at 2870.
			return DecodedCache[308] ?? Decode(308, 2850, 20);
		}

		public static string GetText309()
		{
			return DecodedCache[309] ?? Decode(309, 2870, 9);
		}

		public static string GetText310()
		{
			return DecodedCache[310] ?? Decode(310, 2879, 12);
		}

		public static string GetText311()
		{
			return DecodedCache[311] ?? Decode(311, 2891, 24);
		}

		public static string GetText312()
		{
			// 30 bytes from 2915 to 2944.
			return DecodedCache[312] ?? Decode(312, 2915, 30);
		}

		public static string GetText313()
		{
			return DecodedCache[313] ?? Decode(313, 2945, 11);
		}

		public static string GetText314()
		{
			return DecodedCache[314] ?? Decode(314, 2956, 9);
		}

		public static string GetText330()
		{
			// Slots 315 to 329 have no getter; 2956 + 9 = 2965 carries the chain on.
			return DecodedCache[330] ?? Decode(330, 2965, 15);
		}

		public static string GetText331()
		{
			return DecodedCache[331] ?? Decode(331, 2980, 16);
		}

		public static string GetText332()
		{
			// 11 bytes from 2996 end at 3007.
			return DecodedCache[332] ?? Decode(332, 2996, 11);
		}

		public static string GetText333()
		{
			return DecodedCache[333] ?? Decode(333, 3007, 12);
		}

		public static string GetText334()
		{
			// Slot 334 is followed by slot 336; slot 335 has no getter, and no bytes lie between
			// them, as 3019 + 5 = 3024.
			return DecodedCache[334] ?? Decode(334, 3019, 5);
		}

		public static string GetText336()
		{
			// The last slice: 10 bytes from 3024 end at 3034, the array length, so the slices
			// cover the array exactly. Slot 336 is also the last cache slot.
			return DecodedCache[336] ?? Decode(336, 3024, 10);
		}
	}
}
