/*
 * Maps a bound value to true only when it is a string with at least one character; converting back
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QrScanner.Views.Converters
{
    public sealed class StringNullOrEmptyBoolConverter : IValueConverter
    {
        /// <summary>
        /// Null, an empty string and any non-string value, such as a number, all give false rather
        /// than throwing.
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => value is string text && !string.IsNullOrEmpty(text);

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => throw new System.NotImplementedException();
    }
}
