/*
 * Builds the row template for a single-choice option list on the survey page and handles taps on
 * its rows. Each row is a two-column grid: two icon labels share column 0, with visibility bound
 * to IsChecked (one negated), and the option text sits in column 1. Tapping a row clears IsChecked
 * on every sibling row's view model, then checks the tapped one. The tap handler depends on child
 * order: index 0 is the unchecked icon and index 1 the checked icon.
 */
using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.NewsFeed;
using Xamarin.Forms;
using XamForms.HtmlLabel;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class SurveyDetailPage : ContentPage
    {
        /// <summary>
        /// The factory runs once per item, so each row gets its own grid, labels and tap
        /// recognizer.
        /// </summary>
        DataTemplate CreateRadioButtonListItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // 25 units matches the icon labels' WidthRequest; column 1 takes the rest.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += RadioButtonList_OnTapped;
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                // Added first, so it becomes Children[0], which the tap handler treats as the
                // unchecked icon.
                var notCheckedLabel = new Label
                {
                    FontSize = 25,
                    WidthRequest = 25,
                    Style = (Style)FindStaticResource("FontAwesomeIconRegular"),
                    Text = "\uF111",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(notCheckedLabel, 0);
                notCheckedLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsChecked", converter: (IValueConverter)FindStaticResource("NegateBooleanConverter")));
                notCheckedLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                grid.Children.Add(notCheckedLabel);

                // Added second, so it becomes Children[1]; its binding is the opposite of the
                // first label's, so only one icon shows at a time.
                var checkedLabel = new Label
                {
                    FontSize = 25,
                    WidthRequest = 25,
                    Style = (Style)FindStaticResource("FontAwesomeIconRegular"),
                    Text = "\uF192",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(checkedLabel, 0);
                checkedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsChecked"));
                checkedLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                grid.Children.Add(checkedLabel);

                var textLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Montserrat-Medium"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(textLabel, 1);
                textLabel.SetBinding(Label.TextProperty, new Binding("LabelToDisplay"));
                textLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                grid.Children.Add(textLabel);

                return grid;
            });
        }

        object FindStaticResource(string key)
        {
            // The page dictionary is checked first, falling back to the application dictionary,
            // whose indexer throws if the key is in neither.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        void RadioButtonList_OnTapped(object sender, EventArgs e)
        {
            var horizontalStackLayout = (Grid)sender;
            // Both labels inherit the grid's binding context, so these usually reference the same
            // option view model.
            var checkBoxNotCheckedBinding = horizontalStackLayout.Children[0].BindingContext;
            var checkBoxCheckedBinding = horizontalStackLayout.Children[1].BindingContext;

            var notChecked = checkBoxNotCheckedBinding as SurveyQuestionOptionCreateViewModel;
            var Checked = checkBoxCheckedBinding as SurveyQuestionOptionCreateViewModel;

            var stackLayout = (Layout<View>)horizontalStackLayout.Parent;

            // Resets every row, including the tapped one, setting icon visibility directly as well
            // as IsChecked.
            foreach (var opt in stackLayout.Children)
            {
                var option = opt as Grid;

                var notChecked1 = ((SurveyQuestionOptionCreateViewModel)option.BindingContext).IsChecked = false;

                var NotIsVisible = option.Children[1] as Label;
                var NotIsNotVisible = option.Children[0] as Label;

                NotIsVisible.IsVisible = false;
                NotIsNotVisible.IsVisible = true;
            }
            // The tapped option is marked last; when both references are the same object, the
            // final value is true.
            notChecked.IsChecked = false;
            Checked.IsChecked = true;

            var deepNotChecked1 = horizontalStackLayout.Children[0] as Label;
            var deepChecked1 = horizontalStackLayout.Children[1] as Label;

            // Setting visibility directly updates the icons without relying on a change
            // notification from IsChecked.
            deepNotChecked1.IsVisible = false;
            deepChecked1.IsVisible = true;
        }

    }
}
