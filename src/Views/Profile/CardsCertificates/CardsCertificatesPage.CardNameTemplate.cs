#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable RCS1036 // Remove redundant empty line.

using System.Runtime.CompilerServices;
using Syncfusion.XForms.TextInputLayout;
using System.CodeDom.Compiler;
#line 1 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"

#line default
#line hidden
#line 2 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"

#line default
#line hidden
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPicker.XForms;
#line 9 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
using Syncfusion.ListView.XForms;

#line default
#line hidden
#line 8 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
using Pelberia.Mobile.Controls;
#line default
#line hidden
using Pelberia.Mobile;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    [XamlFilePath("Views\\Profile\\CardsCertificates\\CardsCertificatesPage.xaml")]
    public partial class CardsCertificatesPage : ContentPage
    {
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CardsCertificatesPage));
#line 31 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
            this.cardPicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<SfPicker>(this, "cardPicker");
#line 35 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
            this.ProjectListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<SfListView>(this, "ProjectListView");
#line 39 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
            this.searchEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<Entry>(this, "searchEntry");
#line 100 "Views\Profile\CardsCertificates\CardsCertificatesPage.xaml"
            this.listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<SfListView>(this, "listView");
#line default
#line hidden
        }

        private DataTemplate CreateCardNameTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.LineBreakMode = LineBreakMode.CharacterWrap;
                nameLabel.FontSize = 16;
                nameLabel.HorizontalOptions = LayoutOptions.Center;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                nameLabel.SetBinding(Label.TextColorProperty, "ColorValue");
                nameLabel.FontFamily = FindFontFamily("Montserrat-Regular");

                grid.Children.Add(nameLabel);
                return grid;
            });
        }

        private string FindFontFamily(string key)
        {
            object value;
            if (!Resources.TryGetValue(key, out value) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue(key, out value);
            }

            if (value is OnPlatform<string> platformValue)
            {
                return platformValue;
            }

            return value as string;
        }
    }
}
