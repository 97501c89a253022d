/*
 * Builds the list item template for the calendar page's menu: each item becomes a grid with a
 * centred title, a circular alert-count badge and a thin separator line. Text, badge visibility
 * and separator visibility are bound to the item's Title, AlertCount and IsLastItem values. The
 * two converters are looked up in the application's resources. Tapping anywhere on the grid raises
 * MenuSelection_OnTapped for that item.
 */
using Pelberia.Mobile.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Calendar
{
	public partial class CalendarPage : ContentPage
	{
		DataTemplate LoadDataTemplate()
		{
			// The factory runs once per realized cell, so each cell gets its own views and its own
			// tap recognizer.
			var template = new DataTemplate(() =>
			{
				var titleLabel = new Label
				{
					TextColor =Color.White,
					Padding = new Thickness(0,6,0,6),
					FontSize=18,
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
					HorizontalOptions = LayoutOptions.Center
				};
				titleLabel.SetBinding(Label.TextProperty, "Title");
				// A dynamic resource follows later changes to the "Montserrat-Normal" entry rather
				// than reading it once.
				titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Normal");
				Grid.SetRow(titleLabel, 0);
				Grid.SetColumn(titleLabel, 0);

				var alertCountLabel = new Label
				{
					TextColor = Color.White,
					FontSize=14,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					VerticalTextAlignment =(TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				};
				alertCountLabel.SetBinding(Label.TextProperty, "AlertCount");
				alertCountLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Normal");

				// 20×20 with corner radius 10 gives a circle with a 2-unit white ring.
				var alertBadge = new PancakeView
				{
					Content = alertCountLabel,
					HeightRequest=20,
					WidthRequest=20,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0,0,15,0),
					CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("10"),
					Border = new Border{Color = Color.White, Thickness =2}
				};
				alertBadge.SetDynamicResource(VisualElement.BackgroundColorProperty, "PelberiaColor");
				alertBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("AlertCount", BindingMode.Default, Application.Current.Resources["GreaterThanZeroConverter"] as IValueConverter));
				// Shares row 0, column 0 with the title; End alignment plus the 15-unit right
				// margin pin it to that cell's right edge, over the title's space.
				Grid.SetRow(alertBadge, 0);
				Grid.SetColumn(alertBadge, 0);

				var separator = new StackLayout
				{
					Children=
					{
						new BoxView
						{
						HeightRequest=1,
						Color=(Color)new ColorTypeConverter().ConvertFromInvariantString("#FFE8E8"),
						},
					},
					Padding=new Thickness(40,0,40,0)
				};
				// Visibility is IsLastItem passed through NegateBooleanConverter.
				separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastItem", BindingMode.Default, Application.Current.Resources["NegateBooleanConverter"] as IValueConverter));
				Grid.SetRow(separator, 1);
				Grid.SetColumn(separator, 0);
				// Spans both columns, so the line runs the grid's width minus 40 units on each
				// side.
				Grid.SetColumnSpan(separator, 2);

				var grid = new Grid
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					ColumnDefinitions =
			{
				new ColumnDefinition
				{
					Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*"),
				},
				new ColumnDefinition
				{
					Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto"),
				},
			},
					RowDefinitions =
					{
						  new RowDefinition {Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")},
						  new RowDefinition {Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")},
					}
				};

				var tapGesture = new TapGestureRecognizer();
				tapGesture.Tapped += MenuSelection_OnTapped;
				// "." binds to the cell's binding context, the item itself, which reaches the
				// handler through the tap event's parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				grid.GestureRecognizers.Add(tapGesture);

				// Children added later draw on top, so the badge sits above the title where they
				// overlap.
				grid.Children.Add(titleLabel);
				grid.Children.Add(alertBadge);
				grid.Children.Add(separator);

				return grid;
			});
			return template;
		}
	}
}
