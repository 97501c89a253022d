/*
 * Displays one timesheet entry in a content view driven by two bindable properties. Setting
 * IsProcessing hides or shows the main layout. Setting Timesheet copies the fields of a
 * ModifyProjectTimesheet into the named child controls and toggles the optional sections. Both
 * update through static change callbacks, so any binding or code assignment refreshes the screen.
 */
using System;
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Core;
using Pelberia.Mobile.Localization;
using Pelberia.Mobile.Manager;
using Pelberia.Mobile.Models.Timesheet;
using Pelberia.Mobile.Pages.Profile.Timesheet;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimesheetView : ContentView
	{
		public static readonly BindableProperty IsProcessingProperty = BindableProperty.Create(nameof(IsProcessing), typeof(bool), typeof(TimesheetView), default(bool), BindingMode.Default, null, IsProcessingPropertyChanged);

		static void IsProcessingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is TimesheetView view)
			{
				// The layout is visible only while not processing, so true hides it and false
				// shows it.
				view.layoutControl.IsVisible = !(bool)newValue;
			}
		}

		public static readonly BindableProperty TimesheetProperty = BindableProperty.Create(nameof(Timesheet), typeof(ModifyProjectTimesheet), typeof(TimesheetView), null, BindingMode.Default, null, TimesheetPropertyChanged);

		static void TimesheetPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// A null or non-ModifyProjectTimesheet value skips the update, so clearing Timesheet
			// leaves the previous values on screen.
			if (bindable is TimesheetView view && newValue is ModifyProjectTimesheet value)
			{
				view.txtUser.Text = value.UserName;
				view.txtProject.Text = value.ProjectName;
				// "d" gives the current culture's short date, and a missing date shows an empty
				// text.
				view.txtDate.Text = value.Date.HasValue ? value.Date.Value.ToString("d") : "";

				view.hoursCvWorking.ItemsSource = value.WorkingHours;
				view.txtHour.Text = value.Hour;
				view.TimesheetId = value.TimesheetId;
				view.ProjectId = value.ProjectId;
				// The hours slider appears only when Code equals the POB constant.
				view.sliderHoursCvWorking.IsVisible = value.Code == ConstantStrings.TimesheetCodePOB;

				view.txtClient.Text = value.ClientName ?? "";
				view.stkShowHideClient.IsVisible = !string.IsNullOrEmpty(value.ClientName);
				view.txtWellsite.Text = value.NodeName ?? "";
				// Unlike the other optional sections, wellsite visibility depends on ParentNode
				// being positive, not on NodeName.
				view.stkShowHideWellsite.IsVisible = value.ParentNode > 0;
				view.txtDepartment.Text = value.DepartmentName ?? "";
				view.stkShowHideDepartment.IsVisible = !string.IsNullOrEmpty(value.DepartmentName);
				view.txtGroupActivity.Text = value.GroupActivityName ?? "";
				view.stkShowHideGroupActivity.IsVisible = !string.IsNullOrEmpty(value.GroupActivityName);
				view.txtTimesheetStatus.Text = value.Status;
				view.txtChargable.Text = value.NPTText;
				view.txtComment.Text = value.Note;
				// Shows at most one decimal place, for example 8 gives "8" and 7.5 gives "7.5".
				view.txtTotalHour.Text = Decimal.ToDouble(value.TotalHour).ToString("0.#");
				view.lblNotApproveComment.Text = value.NotApproveReason;

				view.stkNotApproved.IsVisible = value.IsShowNotApproveReason;
			}
		}

		public bool IsProcessing
		{
			get => (bool)GetValue(IsProcessingProperty);
			set => SetValue(IsProcessingProperty, value);
		}

		public ModifyProjectTimesheet Timesheet
		{
			get => (ModifyProjectTimesheet)GetValue(TimesheetProperty);
			set => SetValue(TimesheetProperty, value);
		}

		public TimesheetView()
		{
			// This builds the named child controls that the change callbacks write to.
			InitializeComponent();
		}
	}
}
