/*
 * A StackLayout whose children are rebuilt as one label per person each time UsersBirthday
 * changes.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile.Controls.NewsFeed
{
    // Liste des employés fêtés cette semaine (fil d'anniversaire).
    public class BirthdayView : StackLayout
    {
        /// <summary>
        /// Each change clears the view and rebuilds it, so old labels never linger; a null array
        /// leaves the view empty.
        /// </summary>
        public static readonly BindableProperty UsersBirthdayProperty = BindableProperty.Create(nameof(UsersBirthday), typeof(BirthdayModel[]), typeof(BirthdayView), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var view = (BirthdayView)bindable;
            view.Children.Clear();
            foreach (var user in (BirthdayModel[])newValue ?? new BirthdayModel[0])
            {
                // Only CompleteName is shown; the picture fields are ignored here.
                view.Children.Add(new Label { Text = user.CompleteName });
            }
        });

        public BirthdayModel[] UsersBirthday
        {
            get => (BirthdayModel[])GetValue(UsersBirthdayProperty);
            set => SetValue(UsersBirthdayProperty, value);
        }
    }
}
