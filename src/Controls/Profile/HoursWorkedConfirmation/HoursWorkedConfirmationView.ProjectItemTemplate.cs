/*
 * Builds the item template for a list of projects: each item is a styled stack holding a grid,
 * then a PancakeView, then a centred label bound to the item's ProjectNumber. Styles are looked up
 * by key in the view's own resources first, then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;


using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms.Internals;

using Syncfusion.XForms.Buttons;
using static Syncfusion.XForms.PopupLayout.RelativePosition;


namespace Pelberia.Mobile.Controls.Profile.HoursWorkedConfirmation
{
    public partial class HoursWorkedConfirmationView : ContentView
    {
        private DataTemplate CreateProjectItemTemplate()
        {
            // The factory runs for each realised item, so every row gets its own controls instead
            // of sharing one instance.
            return new DataTemplate(() =>
            {
                var projectNumberLabel = new Label
                {
                    Style = GetResourceStyle("SquareMenuIconLabelStyle")
                };
                // The path resolves against each row's BindingContext, which is the item the
                // template is applied to.
                projectNumberLabel.SetBinding(Label.TextProperty, "ProjectNumber");

                var labelLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                labelLayout.Children.Add(projectNumberLabel);

                var contentGrid = new Grid();
                contentGrid.Children.Add(labelLayout);

                var pancake = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Style = GetResourceStyle("DateMenuPancakeStyle"),
                    Content = contentGrid
                };

                var itemGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                itemGrid.Children.Add(pancake);

                var itemLayout = new StackLayout
                {
                    Style = GetResourceStyle("DateMenuStyle")
                };
                itemLayout.Children.Add(itemGrid);

                return itemLayout;
            });
        }

        private Style GetResourceStyle(string key)
        {
            // A local entry wins even when it isn't a Style; the as cast then returns null and the
            // application resources are not checked.
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
                return localValue as Style;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            // Returning null leaves the control with its default appearance.
            return null;
        }
    }
}
