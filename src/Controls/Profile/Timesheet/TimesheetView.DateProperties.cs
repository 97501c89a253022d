namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
	using System;
	using Shared.Constants;
	using Shared.Enums;
	using Shared.Models;
	using Shared.Models.Timesheet;
	using Tools;
	using ValueConverters;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// TimesheetView.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimesheetView : ContentView
	{
		/// <summary>
		/// The last time off status.
		/// </summary>
		private TimesheetType? lastDayEntryType;

		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		/// <value>The selected date.</value>
		public DateTime SelectedDate { get; set; } = App.CurrentLocalDateTime.Date;

		/// <summary>
		/// Gets the start date.
		/// </summary>
		/// <value>The start date.</value>
		public DateTime StartDate { get; private set; } = App.CurrentLocalDateTime;

		/// <summary>
		/// Gets the end date.
		/// </summary>
		/// <value>The end date.</value>
		public DateTime EndDate { get; private set; } = App.CurrentLocalDateTime;

		/// <summary>
		/// Gets or sets the last day mode.
		/// </summary>
		/// <value>The last day mode.</value>
		private ContentView LastDayMode { get; set; }
	}
}
