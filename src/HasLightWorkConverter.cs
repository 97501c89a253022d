/*
 * Binding converter that turns a WorkerModel into a bool from its light-work start date key.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Vrai si le travailleur a des travaux légers.
    public class HasLightWorkConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a WorkerModel gives false; otherwise only
            // LightWorkDateKeyStart.HasValue decides.
            return value is WorkerModel worker && worker.LightWorkDateKeyStart.HasValue;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
