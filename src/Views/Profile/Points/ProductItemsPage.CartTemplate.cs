/*
 * Builds the cart view as a data template: a multi-select list of cart items above a centered Buy
 * button. Both are bound to the binding context the template instance receives, and the button's
 * clicks go to the page's buy handler.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    public partial class ProductItemsPage : ContentPage
    {
        #region Fields
        
        #endregion

        #region Methods

        private DataTemplate CreateCartTemplate()
        {
            // The factory lambda runs on each instantiation, so every cart view gets its own list,
            // item template and button.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(10)
                };

                var cartListView = new SfListView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                    ItemSpacing = new Thickness(5, 0, 5, 5),
                    AutoFitMode = AutoFitMode.DynamicHeight,
                    ItemSize = 60,
                    ItemTemplate = CreateCartItemTemplate()
                };
                // Binding by path lets the list follow the context's CartItems property when it is
                // replaced.
                cartListView.SetBinding(SfListView.ItemsSourceProperty, "CartItems");
                layout.Children.Add(cartListView);

                var buyButton = new SfButton
                {
                    HeightRequest = 50,
                    WidthRequest = 200,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    CornerRadius = new Thickness(10),
                    HasShadow = true,
                    BorderWidth = 1,
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    BorderColor = Color.Gray,
                    Margin = new Thickness(0, 0, 0, 15)
                };
                // The button is enabled only while the context's SaveButtonEnabled is true.
                buyButton.SetBinding(VisualElement.IsEnabledProperty, "SaveButtonEnabled");
                // A dynamic resource picks up later changes to PelberiaColor, unlike a one-time
                // lookup.
                buyButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PelberiaColor");
                buyButton.Text = (string)new TranslateExtension { Text = "Buy" }.ProvideValue(null);
                // Each new button subscribes separately, and all of them forward clicks to the
                // same page method.
                buyButton.Clicked += BtnBuy_OnClicked;
                layout.Children.Add(buyButton);

                return layout;
            });
        }

        #endregion
    }
}
