/*
 * Builds the survey page's save button as a Syncfusion button with a translated label and a shared
 * style, and routes its clicks to BtnSave_OnClicked.
 */
using Pelberia.Mobile.Controls;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfRating.XForms;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using SfRating = Syncfusion.SfRating.XForms.SfRating;

namespace Pelberia.Mobile.Views.NewsFeed
{
    public partial class SurveyDetailPage : ContentPage
    {
        private View CreateSaveButton()
        {
            var btnSave = new SfButton
            {
                StyleId = "btnSave",
                Margin = new Thickness(0, 10, 0, 0)
            };

            // The translation extension is called directly in code with no service provider, and
            // its result is cast to string for the label.
            btnSave.Text = (string)new TranslateExtension { Text = "Save" }.ProvideValue(null);

            // Page resources are checked before application resources; if neither has the key, the
            // button keeps its default look.
            if (Resources.TryGetValue("GeneralButtonStyle", out var style)
                || (Application.Current != null && Application.Current.Resources.TryGetValue("GeneralButtonStyle", out style)))
            {
                btnSave.Style = (Style)style;
            }

            btnSave.Clicked += BtnSave_OnClicked;
            return btnSave;
        }
    }
}
