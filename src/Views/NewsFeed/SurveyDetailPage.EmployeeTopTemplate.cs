/*
 * Builds the row template for a ranked employee list on the survey page, and resolves the styles
 * and fonts it uses from page or application resources. Each row stacks a label showing the word
 * Top followed by the bound Position, above a display-only input field showing the bound
 * CompleteName. A tap gesture on the whole row carries the row's bound item.
 */
using System;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class SurveyDetailPage : ContentPage
    {
        private DataTemplate CreateEmployeeTopItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout();

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += EmployeeTopTapGestureRecognizer_OnTapped;
                // Binding to "." makes the whole bound row item the command parameter, so the tap
                // handler can tell which row was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                container.GestureRecognizers.Add(tapGesture);

                var positionLabel = new Label
                {
                    FontFamily = FindTemplateResource("Montserrat-Medium") as string,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(8, 0, 0, 0)
                };
                // A dynamic resource, unlike a one-off lookup, keeps the colour in step with later
                // changes to the LabelItemColor resource.
                positionLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                var formattedText = new FormattedString();
                // The translation is resolved once, when each row is created, and is not bound.
                // With Position 3 the label reads the translated Top, a space, then 3.
                formattedText.Spans.Add(new Span { Text = (string)new TranslateExtension { Text = "Top" }.ProvideValue(null) });
                formattedText.Spans.Add(new Span { Text = " " });
                var positionSpan = new Span();
                positionSpan.SetBinding(Span.TextProperty, "Position");
                formattedText.Spans.Add(positionSpan);
                positionLabel.FormattedText = formattedText;
                container.Children.Add(positionLabel);

                var inputLayout = new SfTextInputLayout
                {
                    Style = FindTemplateResource("DynamicFormInputLayoutStyle") as Style
                };

                var iconLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 25,
                    Style = FindTemplateResource("MaterialIcon") as Style,
                    Text = "\uF349"
                };
                inputLayout.LeadingView = iconLabel;

                var nameEntry = new Entry
                {
                    FontSize = 16,
                    Margin = new Thickness(0, 0, 0, 5),
                    MaxLength = 100
                };
                nameEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
                nameEntry.Placeholder = (string)new TranslateExtension { Text = "Search" }.ProvideValue(null);
                nameEntry.SetBinding(Entry.TextProperty, "CompleteName");
                // Read-only and disabled together make the field display-only, so it shows the
                // name but takes no typing.
                nameEntry.IsReadOnly = true;
                nameEntry.IsEnabled = false;

                // The Normal and Disabled states set the same text colour, so the disabled field
                // keeps LabelItemColor and does not look greyed out.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("LabelItemColor") });
                commonStates.States.Add(normalState);
                var disabledState = new VisualState { Name = "Disabled" };
                disabledState.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("LabelItemColor") });
                commonStates.States.Add(disabledState);
                VisualStateManager.GetVisualStateGroups(nameEntry).Add(commonStates);

                inputLayout.InputView = nameEntry;
                container.Children.Add(inputLayout);

                return container;
            });
        }

        /// <summary>
        /// Checks the page's own resources first, then the application's, so a page key hides an
        /// application key with the same name. Returns null when neither has the key.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
