/*
 * A horizontal row of two labels, an icon and a bold title, built in code and driven by three
 * bindable properties. Each label binds with this control as its source, so setting Title,
 * TextIcon or StyleIcon updates the row without depending on BindingContext.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile.Controls
{
    // Titre des pages: une icône (police d'icônes) suivie du titre.
    public class StandardPageTitle : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(StandardPageTitle));
        public static readonly BindableProperty TextIconProperty = BindableProperty.Create(nameof(TextIcon), typeof(string), typeof(StandardPageTitle));
        /// <summary>
        /// StyleIcon is applied as the icon label's Style; when it is null, the label keeps its
        /// default look.
        /// </summary>
        public static readonly BindableProperty StyleIconProperty = BindableProperty.Create(nameof(StyleIcon), typeof(Style), typeof(StandardPageTitle));

        public StandardPageTitle()
        {
            // Both labels are centred vertically so that the icon and the title line up even when
            // their sizes differ.
            var icon = new Label { VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Label.TextProperty, new Binding(nameof(TextIcon), source: this));
            icon.SetBinding(StyleProperty, new Binding(nameof(StyleIcon), source: this));

            // The title's size and weight are fixed here and are not exposed as properties.
            var title = new Label { FontSize = 20, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            // The icon comes first, 10 units before the title.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10, Children = { icon, title } };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string TextIcon
        {
            get => (string)GetValue(TextIconProperty);
            set => SetValue(TextIconProperty, value);
        }

        public Style StyleIcon
        {
            get => (Style)GetValue(StyleIconProperty);
            set => SetValue(StyleIconProperty, value);
        }
    }
}
