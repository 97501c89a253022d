/*
 * Builds the template for an absence popup: a padded vertical stack holding a two-column grid of
 * start and end date captions beside their values, followed by a reason caption and the reason
 * text. The three value labels are left empty here and are registered by name on the stack, so
 * other code can find and fill them on each instance.
 */
using Pelberia.Mobile.Services;
using Pelberia.Mobile.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace Pelberia.Mobile.Controls.Workers

{
    public partial class WorkersList : ContentView
    {
        DataTemplate LoadAbsencePopupTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every popup gets
            // its own fresh set of views.
            return new DataTemplate(() =>
            {
                StackLayout frame = new StackLayout { Padding = 10 };

                // The font families are read from this view's resource dictionary and cast to
                // string.
                Label lblStartDate = new Label { Text = Translate("StartDate"), FontFamily = (string)Resources["Montserrat-SemiBold"], FontSize = 16 };
                Label lblStartDateValue = new Label { FontFamily = (string)Resources["Montserrat-Regular"], FontSize = 16, HorizontalTextAlignment = TextAlignment.End, StyleId = "lblStartDateValue" };
                Label lblEndDate = new Label { Text = Translate("EndDate"), FontFamily = (string)Resources["Montserrat-SemiBold"], FontSize = 16 };
                Label lblEndDateValue = new Label { FontFamily = (string)Resources["Montserrat-Regular"], FontSize = 16, HorizontalTextAlignment = TextAlignment.End, StyleId = "lblEndDateValue" };
                Label lblReason = new Label { Text = Translate("Reason"), FontFamily = (string)Resources["Montserrat-SemiBold"], FontSize = 16 };
                Label lblReasonAbsence = new Label { StyleId = "lblReasonAbsence" };

                // A dynamic resource, unlike a plain assignment, keeps every label's text color
                // tracking later changes to that resource.
                foreach (Label label in new[] { lblStartDate, lblStartDateValue, lblEndDate, lblEndDateValue, lblReason, lblReasonAbsence })
                    label.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

                // Each child entry is view, column, row; for example, lblEndDateValue at 1, 1 sits
                // in the right column of the second row, beside its caption.
                frame.Children.Add(new Grid
                {
                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = GridLength.Star },
                                        new ColumnDefinition { Width = GridLength.Star },
                                    },
                    RowDefinitions =
                                    {
                                        new RowDefinition(),
                                        new RowDefinition(),
                                    },
                    Children =
                                    {
                                        { lblStartDate, 0, 0 },
                                        { lblStartDateValue, 1, 0 },
                                        { lblEndDate, 0, 1 },
                                        { lblEndDateValue, 1, 1 },
                                    },
                });
                // The reason caption and text are stacked below the grid, so they span the full
                // width.
                frame.Children.Add(lblReason);
                frame.Children.Add(lblReasonAbsence);

                // A new scope per instance keeps the same three names from colliding across
                // popups.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(frame, nameScope);
                ((INameScope)nameScope).RegisterName("lblStartDateValue", lblStartDateValue);
                ((INameScope)nameScope).RegisterName("lblEndDateValue", lblEndDateValue);
                ((INameScope)nameScope).RegisterName("lblReasonAbsence", lblReasonAbsence);

                return frame;
            });
        }
    }
}
