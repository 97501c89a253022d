/*
 * Chooses which title to show for a ProfileTestViewModel: the post name when the job category is
 * administration, and the job name otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class JobOrPostDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ProfileTestViewModel typed)
            {
                if (string.IsNullOrEmpty(typed.JobCategory))
                {
                    return string.Empty;
                }

                // The comparison ignores case, so "Administration" also selects PostName. A null
                // or empty category, or any other bound type, gives an empty string.
                if (typed.JobCategory.Equals("administration", StringComparison.InvariantCultureIgnoreCase))
                {
                    return typed.PostName;
                }

                return typed.JobName;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
