/*
 * Turns a completion flag into localized text. True gives the completed caption and false gives
 * the pending caption.
 */
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class HistoricCompleteTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is bool)
            { 
                if(!(bool)value)
                { 
                    return Resources.PendingTransaction;
                }
                else
                {
                    return Resources.TransactionCompleted;
                }
            }
            else
            {
                // Null and any non-bool value give an empty string, so nothing is displayed for
                // missing data.
                return string.Empty;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
