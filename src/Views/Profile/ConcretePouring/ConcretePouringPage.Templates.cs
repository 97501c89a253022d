/*
 * Supplies the template loaders for this page and builds, in code, the view for a selected
 * concrete pouring. Each loader holds the page as root and forwards to one of its template
 * methods. The selected-pouring loader stacks a card bound to SelectedConcretePouring above a
 * bindable list of its Details. CreateDetailRow renders each detail as a three-column grid of
 * description, orientation icon and value. The icon's text, colors, border and background all come
 * from converters looked up by key in the page resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage
    {
        // Chargeurs des gabarits qu'attend l'InitializeComponent écrit en C#.
        private sealed class ActionsPopupTemplate
        {
            internal object[] parentValues;
            internal ConcretePouringPage root;
            /// <summary>
            /// CreateContent builds a new root view from the template on each call.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateActionsTemplate().CreateContent();
        }

        private sealed class CalendarPopupTemplate
        {
            internal object[] parentValues;
            internal ConcretePouringPage root;
            internal object LoadDataTemplate() => root.CreateCalendarTemplate().CreateContent();
        }

        private sealed class ConcretePouringItemTemplate
        {
            internal object[] parentValues;
            internal ConcretePouringPage root;
            internal object LoadDataTemplate() => root.LoadConcretePouringDayTemplate();
        }

        // Coulée choisie: sa fiche puis ses détails (description, orientation, valeur).
        private sealed class SelectedConcretePouringTemplate
        {
            internal object[] parentValues;
            internal ConcretePouringPage root;

            internal object LoadDataTemplate()
            {
                var card = root.LoadConcretePouringTemplate();
                // Pointing the card's binding context at SelectedConcretePouring makes its own
                // bindings read from the selected item rather than from the inherited context.
                card.SetBinding(BindingContextProperty, "SelectedConcretePouring");
                var details = new StackLayout { Padding = new Thickness(10) };
                // The path goes through SelectedConcretePouring, so the list follows the
                // selection; a null selection leaves it empty.
                details.SetBinding(BindableLayout.ItemsSourceProperty, "SelectedConcretePouring.Details");
                // Each detail item gets its own row from CreateDetailRow, bound to that item.
                BindableLayout.SetItemTemplate(details, new DataTemplate(root.CreateDetailRow));
                // The ScrollView lets a long details list scroll below the card.
                return new ScrollView { Content = new StackLayout { Children = { card, details } } };
            }
        }

        private View CreateDetailRow()
        {
            // Description takes 2.5 star, the icon a fixed 25 units and the value 1 star; for
            // example, with 140 units left after the icon, the description gets 100 and the value
            // 40.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(25) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            var description = CreateDetailLabel("Description", TextAlignment.Start);
            // Word wrap lets a long description make the row taller instead of being cut off.
            description.LineBreakMode = LineBreakMode.WordWrap;
            grid.Children.Add(description, 0, 0);

            var icon = new Label { Style = FindStyle("FontPelberia"), FontSize = 12, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            // All four icon bindings read Orientation; a converter key missing from the page
            // resources throws when the row is built.
            icon.SetBinding(Label.TextColorProperty, new Binding("Orientation", converter: (IValueConverter)Resources["ConcretePouringIconColorConverter"]));
            icon.SetBinding(Label.TextProperty, new Binding("Orientation", converter: (IValueConverter)Resources["ConcretePouringIconTextConverter"]));
            // A 20 by 20 frame with a corner radius of 10 makes the icon's background round.
            var iconFrame = new PancakeView { CornerRadius = 10, HeightRequest = 20, WidthRequest = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Content = icon };
            iconFrame.SetBinding(PancakeView.BorderProperty, new Binding("Orientation", converter: (IValueConverter)Resources["ConcretePouringIconBorderConverter"]));
            iconFrame.SetBinding(BackgroundColorProperty, new Binding("Orientation", converter: (IValueConverter)Resources["ConcretePouringIconBackgroundColorConverter"]));
            grid.Children.Add(iconFrame, 1, 0);

            grid.Children.Add(CreateDetailLabel("DetailValue", TextAlignment.End), 2, 0);
            return grid;
        }

        private Label CreateDetailLabel(string path, TextAlignment alignment)
        {
            // The style comes from FindStyle and the font from the application resources, and the
            // cast expects that font entry to be a string.
            var label = new Label { Style = FindStyle("ConcretePopupInfoValue"), FontFamily = (string)Application.Current.Resources["Montserrat-Medium"], VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = alignment };
            // The path is bound against the detail item, such as Description or DetailValue.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
