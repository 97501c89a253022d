/*
 * Builds a template that shows an item's Note as HTML on a white, padded label inside a scroll
 * view.
 */
using Pelberia.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.HtmlLabel;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    public partial class ScheduleView : ContentView
    {
        private static DataTemplate CreateNoteTemplate()
        {
            // The factory runs for each instantiated item, so every item gets its own label and
            // scroll view.
            return new DataTemplate(() =>
            {
                var noteLabel = new HtmlLabel
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10)
                };
                noteLabel.SetBinding(Label.TextProperty, "Note");

                return new ScrollView
                {
                    Content = noteLabel
                };
            });
        }
    }

}
