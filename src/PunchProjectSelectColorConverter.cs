/*
 * Colours the project selector from the PunchModel, the selected Solvafen id and the project list.
 * It returns LabelItemColor as hex when selection is allowed, and Color.Gray otherwise, including
 * for malformed input or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PunchProjectSelectColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 3 || !(values[0] is PunchModel punchModel) || !(values[2] is List<SolvafenProjectInfosModel> solvafenProjects))
            {
                return Color.Gray;
            }

            var selectedSolvafenId = (int?)values[1];
            bool isEnabled = false;

            if (solvafenProjects != null && solvafenProjects.Count > 0)
            {
                // Gray when no project has an incomplete slot, where incomplete means a missing
                // slot or a missing Start or End; null TimeSlots makes every project incomplete.
                if (!solvafenProjects.Exists(x => punchModel.TimeSlots?.ToList().Find(y => y.SolvafenId == x.SolvafenId) is var slot && (slot?.Start == null || slot?.End == null)))
                {
                       return Color.Gray;
                }
                TimeSlotModel timeSlot = punchModel.TimeSlots?.ToList().Find(x => x.SolvafenId == selectedSolvafenId);
                // Allowed when the selected project has no slot, or its Start and End are both set
                // or both unset. E.g. projects A closed and B open: selecting A allows, selecting
                // B gives Gray.
                isEnabled = timeSlot == null || timeSlot.Start.HasValue == timeSlot.End.HasValue;

            }

            if (!isEnabled)
            {
                return Color.Gray;
            }

            return ((Color)Application.Current.Resources["LabelItemColor"]).ToHex();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
