/*
 * Turns a bound System.Uri into a Xamarin.Forms ImageSource loaded from that address; converting
 * back throws NotImplementedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QrScanner.Views.Converters
{
    public sealed class UriToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Null passes through as null, so the target gets no source, while any non-null value that
        /// is not a Uri throws InvalidOperationException.
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => value != null
            ? value is System.Uri uri
                ? ImageSource.FromUri(uri)
                : throw new System.InvalidOperationException()
            : null;

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => throw new System.NotImplementedException();
    }
}
