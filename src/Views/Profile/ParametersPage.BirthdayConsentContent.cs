/*
 * Builds the birthday-consent popup body in code: a themed scroll view holding one label with
 * translated message text.
 */
using Pelberia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Services;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class ParametersPage : ContentPage
    {
        #region News feed birthday consent popup
        private object CreateNewsFeedBirthdayConsentContent()
        {
            var scrollView = new ScrollView();
            // A dynamic resource keeps the color linked to its key, so replacing that resource
            // later recolors the view.
            scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPopupColor");

            var label = new Label
            {
                FontSize = 15,
                Margin = new Thickness(10, 0, 10, 0)
            };
            label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            label.Text = (string)new TranslateExtension { Text = "NewsFeedBirthdayConsentMessage" }.ProvideValue(null);

            // The label sits inside the scroll view, so a long message can scroll.
            scrollView.Content = label;
            return scrollView;
        }
        #endregion
    }
}
