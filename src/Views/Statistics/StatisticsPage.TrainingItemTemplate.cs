/*
 * Builds, in code, the row view for one training statistic: a three-column grid with the training
 * name, a progress bar and a percent label. The percent controls bind to the item's Percent.
 * FindResource supplies the converter and font, looked up by key on the page first, then the
 * application.
 */
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Statistics
{
	public partial class StatisticsPage : ContentPage
	{
		private object CreateStatisticItemTemplate()
		{
			var grid = new Grid();
			grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundItemColor");
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			// The name column takes what remains after 100 units for the bar and 40 for the
			// percent.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

			var nameLabel = new Label();
			Grid.SetColumn(nameLabel, 0);
			nameLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
			// Path "." hands the whole item to the converter rather than one property.
			nameLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("trainingNameConverter")));
			grid.Children.Add(nameLabel);

			var progressBar = new SfLinearProgressBar
			{
				AnimationDuration = 0,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 4, 0, 0),
				TrackHeight = 6,
				CornerRadius = 10,
				TrackColor = Color.FromHex("#90001C"),
				ProgressColor = Color.FromHex("#F26B86")
			};
			Grid.SetColumn(progressBar, 1);
			// The percent text below binds to the same Percent value.
			progressBar.SetBinding(ProgressBarBase.ProgressProperty, new Binding("Percent"));
			grid.Children.Add(progressBar);

			var percentLabel = new Label();
			Grid.SetColumn(percentLabel, 2);
			percentLabel.HorizontalTextAlignment = TextAlignment.End;
			percentLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
			percentLabel.FontFamily = (string)FindResource("Montserrat-Bold");

			var percentSpan = new Span();
			percentSpan.SetBinding(Span.TextProperty, new Binding("Percent"));
			var formattedText = new FormattedString();
			formattedText.Spans.Add(percentSpan);
			// This fixed span follows the bound value, so Percent 75 shows as "75%".
			formattedText.Spans.Add(new Span { Text = "%" });
			percentLabel.FormattedText = formattedText;
			grid.Children.Add(percentLabel);

			return grid;
		}

		private object FindResource(string key)
		{
			// The page is checked first, so a page entry overrides an application entry with the
			// same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// A missing key returns null instead of throwing, and the casts above pass null
			// through.
			return null;
		}
	}
}
