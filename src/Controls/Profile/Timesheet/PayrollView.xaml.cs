/*
 * Builds the week summary of a timesheet in code as one scrolling column: the week title, a status
 * line, a list of day totals, the total payable with a help icon, a banked-time link, payroll
 * notes with an add or modify link, and a send-for-approval button. Each binding path, such as
 * "GlobalWeek.Days", "CanEdit" or "PayrollNotes", is resolved against the binding context the
 * returned view inherits. Taps and clicks go to handlers of this partial class. Fonts, converters
 * and styles are read once through a local resource lookup, while every text color follows the
 * "PelberiaColor" resource live.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
    public partial class TimesheetView : ContentView
    {
        #region Templates

        /// <summary>
        /// Each call builds a new tree of controls with its own handler subscriptions and returns
        /// it inside a ScrollView. Nothing is cached, so two calls give two independent views.
        /// </summary>
        internal object LoadWeekSummaryTemplate()
        {
            // Runs the markup extension directly with a null service provider and casts the result
            // to string, so the extension must return a string for each key passed here.
            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

            // Checks the view's own Resources first and falls back to the application's
            // dictionary. That indexer throws KeyNotFoundException when neither dictionary holds
            // the key, so every key used below must exist in one of them.
            object GetStaticResource(string key) => Resources != null && Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            var layout = new StackLayout();

            // ---------- WEEK ---------- //
            var weekLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (string)GetStaticResource("Montserrat-SemiBold")
            };
            // With no binding context, or no WeekText on it, the label shows no text.
            weekLabel.SetBinding(Label.TextProperty, "WeekText");
            // A dynamic resource keeps the color in step if "PelberiaColor" is replaced at run
            // time, unlike the fonts read once through GetStaticResource.
            weekLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            layout.Children.Add(weekLabel);

            // ---------- STATUS ---------- //
            var statusLabel = new Label
            {
                Padding = new Thickness(0, 5, 0, 0),
                FontFamily = (string)GetStaticResource("Montserrat-Regular"),
                FontSize = 14,
                FontAttributes = FontAttributes.Italic,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The negating converter shows the status only while CanEdit is false. The add-note
            // link and the send button below bind CanEdit directly, so a week shows either its
            // status or its edit actions, never both.
            statusLabel.SetBinding(IsVisibleProperty, new Binding("CanEdit", converter: (IValueConverter)GetStaticResource("NegateBooleanConverter")));
            // The raw Status value goes through the converter before display, so its text comes
            // from that converter and not from the value's own string form.
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status", converter: (IValueConverter)GetStaticResource("DisplayTimesheetStatusConverter")));
            statusLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            layout.Children.Add(statusLabel);

            // ---------- DAYS LIST ---------- //
            var searchListView = new SfListView
            {
                StyleId = "searchListView",
                ItemSpacing = new Thickness(0, 2),
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSize = 20,
                VerticalOptions = LayoutOptions.Start,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                HeightRequest = 315,
                ItemTemplate = new DataTemplate(CreateDayTotalTemplate)
            };
            searchListView.SetValue(Layout.PaddingProperty, new Thickness(50, 0));
            // Rows come from the Days collection of the bound GlobalWeek. Each row is built by
            // CreateDayTotalTemplate, which the DataTemplate above calls once per item.
            searchListView.SetBinding(SfListView.ItemsSourceProperty, "GlobalWeek.Days");
            searchListView.SetDynamicResource(BackgroundColorProperty, "BackgroundPageColor");
            layout.Children.Add(searchListView);

            // ---------- TOTAL PAYABLE  ---------- //
            var totalPayableGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var totalPayableLabel = new Label
            {
                Text = Translate("TotalPayable"),
                FontFamily = (string)GetStaticResource("Montserrat-SemiBold"),
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20
            };
            totalPayableLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            Grid.SetColumn(totalPayableLabel, 0);
            totalPayableGrid.Children.Add(totalPayableLabel);

            var totalPayableValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(3, 0, 0, 0),
                FontFamily = (string)GetStaticResource("Montserrat-Bold"),
                FontSize = 30
            };
            // The amount binds a string property, so its formatting is done on the bound object
            // and not here.
            totalPayableValueLabel.SetBinding(Label.TextProperty, "GlobalWeek.TotalPayableString");
            totalPayableValueLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            Grid.SetColumn(totalPayableValueLabel, 1);
            totalPayableGrid.Children.Add(totalPayableValueLabel);

            var totalPayableHelpLabel = new Label
            {
                FontSize = 30,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)GetStaticResource("MaterialIcon"),
                Text = "\uF2FD"
            };
            totalPayableHelpLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            // A Label raises no click event, so a tap gesture recognizer carries the tap to
            // TotalHoursPayableHelp_Tapped.
            var totalPayableHelpTap = new TapGestureRecognizer();
            totalPayableHelpTap.Tapped += TotalHoursPayableHelp_Tapped;
            totalPayableHelpLabel.GestureRecognizers.Add(totalPayableHelpTap);
            Grid.SetColumn(totalPayableHelpLabel, 2);
            totalPayableGrid.Children.Add(totalPayableHelpLabel);

            layout.Children.Add(totalPayableGrid);

            //---------- BTN MOVE TO BANKED ---------- //
            var bankedTimeLabel = new Label
            {
                Text = Translate("BankedTime"),
                TextDecorations = TextDecorations.Underline,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                FontFamily = (string)GetStaticResource("Montserrat-Medium")
            };
            // Visibility follows CanShowBankedTime, separate from CanEdit, so this link can appear
            // whether or not the week is editable.
            bankedTimeLabel.SetBinding(IsVisibleProperty, "CanShowBankedTime");
            bankedTimeLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var bankedTimeTap = new TapGestureRecognizer();
            bankedTimeTap.Tapped += BankedTime_Tapped;
            bankedTimeLabel.GestureRecognizers.Add(bankedTimeTap);
            layout.Children.Add(bankedTimeLabel);

            //---------- NOTE FOR PAYROLL  ---------- //
            var payrollNotesTitleLabel = new Label
            {
                Text = Translate("PayrollNotes"),
                FontFamily = (string)GetStaticResource("Montserrat-Regular"),
                FontSize = 12
            };
            payrollNotesTitleLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            layout.Children.Add(payrollNotesTitleLabel);

            var payrollNotesLabel = new Label
            {
                FontFamily = (string)GetStaticResource("Montserrat-Medium"),
                FontSize = 14
            };
            // Shows the stored note text. Editing starts from the add or modify link below, not
            // from this label.
            payrollNotesLabel.SetBinding(Label.TextProperty, "PayrollNotes");
            payrollNotesLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            layout.Children.Add(payrollNotesLabel);

            var addNoteLabel = new Label
            {
                Text = Translate("AddModifyNoteForPayroll"),
                FontFamily = (string)GetStaticResource("Montserrat-Regular"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextDecorations = TextDecorations.Underline,
                Padding = new Thickness(0, 0, 0, 10)
            };
            addNoteLabel.SetBinding(IsVisibleProperty, "CanEdit");
            addNoteLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            var addNoteTap = new TapGestureRecognizer();
            // Taps on the underlined text go to AddNote_OnTapped, and the link is only visible
            // while CanEdit is true.
            addNoteTap.Tapped += AddNote_OnTapped;
            addNoteLabel.GestureRecognizers.Add(addNoteTap);
            layout.Children.Add(addNoteLabel);

            //---------- Send for approval btn  ---------- //
            var sendForApprovalButton = new SfButton
            {
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderWidth = 1,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                BorderColor = Color.Gray,
                Text = Translate("SendForApproval"),
                Margin = new Thickness(20, 0)
            };
            // Sets the corner radius as a Thickness of 10, which rounds all four corners equally.
            sendForApprovalButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10));
            sendForApprovalButton.SetValue(SfBorder.HasShadowProperty, true);
            sendForApprovalButton.SetBinding(IsVisibleProperty, "CanEdit");
            sendForApprovalButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
            // The subscription is made on each call, so every view built here raises
            // SendApprobation_Clicked independently.
            sendForApprovalButton.Clicked += SendApprobation_Clicked;
            layout.Children.Add(sendForApprovalButton);

            // Wrapping the whole column lets it scroll when its contents, including the list fixed
            // at 315 units high, exceed the available height.
            return new ScrollView
            {
                Content = layout
            };
        }

        #endregion
    }
}
