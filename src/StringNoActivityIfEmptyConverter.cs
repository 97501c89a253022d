/*
 * Display converter that puts a localized placeholder in place of missing activity text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // L'activité, ou « aucune activité » traduit quand elle est vide.
    public class StringNoActivityIfEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The placeholder comes from the NoActivity resource in Properties.Resources.Culture,
            // not from the converter's culture argument. Non-string values also get it, because
            // the as cast turns them into null.
            return string.IsNullOrEmpty(value as string) ? Properties.Resources.ResourceManager.GetString("NoActivity", Properties.Resources.Culture) : value;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
