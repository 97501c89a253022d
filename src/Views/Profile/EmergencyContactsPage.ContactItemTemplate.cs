/*
 * Builds the visual tree for one emergency-contact entry in code: a centered name, an italic
 * relationship line, three phone rows and a divider. LoadDataTemplate assembles the layout and
 * calls CreatePhoneRow once per phone property. Both methods get fonts, styles and the converter
 * through FindResource, which searches parentValues before the application's resources. None of
 * the bindings set a source, so they resolve against whatever binding context the returned root
 * receives.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class EmergencyContactsPage
    {
        private sealed partial class ContactItemTemplate
        {
            /// <summary>
            /// Searched in array order, and only entries that are VisualElements are checked; when
            /// null, only application resources are used.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var root = new StackLayout();
                var details = new StackLayout();

                var nameLabel = new Label();
                nameLabel.FontSize = 20;
                // A missing key gives null, which casts cleanly and leaves the default font; a
                // resource of another type would throw InvalidCastException here.
                nameLabel.FontFamily = (string)FindResource("Montserrat-SemiBold");
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                var nameText = new FormattedString();
                var firstNameSpan = new Span();
                firstNameSpan.SetBinding(Span.TextProperty, new Binding("FirstName"));
                nameText.Spans.Add(firstNameSpan);
                // The fixed space always appears, so an empty FirstName leaves the name starting
                // with a space.
                nameText.Spans.Add(new Span { Text = " " });
                var lastNameSpan = new Span();
                lastNameSpan.SetBinding(Span.TextProperty, new Binding("LastName"));
                nameText.Spans.Add(lastNameSpan);
                nameLabel.FormattedText = nameText;
                details.Children.Add(nameLabel);

                var relationLabel = new Label();
                relationLabel.FontSize = 14;
                relationLabel.FontFamily = (string)FindResource("Montserrat-Medium");
                relationLabel.HorizontalTextAlignment = TextAlignment.Center;
                var relationText = new FormattedString();
                var relationCaption = new Span();
                // The caption is translated once, when the template is built, unlike the bound
                // value span below.
                relationCaption.Text = (string)new TranslateExtension { Text = "RelationShip" }.ProvideValue(null);
                relationCaption.FontAttributes = FontAttributes.Italic;
                relationText.Spans.Add(relationCaption);
                relationText.Spans.Add(new Span { Text = ": ", FontAttributes = FontAttributes.Italic });
                var relationValue = new Span();
                relationValue.SetBinding(Span.TextProperty, new Binding("RelationShip"));
                relationValue.FontAttributes = FontAttributes.Italic;
                relationText.Spans.Add(relationValue);
                relationLabel.FormattedText = relationText;
                details.Children.Add(relationLabel);

                // Each row binds its own visibility, so a contact with only some numbers shows
                // only those rows.
                details.Children.Add(CreatePhoneRow("HomePhone", "\uF3F2"));
                details.Children.Add(CreatePhoneRow("CellPhone", "\uF11E"));
                details.Children.Add(CreatePhoneRow("OtherPhone", "\uF602"));

                root.Children.Add(details);

                var divider = new BoxView();
                divider.Style = (Style)FindResource("BoxViewStyle");
                root.Children.Add(divider);

                return root;
            }

            /// <summary>
            /// The same path drives both the row's visibility and the number's text, so they always
            /// follow one property.
            /// </summary>
            private Grid CreatePhoneRow(string path, string icon)
            {
                var row = new Grid();
                row.HorizontalOptions = LayoutOptions.Center;
                row.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(path, converter: (IValueConverter)FindResource("StringVisibleNotEmptyConverter")));
                // The icon column is fixed at 20 units and the number column sizes to its text;
                // the centered grid keeps each row only as wide as its content.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var iconLabel = new Label();
                Grid.SetColumn(iconLabel, 0);
                iconLabel.FontSize = 25;
                iconLabel.Style = (Style)FindResource("MaterialIcon");
                iconLabel.Text = icon;
                row.Children.Add(iconLabel);

                var numberLabel = new Label();
                Grid.SetColumn(numberLabel, 1);
                numberLabel.SetBinding(Label.TextProperty, new Binding(path));
                numberLabel.FontSize = 18;
                row.Children.Add(numberLabel);

                return row;
            }

            /// <summary>
            /// The first match wins: a key defined on a parent element overrides the same key in
            /// application resources, and a key found nowhere yields null.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;

                return null;
            }
        }
    }
}
