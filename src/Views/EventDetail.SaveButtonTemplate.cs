/*
 * Builds a data template that makes a translated save button wired to the page's save click
 * handler, and looks up its style by key in page resources first, then in application resources.
 */
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class EventDetail : ContentPage
    {
        private DataTemplate CreateSaveButtonTemplate()
        {
            // The factory runs for each item the template creates, so every button gets its own
            // subscription to BtnSave_OnClicked.
            return new DataTemplate(() =>
            {
                var btnSave = new SfButton
                {
                    StyleId = "btnSave",
                    Margin = new Thickness(0, 0, 0, 5),
                    Text = (string)new TranslateExtension { Text = "Save" }.ProvideValue(null),
                    Style = FindStyle("GeneralButtonStyle")
                };
                btnSave.Clicked += BtnSave_OnClicked;
                return btnSave;
            });
        }

        private Style FindStyle(string key)
        {
            // A page-level entry wins; if it exists but is not a Style, null is returned without
            // checking the application.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            // No match in either place yields null.
            return null;
        }
    }
}
