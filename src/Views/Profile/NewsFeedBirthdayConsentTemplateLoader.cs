namespace Pelberia.Mobile.Views.Profile
{
    public partial class ParametersPage
    {
        // Charge le contenu du popup de consentement à l'anniversaire (comme le XAML compilé le ferait).
        private sealed class NewsFeedBirthdayConsentTemplateLoader
        {
            public ParametersPage root;
            public object[] parentValues;

            public object LoadDataTemplate() => root.CreateNewsFeedBirthdayConsentContent();
        }
    }
}
