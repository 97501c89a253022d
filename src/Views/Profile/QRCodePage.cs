using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile
{
    // Code QR de l'employé : les informations (QrCodeInfoModel) que le code porte, et un bouton pour fermer.
    // Le dessin du code lui-même revient à la plateforme; l'image reste vide ici.
    public class QRCodePage : ContentPage
    {
        public QRCodePage()
        {
            var user = App.CurrentUser;
            var info = new QrCodeInfoModel
            {
                FirstName = user?.FirstName,
                LastName = user?.LastName,
                Username = user?.Username,
                LanguageId = App.GlobalOptions.UserLanguage?.StartsWith("en") == true ? 2 : App.GlobalOptions.UserLanguage?.StartsWith("es") == true ? 3 : 1,
                GeneratedOn = DateTime.Now
            };

            var close = new Button { Text = "X", HorizontalOptions = LayoutOptions.End };
            close.Clicked += async (s, e) => await Navigation.PopModalAsync();

            Title = Properties.Resources.ResourceManager.GetString("QrCode");
            Content = new StackLayout
            {
                Padding = 20,
                Children =
                {
                    close,
                    new Label { Text = info.FirstName + " " + info.LastName, HorizontalOptions = LayoutOptions.Center },
                    new Image { HeightRequest = 250, WidthRequest = 250 },
                    new Label { Text = JsonConvert.SerializeObject(info), IsVisible = false, AutomationId = "QrCodeContent" }
                }
            };
        }
    }
}
