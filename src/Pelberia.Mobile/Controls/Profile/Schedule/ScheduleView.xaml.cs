using Pelberia.Mobile.Controller;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Utils.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.HtmlLabel;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleView : ContentView
    {
        public ScheduleView()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateNoteTemplate()
        {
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
