/*
 * Builds the survey detail page and, in code, the template for its scale items. Each item is a
 * fixed-height box whose background follows the item's IsSelected through a converter, whose width
 * follows WidthDevice, and which shows Value in a centred label. A tap on an item sends the item
 * to the view model's SelectedAnswerCommand. When SelectedQuestionInt is 5, the tap instead moves
 * focus to SelectedQuestion5 if it is empty. Resources are looked up on the page first, then on
 * the application.
 */
using System;
using Pelberia.Mobile.ViewModel.NewsFeed;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyDetailPage : ContentPage
    {
	    public SurveyDetailPage (SurveyDetailViewModel viewModel)
	    {
		    InitializeComponent(); 

		    // The tap handler casts BindingContext to SurveyDetailViewModel, so it must stay that
		    // type.
		    BindingContext = viewModel;
	    }

	    private DataTemplate CreateScaleItemTemplate()
	    {
		    // The factory runs once per item, so each item gets its own layout, tap recognizer and
		    // label.
		    return new DataTemplate(() =>
		    {
			    var layout = new StackLayout
			    {
				    HeightRequest = 30,
				    VerticalOptions = LayoutOptions.Center,
				    HorizontalOptions = LayoutOptions.Center
			    };
			    layout.SetBinding(VisualElement.BackgroundColorProperty,
				    new Binding("IsSelected", converter: FindResource("BackgroundColorSelectedScaleConverter") as IValueConverter));
			    layout.SetBinding(VisualElement.WidthRequestProperty, new Binding("WidthDevice"));

			    var tapGestureRecognizer = new TapGestureRecognizer();
			    tapGestureRecognizer.Tapped += ScaleTapGestureRecognizer_OnTapped;
			    // Binding to "." makes the item itself the tap parameter, which the handler reads
			    // from TappedEventArgs.Parameter.
			    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			    layout.GestureRecognizers.Add(tapGestureRecognizer);

			    var valueLabel = new Label
			    {
				    FontSize = 16,
				    FontFamily = FindResource("Montserrat-Medium") as string,
				    HorizontalTextAlignment = TextAlignment.Center,
				    VerticalTextAlignment = TextAlignment.Center,
				    HorizontalOptions = LayoutOptions.Center,
				    VerticalOptions = LayoutOptions.Center,
				    TextColor = Color.FromRgb(5, 5, 5)
			    };
			    valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));
			    layout.Children.Add(valueLabel);

			    return layout;
		    });
	    }

	    private object FindResource(string key)
	    {
		    // Page resources take precedence over application resources, and null is returned when
		    // neither has the key.
		    if (Resources != null && Resources.TryGetValue(key, out var value))
			    return value;

		    if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			    return value;

		    return null;
	    }

	    private void ScaleTapGestureRecognizer_OnTapped(object sender, EventArgs e)
	    {
		    try
		    {
			    if (e is TappedEventArgs eventArgs)
			    {
				    var viewModel = (SurveyDetailViewModel)BindingContext;

				    if (viewModel.SelectedQuestionInt != 5)
				    {
					    viewModel.SelectedAnswerCommand.Execute(eventArgs.Parameter);
				    }
				    else
				    {
					    if (SelectedQuestion5.IsEmpty)
						    SelectedQuestion5.Focus();
				    }
			    }
		    }
		    catch (Exception exception)
		    {
				// ignored
		    }
	    
	    }
    }
}
