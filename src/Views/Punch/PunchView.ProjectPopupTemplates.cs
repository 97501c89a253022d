/*
 * Builds the two templates for the project-choice popup: a coloured header with a translated
 * title, and a body that lists projects. Each property returns a fresh DataTemplate on every read,
 * and its factory builds new views each time it runs.
 */
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Helpers;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView
    {
        #region project popup templates

        private DataTemplate ProjectPopupHeaderTemplate => new DataTemplate(() =>
        {
            var header = new ContentView
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // A dynamic resource lets the background follow later changes to the resource
            // dictionary.
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "PelberiaColor");

            var title = new Label
            {
                Text = (string)new TranslateExtension { Text = "ChooseProject" }.ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 21,
                TextColor = Color.White
            };

            // The font is applied only when an application exists and defines this resource;
            // otherwise the label keeps its default font.
            if (Application.Current != null &&
                Application.Current.Resources.TryGetValue("Montserrat-Medium", out var fontFamily))
            {
                title.FontFamily = (string)fontFamily;
            }

            header.Content = title;
            return header;
        });

        private DataTemplate ProjectPopupContentTemplate => new DataTemplate(() =>
        {
            var content = new ContentView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPopupColor");

            var projectsListView = new SfListView
            {
                Margin = new Thickness(15, 10),
                ItemSpacing = new Thickness(0, 0, 0, 15),
                ItemTemplate = CreateProjectItemTemplate()
            };
            // No source is given, so the path resolves against whatever BindingContext the list
            // view receives.
            projectsListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SolvafenProjects"));

            content.Content = projectsListView;
            return content;
        });

        #endregion
    }
}
