/*
 * A keypad control that edits a four-digit "HH:MM" time string: digits shift in from the right and
 * backspace shifts them out. Tapping "D" checks the digits; if they pass, it resets Time and runs
 * DoneCommand, and if not, it shows an error alert. Setting ResetTime to true clears the time and
 * sets the flag back to false.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.ViewModels.Profile.Timesheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NumericPadView : ContentView
	{
		public static readonly BindableProperty DoneCommandProperty = BindableProperty.Create(
			"DoneCommand",
			typeof(ICommand),
			typeof(NumericPadView),
			default(ICommand));

		public static readonly BindableProperty IgnoreHourValidationProperty = BindableProperty.Create(
			"IgnoreHourValidation",
			typeof(bool),
			typeof(NumericPadView),
			false);

		public static readonly BindableProperty NumberTappedCommandProperty = BindableProperty.Create(
			"NumberTappedCommand",
			typeof(ICommand),
			typeof(NumericPadView),
			default(ICommand));

		/// <summary>
		/// Two-way, so the reset handler's write of false reaches the bound source and a later true
		/// triggers another reset.
		/// </summary>
		public static readonly BindableProperty ResetTimeProperty = BindableProperty.Create(
			"ResetTime",
			typeof(bool),
			typeof(NumericPadView),
			false,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: OnResetTimeChanged);

		public static readonly BindableProperty TimeProperty = BindableProperty.Create(
			"Time",
			typeof(string),
			typeof(NumericPadView),
			"00:00");

		/// <summary>
		/// Set while a tap is handled, so further taps are ignored until the handler finishes,
		/// including while the error alert is awaited.
		/// </summary>
		private bool isTapped;

		public NumericPadView()
		{
			InitializeComponent();
		}

		public ICommand DoneCommand
		{
			get => (ICommand) GetValue(DoneCommandProperty);
			set => SetValue(DoneCommandProperty, value);
		}

		public bool IgnoreHourValidation
		{
			get => (bool) GetValue(IgnoreHourValidationProperty);
			set => SetValue(IgnoreHourValidationProperty, value);
		}

		public ICommand NumberTappedCommand
		{
			get => (ICommand) GetValue(NumberTappedCommandProperty);
			set => SetValue(NumberTappedCommandProperty, value);
		}

		public bool ResetTime
		{
			get => (bool) GetValue(ResetTimeProperty);
			set => SetValue(ResetTimeProperty, value);
		}

		public string Time
		{
			get => GetValue(TimeProperty).ToString();
			set => SetValue(TimeProperty, value);
		}

		private async void NumericPad_OnTapped(object sender, System.EventArgs e)
		{
			if (this.isTapped)
			{
				return;
			}

			this.isTapped = true;

			var parm = ((TappedEventArgs) e).Parameter.ToString();

			// Strips the colon to get the digits, e.g. "12:34" becomes "1234".
			var str  = Time.Replace(":", string.Empty);

			if (parm.Equals("D"))
			{
				if (ValidTime(time: str))
				{
					// Time is cleared before DoneCommand runs, so the command sees "00:00".
					Time = "00:00";
					DoneCommand.Execute(parameter: null);
				}
				else
				{
					await Application.Current.MainPage.DisplayAlert(
						Properties.Resources.Error,
						Properties.Resources.InvalidTime,
						Properties.Resources.Ok);
				}
			}
			else
			{
				if (parm.Equals("B"))
				{
					// Backspace drops the last digit and pads a zero on the left, e.g. "1234"
					// becomes "0123", shown as "01:23".
					str = "0" + str.Remove(3, 1);
				}
				else
				{
					// A digit drops the leftmost digit and appends the new one, e.g. "0123" plus
					// "5" becomes "1235", shown as "12:35".
					str = str.Remove(0, 1) + parm;
				}

				str = str.Insert(2, ":");

				Time = str;

				NumberTappedCommand.Execute(str);
			}

			this.isTapped = false;
		}

		private static void OnResetTimeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if ((bool) newValue)
			{
				var view = (NumericPadView) bindable;
				view.Time      = "00:00";
				view.ResetTime = false;
			}
		}

		/// <summary>
		/// Expects four digits, HHMM. With IgnoreHourValidation only the minutes are checked, so
		/// "4830" passes.
		/// </summary>
		private bool ValidTime(string time)
		{
			if (IgnoreHourValidation)
			{
				return int.Parse(time.Substring(2, 2)) <= 59;
			}

			return int.Parse(time.Substring(0, 2)) <= 23 && int.Parse(time.Substring(2, 2)) <= 59;
		}
	}
}
