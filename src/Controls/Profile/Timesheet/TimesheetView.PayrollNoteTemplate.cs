/*
 * Builds, in code, the payroll-note section of the timesheet view: a translated title, a note
 * entry bound to the view model's PayrollNotes, and a save button wired to a click handler.
 */
using System;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet

{
    public partial class TimesheetView : ContentView
    {
        public TimesheetView()
        {
			InitializeComponent();
			// A direct cast, so a non-null BindingContext of any other type throws
			// InvalidCastException here, while a null one simply yields null.
			TimesheetViewModel viewModel=(TimesheetViewModel)this.BindingContext;
        }

		private View CreatePayrollNoteTemplate()
		{
			var layout = new StackLayout();

			var titleLabel = new Label();
			titleLabel.Text = (string)new TranslateExtension { Text = "PayrollNotes" }.ProvideValue(null);
			titleLabel.FontFamily = (string)FindStaticResource("Montserrat-Regular");
			titleLabel.FontSize = 12d;
			titleLabel.TextColor = (Color)FindStaticResource("PelberiaColor");
			layout.Children.Add(titleLabel);

			var noteEntry = new Entry();
			// The path resolves against the BindingContext the entry inherits, and Entry.Text
			// binds two-way by default, so typing updates PayrollNotes.
			noteEntry.SetBinding(Entry.TextProperty, "PayrollNotes");
			noteEntry.MaxLength = 150;
			noteEntry.HeightRequest = 100d;
			// A dynamic resource, unlike the static lookups above, keeps following the resource if
			// it is replaced at runtime.
			noteEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
			layout.Children.Add(noteEntry);

			var saveButton = new SfButton();
			saveButton.HeightRequest = 50d;
			saveButton.WidthRequest = 200d;
			saveButton.VerticalOptions = LayoutOptions.Center;
			saveButton.HorizontalOptions = LayoutOptions.Center;
			saveButton.CornerRadius = new Thickness(10d);
			saveButton.HasShadow = true;
			saveButton.BorderWidth = 1d;
			saveButton.FontSize = 20d;
			saveButton.FontAttributes = FontAttributes.Bold;
			saveButton.BorderColor = Color.Gray;
			saveButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
			saveButton.Text = (string)new TranslateExtension { Text = "Save" }.ProvideValue(null);
			saveButton.Clicked += SavePayrollNote_Clicked;
			layout.Children.Add(saveButton);

			return layout;
		}
	}
}
