/*
 * Converter that builds a "training - content" label from a statistics row.
 */
using System;
using System.Globalization;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Statistics;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class TrainingNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Tries HistoricScoreModel first, then PercentTrainingCompletedViewModel. For example,
            // TrainingName "Safety" with ContentName "Ladders" gives "Safety - Ladders".
            switch (value)
            {
                case HistoricScoreModel score:
                    return $"{score.TrainingName} - {score.ContentName}";
                case PercentTrainingCompletedViewModel stat:
                    return $"{stat.TrainingName} - {stat.ContentName}";
                // Null or any other type gives null. A null name inside a matched model shows as
                // empty text, leaving " - Ladders".
                default:
                    return null;
            }
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
