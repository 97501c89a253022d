/*
 * Display converter that puts a localized placeholder in place of missing role text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Le rôle, ou « aucun rôle » traduit quand il est vide.
    public class StringNoRoleIfEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The placeholder comes from the NoRole resource in Properties.Resources.Culture, not
            // from the converter's culture argument. Non-string values also get it, because the as
            // cast turns them into null.
            return string.IsNullOrEmpty(value as string) ? Properties.Resources.ResourceManager.GetString("NoRole", Properties.Resources.Culture) : value;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
