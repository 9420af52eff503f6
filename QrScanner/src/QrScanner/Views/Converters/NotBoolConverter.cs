/*
 * Inverts a bool for Xamarin.Forms bindings, one way only, since ConvertBack throws
 * NotImplementedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QrScanner.Views.Converters
{
    public sealed class NotBoolConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        )
        {
            if (value is bool boolVal) return !boolVal;
            // Any non-bool input, null included, throws here instead of falling back to a default,
            // so the source property must be a bool.
            throw new InvalidOperationException();
        }
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => throw new System.NotImplementedException();
    }
}
