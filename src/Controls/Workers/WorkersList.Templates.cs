/*
 * Builds in code the card for one worker and the call popup of WorkersList. Card bindings read the
 * item's BindingContext, while every command binds to the list itself through source: this. Taps
 * therefore run the list's commands, and the action buttons pass the item as the parameter.
 * Converters, fonts and styles are looked up by resource key; theme colours are dynamic resources,
 * so they follow resource changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Controls.Workers
{
    public partial class WorkersList
    {
        // Fiche d'un travailleur: photo, nom, rôle, secteur, cellulaire et actions.
        private object LoadWorkerTemplate()
        {
            // Fixed at 60 by 60 to match the first grid column; AspectFill crops the picture
            // instead of distorting it.
            var photo = new Image { HeightRequest = 60, WidthRequest = 60, Aspect = Aspect.AspectFill };
            photo.SetBinding(Image.SourceProperty, "ProfilePicture");
            // The image source comes from the item's ProfilePicture, and its visibility from its
            // Worker's HasProfilePicture.
            photo.SetBinding(IsVisibleProperty, "Worker.HasProfilePicture");

            var details = new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand };
            details.Children.Add(Text("CompleteName", null, "Montserrat-Bold"));
            details.Children.Add(Text("ConstructionRoleName", "StringNoRoleIfEmptyConverter"));
            details.Children.Add(Text("JobName"));
            details.Children.Add(Text("Sector", "SectorDisplayConverter"));
            // The number shown is the whole Worker passed through DisplayCellConverter, not a
            // phone field.
            var phone = Text("Worker", "DisplayCellConverter");
            phone.TextDecorations = TextDecorations.Underline;
            var phoneTap = new TapGestureRecognizer();
            // The tap runs the list's OpenPopupCommand with the same converter output the label
            // shows.
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(OpenPopupCommand), source: this));
            phoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Worker", converter: (IValueConverter)FindStaticResource("DisplayCellConverter")));
            phone.GestureRecognizers.Add(phoneTap);
            details.Children.Add(phone);

            var actions = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            actions.Children.Add(Action("Experiences", nameof(ExperienceCommand), null));
            actions.Children.Add(Action("Schedule", nameof(LastAssignationCommand), null));
            // Visibility binds the whole item through a converter. Experiences and Schedule get no
            // visibility binding, so they stay visible.
            actions.Children.Add(Action("LightWorks", nameof(LightWorksCommand), new Binding(".", converter: (IValueConverter)FindStaticResource("HasLightWorkConverter"))));
            actions.Children.Add(Action("PermanentLimitations", nameof(PermanentLimitationCommand), new Binding("CanViewPermanentLimitation")));
            actions.Children.Add(Action("Absence", nameof(AbsenceCommand), new Binding(".", converter: (IValueConverter)FindStaticResource("HasAbsenceConverter"))));

            // Two columns, 60 wide for the photo and the rest for the details; row 1 holds the
            // actions across both columns.
            var card = new Grid { Padding = 10, ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(60) }, new ColumnDefinition() } };
            card.Children.Add(photo, 0, 0);
            card.Children.Add(details, 1, 0);
            card.Children.Add(actions, 0, 1);
            Grid.SetColumnSpan(actions, 2);
            return new PancakeView { CornerRadius = 10, Margin = new Thickness(5), Content = card, Style = (Style)FindStaticResource("PancakePageStyle") };
        }

        // Choix entre appel et texto vers le numéro choisi.
        private object LoadCallPopupTemplate()
        {
            // The text is copied once when the popup is built, so later changes to
            // currentPhoneNumber do not update this label.
            var number = new Label { FontSize = 20, HorizontalTextAlignment = TextAlignment.Center, Text = currentPhoneNumber };
            number.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            var buttons = new Grid { ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() } };
            // The left tile runs PhoneCallCommand and the right tile SmsCallCommand; each icon
            // text is drawn with the MaterialIcon style.
            buttons.Children.Add(CallButton("\uF3F2", nameof(PhoneCallCommand)), 0, 0);
            buttons.Children.Add(CallButton("\uF361", nameof(SmsCallCommand)), 1, 0);
            return new StackLayout { Children = { number, buttons } };
        }

        private View CallButton(string icon, string commandPath)
        {
            var label = new Label { FontSize = 50, TextColor = Color.White, Style = (Style)FindStaticResource("MaterialIcon"), Text = icon, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            label.GestureRecognizers.Add(tap);
            var button = new PancakeView { CornerRadius = 10, HeightRequest = 100, Content = label };
            button.SetDynamicResource(BackgroundColorProperty, "PelberiaColor");
            return button;
        }

        /// <summary>
        /// The font and the converter are given as resource keys, not values. For example,
        /// Text("Sector", "SectorDisplayConverter") binds Sector through that converter in the
        /// regular font.
        /// </summary>
        private Label Text(string path, string converterKey = null, string fontKey = "Montserrat-Regular")
        {
            var label = new Label { FontFamily = (string)FindStaticResource(fontKey) };
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converterKey == null ? null : (IValueConverter)FindStaticResource(converterKey)));
            label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            return label;
        }

        /// <summary>
        /// The text comes from Translate(textKey) and the command is the list's. A null visibility
        /// binding keeps the button shown.
        /// </summary>
        private Button Action(string textKey, string commandPath, Binding visible)
        {
            var button = new Button { Text = Translate(textKey), FontSize = 12, TextColor = Color.White };
            button.SetDynamicResource(BackgroundColorProperty, "PelberiaColor");
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: this));
            button.SetBinding(Button.CommandParameterProperty, ".");
            if (visible != null)
                button.SetBinding(IsVisibleProperty, visible);
            return button;
        }
    }
}
