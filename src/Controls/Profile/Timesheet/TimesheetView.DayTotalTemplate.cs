/*
 * Builds the per-day summary card for a timesheet, showing a day name, a thin divider, a day
 * total, and an icon that appears only when the bound item has a holiday. Bindings resolve against
 * whatever binding context the returned view gets, and fonts and styles come through
 * LookupStaticResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Controls.Profile.Timesheet {
	public partial class TimesheetView : ContentView {
		private View CreateDayTotalTemplate() {
			// Column 0 takes all leftover width, column 1 is exactly one unit wide for the
			// divider, and column 2 sizes to the total's text.
			var dayGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(1) },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			// No row or column is set, so the icon shares cell 0,0 with the day name; start
			// alignment and left padding keep it at the left edge while the name stays centered.
			var holidayLabel = new Label();
			holidayLabel.SetBinding(VisualElement.IsVisibleProperty, "HasHoliday");
			holidayLabel.FontSize = 20;
			holidayLabel.Padding = new Thickness(10, 0, 0, 0);
			holidayLabel.HorizontalTextAlignment = TextAlignment.Start;
			holidayLabel.VerticalTextAlignment = TextAlignment.Center;
			holidayLabel.Style = (Style)LookupStaticResource("MaterialIcon");
			holidayLabel.Text = "\uF1C9";
			holidayLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
			dayGrid.Children.Add(holidayLabel);

			var dayNameLabel = new Label();
			Grid.SetRow(dayNameLabel, 0);
			Grid.SetColumn(dayNameLabel, 0);
			dayNameLabel.SetBinding(Label.TextProperty, "DayName");
			dayNameLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
			dayNameLabel.HorizontalTextAlignment = TextAlignment.Center;
			dayNameLabel.VerticalTextAlignment = TextAlignment.Center;
			dayNameLabel.FontFamily = (string)LookupStaticResource("Montserrat-Medium");
			dayNameLabel.FontSize = 14;
			dayGrid.Children.Add(dayNameLabel);

			var divider = new BoxView();
			Grid.SetRow(divider, 0);
			Grid.SetColumn(divider, 1);
			divider.SetDynamicResource(BoxView.ColorProperty, "PelberiaColor");
			dayGrid.Children.Add(divider);

			var dayTotalLabel = new Label();
			Grid.SetRow(dayTotalLabel, 0);
			Grid.SetColumn(dayTotalLabel, 2);
			dayTotalLabel.SetBinding(Label.TextProperty, "DayTotal");
			dayTotalLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
			dayTotalLabel.HorizontalTextAlignment = TextAlignment.Center;
			dayTotalLabel.VerticalTextAlignment = TextAlignment.Center;
			dayTotalLabel.FontFamily = (string)LookupStaticResource("Montserrat-Medium");
			dayTotalLabel.FontSize = 14;
			dayTotalLabel.Padding = new Thickness(20, 0);
			dayGrid.Children.Add(dayTotalLabel);

			// The border colour is read once here, not tracked as a dynamic resource like the
			// labels' colours.
			var card = new PancakeView {
				CornerRadius = 20,
				Border = new Border {
					Color = (Color)LookupStaticResource("PelberiaColor"),
					Thickness = 2
				},
				Content = dayGrid
			};
			return card;
		}

		/// <summary>
		/// Searches only this view's own dictionary, then the application's, so a local entry
		/// shadows an application entry with the same key.
		/// </summary>
		private object LookupStaticResource(string key) {
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
