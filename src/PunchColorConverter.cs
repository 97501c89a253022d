/*
 * Computes a punch control's text colour from the same four-value binding and "1"/other parameter
 * as PunchBackgroundColorConverter, with identical flag rules. A flagged punch-in while
 * CurrentIsIn is true returns OkTextColor. A flagged punch-out while CurrentIsIn is false returns
 * PelberiaColor. Every other valid case returns PunchDisabledColor, each as a hex string. Input of
 * the wrong shape gives Color.Transparent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PunchColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 4 || !(values[0] is PunchModel punchModel) || !(values[1] is bool isMultiSolvafen) || !(values[3] is List<SolvafenProjectInfosModel> solvafenProjects) || !(parameter is string paramString))
            {
                return Color.Transparent;
            }

            // The cast accepts only a boxed int or null; null means no project is selected.
            var selectedSolvafenId = (int?)values[2];
            bool isDisabled = false;
            if (paramString == "1") // Punch In
            {
                if (isMultiSolvafen)
                {
                    if (solvafenProjects != null && solvafenProjects.Count > 0)
                    {
                        if (!selectedSolvafenId.HasValue)
                        {
                            // Every project needs a slot holding both Start and End, or the flag
                            // is set. Null TimeSlots makes every slot missing.
                            if (!solvafenProjects.TrueForAll(x => punchModel.TimeSlots?.ToList().Find(y => y.SolvafenId == x.SolvafenId) is var timeSlot && timeSlot?.Start != null && timeSlot?.End != null))
                            {
                                isDisabled = true;
                            }
                        }
                        else
                        {
                            TimeSlotModel timeSlot = punchModel.TimeSlots?.ToList().Find(x => x.SolvafenId == selectedSolvafenId);
                            // Set when the selected project has no slot, or a slot with neither
                            // time.
                            if (timeSlot == null || (timeSlot.Start == null && timeSlot.End == null))
                            {
                                isDisabled = true;
                            }
                        }
                    }
                    else
                    {
                        // Set for an empty, non-null TimeSlots when no project list exists.
                        isDisabled = punchModel.TimeSlots != null && punchModel.TimeSlots.Count == 0;
                    }
                }
                else
                {
                    // Set below four slots. E.g. two slots set it and four don't.
                    isDisabled = punchModel.TimeSlots != null && punchModel.TimeSlots.Count < 4;
                }
                // The OK colour requires both the flag and the in state.
                if (punchModel.CurrentIsIn && isDisabled)
                {
                    return ((Color)Application.Current.Resources["OkTextColor"]).ToHex();
                }

                return ((Color)Application.Current.Resources["PunchDisabledColor"]).ToHex();
            }
            else                // Punch Out
            {
                if (isMultiSolvafen)
                {
                    if (solvafenProjects != null && solvafenProjects.Count > 0)
                    {
                        if (selectedSolvafenId != null && selectedSolvafenId > 0)
                        {
                            TimeSlotModel timeSlot = punchModel.TimeSlots?.ToList().Find(x => x.SolvafenId == selectedSolvafenId);
                            // Set when the selected slot is open, with Start and no End; no
                            // selection or id 0 skips it.
                            if (timeSlot?.Start != null && timeSlot.End == null)
                            {
                                isDisabled = true;
                            }
                        }
                    }
                    else
                    {
                        // Only exactly one slot is examined; any other count leaves the flag
                        // false.
                        if (punchModel.TimeSlots != null && punchModel.TimeSlots.Count == 1)
                        {
                            if (punchModel.TimeSlots[0].Start != null && punchModel.TimeSlots[0].End == null)
                            {
                                isDisabled = true;
                            }
                        }
                    }
                }
                else // Single-Solvafen Project
                {
                    // Looks only at the last slot's End, ignoring its Start.
                    isDisabled = punchModel.TimeSlots != null && punchModel.TimeSlots.Count > 0 && punchModel.TimeSlots[punchModel.TimeSlots.Count - 1].End == null;
                }

                // The Pelberia colour requires both the flag and the out state.
                if (!punchModel.CurrentIsIn && isDisabled)
                {
                    return ((Color)Application.Current.Resources["PelberiaColor"]).ToHex();
                }

                return ((Color)Application.Current.Resources["PunchDisabledColor"]).ToHex();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
