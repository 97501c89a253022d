/*
 * Builds in code the view tree for one skill item: a styled stack holding a card, which holds a
 * column layout with a bold label bound to SkillName. Styles and the font are looked up by key,
 * first in the owning page's resources and then in the application's.
 */
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    public partial class CardsCertificatesPage : ContentPage
    {
        private sealed class SkillTemplate
        {
            /// <summary>
            /// Page whose Resources are searched first; if it is null, only application resources
            /// are used.
            /// </summary>
            internal CardsCertificatesPage root;

            /// <summary>
            /// Each call creates a new, separate tree, so views are never shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemLayout = new StackLayout
                {
                    Style = (Style)FindResource("RectangleMenuStyle")
                };

                var card = new PancakeView
                {
                    Style = (Style)FindResource("RectangleMenuPancakeStyle")
                };

                var content = new FlexLayout
                {
                    Direction = FlexDirection.Column,
                    Padding = new Thickness(15d)
                };

                var skillLabel = new Label();
                // The path is resolved against the BindingContext that the label inherits from
                // itemLayout.
                skillLabel.SetBinding(Label.TextProperty, "SkillName");
                skillLabel.FontFamily = (string)FindResource("Montserrat-Bold");
                skillLabel.FontSize = 16d;

                content.Children.Add(skillLabel);
                card.Content = content;
                itemLayout.Children.Add(card);
                return itemLayout;
            }

            private object FindResource(string key)
            {
                object value;
                // A page-level key takes precedence over an application key with the same name.
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // When no dictionary holds the key, the style and font casts in LoadDataTemplate
                // get null and the defaults stay in place.
                return null;
            }
        }
    }
}
