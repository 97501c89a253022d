using Pelberia.Mobile.DataBase;
using Pelberia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FilterMenu.DTO;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.Controllers;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametersPage : ContentPage
    {
        #region Constructor
        public ParametersPage()
        {
            InitializeComponent();

            #region News feed birthday consent
            newsFeedBirthdayConsent.IsVisible = ParametersPageInteraction.EnableConsentNewsFeedBirthday.Value;
            switchNewsFeedBirthdayConsent.IsOn = AppPresenter.CurrentSettings.AcceptMessageNewsFeedBirthday;
            popupNewsFeedBirthdayConsent.PopupView.ContentTemplate = new DataTemplate(CreateNewsFeedBirthdayConsentContent);
            #endregion
        }
        #endregion

        #region News feed birthday consent popup
        private object CreateNewsFeedBirthdayConsentContent()
        {
            var scrollView = new ScrollView();
            scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPopupColor");

            var label = new Label
            {
                FontSize = 15,
                Margin = new Thickness(10, 0, 10, 0)
            };
            label.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
            var translate = new TranslateExtension { Text = "NewsFeedBirthdayConsentMessage" };
            label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);

            scrollView.Content = label;
            return scrollView;
        }
        #endregion
    }
}
