/*
 * Builds the item template for the employee top list, where each item shows a heading like "Top 3"
 * and a read-only, search-styled input that displays the item's CompleteName. Tapping anywhere on
 * an item calls EmployeeTopTapGestureRecognizer_OnTapped with the bound item as the command
 * parameter. Translate supplies the localized "Top" and "Search" texts.
 */
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class EventDetail : ContentPage
    {
        /// <summary>
        /// The factory lambda runs each time the template is inflated, so every item gets its own
        /// gesture recognizer, labels and entry.
        /// </summary>
        private DataTemplate CreateEmployeeTopTemplate()
        {
            return new DataTemplate(() =>
            {
                var layoutEmployee = new StackLayout();

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += EmployeeTopTapGestureRecognizer_OnTapped;
                // The "." path binds the whole item, so the tap handler can reach the tapped
                // employee through the recognizer's CommandParameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layoutEmployee.GestureRecognizers.Add(tapGesture);

                var spanPosition = new Span();
                // Only this last span is bound, and the two spans before it are fixed, so if "Top"
                // translates unchanged, Position 3 renders as "Top 3".
                spanPosition.SetBinding(Span.TextProperty, new Binding("Position"));

                var textUserName = new Label
                {
                    FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(8, 0, 0, 0),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span { Text = Translate("Top") },
                            new Span { Text = " " },
                            spanPosition
                        }
                    }
                };
                // A dynamic resource rather than a fixed colour means the text colour follows any
                // runtime change to the LabelItemColor resource.
                textUserName.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                layoutEmployee.Children.Add(textUserName);

                var searchEntryLayout = new SfTextInputLayout { Style = (Style)Application.Current.Resources["DynamicFormInputLayoutStyle"] };

                searchEntryLayout.LeadingView = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 25,
                    Style = (Style)Application.Current.Resources["MaterialIcon"],
                    Text = "\uF349"
                };

                // The entry is display-only: it is read-only and disabled, and its text comes from
                // the CompleteName binding below.
                var searchEntry = new Entry
                {
                    FontSize = 16,
                    Margin = new Thickness(0, 0, 0, 5),
                    MaxLength = 100,
                    Placeholder = Translate("Search"),
                    IsReadOnly = true,
                    IsEnabled = false,
                };
                searchEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");

                searchEntry.SetBinding(Entry.TextProperty, new Binding("CompleteName"));

                // Because the entry is always disabled, it would otherwise show the Disabled
                // state's default text colour, so both states set the same LabelItemColor.
                VisualStateManager.GetVisualStateGroups(searchEntry).Add(new VisualStateGroup
                {
                    Name = "CommonStates",
                    States =
                    {
                        new VisualState
                        {
                            Name = "Normal",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = Entry.TextColorProperty,
                                    Value = new Xamarin.Forms.Internals.DynamicResource("LabelItemColor")
                                }
                            }
                        },
                        new VisualState
                        {
                            Name = "Disabled",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = Entry.TextColorProperty,
                                    Value = new Xamarin.Forms.Internals.DynamicResource("LabelItemColor")
                                }
                            }
                        }
                    }
                });

                searchEntryLayout.InputView = searchEntry;

                layoutEmployee.Children.Add(searchEntryLayout);

                return layoutEmployee;
            });
        }

        private static string Translate(string key)
        {
            // The extension is built in code and ProvideValue is called with a null service
            // provider, and its result is cast to string, so the text is resolved once, when the
            // template content is created.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
