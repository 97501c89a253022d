/*
 * Builds, in code, the card for each hours entry awaiting approval, along with small helpers for
 * its parts. The loader gets its converters and fonts through the page's FindStaticResource, binds
 * the background and a warning label to the whole item, and stacks name, role, activity, times,
 * transport, absence and three buttons. Each button carries the item's Id as its CommandParameter
 * and calls one of the page's click handlers.
 */
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile.HoursWorkedApprobation
{
    public partial class HoursWorkedApprobationPage
    {
        private SfPicker reasonPicker;

        // Fiche d'heures à approuver: employé, rôle, activité, heures, transport, raison d'absence, avertissements SOLVAFEN et boutons.
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal HoursWorkedApprobationPage root;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout { Padding = 10 };
                // Binding to "." passes the whole item to the converter, so the background can
                // depend on several fields at once.
                layout.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", converter: Converter("SOLVAFENRulesBackgroundColorConverter")));

                var name = new Label { FontFamily = (string)root.FindStaticResource("Montserrat-Bold") };
                // The name line joins first name, a space, last name, a dash and employee number;
                // for example, A, B and 7 give "A B - 7".
                name.FormattedText = new FormattedString { Spans = { Bound("FirstName"), new Span { Text = " " }, Bound("LastName"), new Span { Text = " - " }, Bound("EmployeeNumber") } };
                layout.Children.Add(name);

                // Role and activity each pass through their own named converter before display.
                layout.Children.Add(Line("ConstructionRoleName", "StringNoRoleIfEmptyConverter"));
                layout.Children.Add(Line("ActivityName", "StringNoActivityIfEmptyConverter"));
                // Two time lines, morning start and end and then afternoon, each shaped by the
                // same time converter.
                layout.Children.Add(Times("TimeStartAM", "TimeEndAM"));
                layout.Children.Add(Times("TimeStartPM", "TimeEndPM"));
                layout.Children.Add(Line("TransportTimeGainStr", "TimeTransportDisplayConverter"));

                var absence = Line("AbsenceReasonDescription");
                // The absence line shows only when IsAbsence is true.
                absence.SetBinding(VisualElement.IsVisibleProperty, "IsAbsence");
                layout.Children.Add(absence);

                var warning = new Label { FontAttributes = FontAttributes.Bold };
                // Both the warning text and its visibility come from converters applied to the
                // whole item.
                warning.SetBinding(Label.TextProperty, new Binding(".", converter: Converter("SOLVAFENRulesLabelConverter")));
                warning.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: Converter("SOLVAFENRulesVisibleConverter")));
                layout.Children.Add(warning);

                var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
                // The buttons appear in the order Absence, Modify, Approve, each with a translated
                // label.
                buttons.Children.Add(Button("Absence", root.BtnAbsence_OnClicked));
                buttons.Children.Add(Button("Modify", root.Update_OnClicked));
                buttons.Children.Add(Button("Approve", root.BtnApprove_OnClicked));
                layout.Children.Add(buttons);
                return layout;
            }

            /// <summary>
            /// Casts whatever FindStaticResource returns, so a resource that is not an
            /// IValueConverter throws InvalidCastException.
            /// </summary>
            private IValueConverter Converter(string key) => (IValueConverter)root.FindStaticResource(key);

            private Label Line(string path, string converterKey = null)
            {
                var label = new Label();
                // Without a converter key the label gets a plain binding with a null converter.
                label.SetBinding(Label.TextProperty, new Binding(path, converter: converterKey == null ? null : Converter(converterKey)));
                // As a dynamic resource, the color follows later changes to LabelItemColor.
                label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                return label;
            }

            /// <summary>
            /// Builds one bound span; a null converter shows the raw value.
            /// </summary>
            private static Span Bound(string path, IValueConverter converter = null)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, new Binding(path, converter: converter));
                return span;
            }

            private Label Times(string start, string end)
            {
                // One converter instance serves both spans.
                var time = Converter("ApprobationTimeDisplayConverter");
                var label = new Label { FormattedText = new FormattedString { Spans = { Bound(start, time), new Span { Text = " - " }, Bound(end, time) } } };
                label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                return label;
            }

            private static SfButton Button(string textKey, System.EventHandler clicked)
            {
                // The text is translated once at creation; the label is white on the PelberiaColor
                // dynamic resource.
                var button = new SfButton { Text = Translate(textKey), CornerRadius = new Thickness(10), TextColor = Color.White };
                button.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
                // CommandParameter carries the item's Id, which the click handlers can read from
                // the sending button.
                button.SetBinding(SfButton.CommandParameterProperty, "Id");
                // Every call to LoadDataTemplate subscribes the page's handler to a new button.
                button.Clicked += clicked;
                return button;
            }
        }
    }
}
