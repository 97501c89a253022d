/*
 * Builds in code the item template for a training content list. Each item is a grid of two rows
 * and three columns: an icon on the left, the bound content name above a translated points line in
 * the middle, and the bound percentage on the right. The background colour follows the view's own
 * binding context, not the item's. Fonts, styles and the colour converter come from FindResource.
 */
using System;
using System.Net.NetworkInformation;
using Matcha.BackgroundService;
using Pelberia.Mobile.Controls.Training;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
	public partial class TrainingView : ContentView
	{
		private DataTemplate CreateContentItemTemplate()
		{
			// The lambda runs once for each item created, so every item gets its own controls.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					Padding = new Thickness(10)
				};
				// Source is this view, so the path reads the view's
				// BindingContext.CurrentCategory; a change of category recolours every item
				// through the converter.
				grid.SetBinding(VisualElement.BackgroundColorProperty, new Binding
				{
					Source = this,
					Path = "BindingContext.CurrentCategory",
					Converter = (IValueConverter)FindResource("BackgroundColorCategoryConverter")
				});
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				// The second row is fixed at 25 units for the points line, and the first row takes
				// the remaining height.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var iconLabel = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					FontSize = 60,
					Style = (Style)FindResource("MaterialIcon"),
					TextColor = Color.White,
					Text = "\uF40D"
				};
				Grid.SetRow(iconLabel, 0);
				Grid.SetColumn(iconLabel, 0);
				// Spanning both rows keeps the icon centred across the name and points lines.
				Grid.SetRowSpan(iconLabel, 2);
				grid.Children.Add(iconLabel);

				var nameLabel = new Label
				{
					FontSize = 20,
					FontFamily = (string)FindResource("Montserrat-SemiBold"),
					TextColor = Color.White
				};
				nameLabel.SetBinding(Label.TextProperty, "Content.Name");
				Grid.SetRow(nameLabel, 0);
				Grid.SetColumn(nameLabel, 1);
				grid.Children.Add(nameLabel);

				var pointsPrefixSpan = new Span
				{
					Text = (string)new TranslateExtension { Text = "PossibilityPointsPrefix" }.ProvideValue(null),
					FontFamily = (string)FindResource("Montserrat-Regular"),
					FontSize = 14
				};
				var pointsSpan = new Span
				{
					FontFamily = (string)FindResource("Montserrat-SemiBold"),
					FontSize = 14
				};
				// Paths without a Source bind to the item, so a PossibilityPoints of 120 shows as
				// the prefix, then 120, then the suffix.
				pointsSpan.SetBinding(Span.TextProperty, "PossibilityPoints");
				var pointsSuffixSpan = new Span
				{
					Text = (string)new TranslateExtension { Text = "PossibilityPointsSuffix" }.ProvideValue(null),
					FontFamily = (string)FindResource("Montserrat-SemiBold"),
					FontSize = 14
				};
				var pointsText = new FormattedString();
				pointsText.Spans.Add(pointsPrefixSpan);
				pointsText.Spans.Add(pointsSpan);
				pointsText.Spans.Add(pointsSuffixSpan);

				var pointsLabel = new Label
				{
					TextColor = Color.White,
					FormattedText = pointsText
				};
				Grid.SetRow(pointsLabel, 1);
				Grid.SetColumn(pointsLabel, 1);
				grid.Children.Add(pointsLabel);

				var percentSpan = new Span();
				percentSpan.SetBinding(Span.TextProperty, "Percent");
				var percentText = new FormattedString();
				percentText.Spans.Add(percentSpan);
				percentText.Spans.Add(new Span { Text = "%" });

				var percentLabel = new Label
				{
					TextColor = Color.White,
					FontFamily = (string)FindResource("Montserrat-SemiBold"),
					FontSize = 30,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.Center,
					FormattedText = percentText
				};
				Grid.SetRow(percentLabel, 0);
				Grid.SetColumn(percentLabel, 2);
				Grid.SetRowSpan(percentLabel, 2);
				grid.Children.Add(percentLabel);

				return grid;
			});
		}

		private object FindResource(string key)
		{
			// Looks in the view's own resources first and falls back to the application's
			// resources only when the key is absent or Resources is null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			return Application.Current.Resources[key];
		}
	}
}
