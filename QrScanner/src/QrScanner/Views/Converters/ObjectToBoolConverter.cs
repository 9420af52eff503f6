/*
 * Turns any bound value into a bool that is true when the value is non-null; converting back
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QrScanner.Views.Converters
{
    public sealed class ObjectToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Zero, false and an empty string still give true, since only a null reference is tested.
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => value != null;

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => throw new System.NotImplementedException();
    }
}
