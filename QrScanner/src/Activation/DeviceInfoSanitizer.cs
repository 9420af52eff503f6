/*
 * Cuts strings down to a maximum length, returning null or already short strings unchanged.
 */
namespace Activation
{
    internal static class DeviceInfoSanitizer
    {
        public static string Truncate( this string value, int maxLength )
        {
            if ( value == null || value.Length <= maxLength )
            {
                return value;
            }

            // Keeps the first maxLength characters, so "abcdef" with 4 gives "abcd".
            return value.Substring( 0, maxLength );
        }
    }
}
