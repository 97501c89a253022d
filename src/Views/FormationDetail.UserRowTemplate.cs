/*
 * Builds in code the visual tree for one user row: a two-column Grid whose first column holds a
 * round, bordered 50x50 frame showing either a profile picture or a fallback icon, and whose
 * second column shows the user's name. The image and the icon both take their visibility from
 * HasProfilePicture, the icon's through a converter looked up by key. FindResource resolves the
 * converter, the style and the font by searching the parent elements' resources first and the
 * application's after. No binding source is set here, so the bindings resolve against whatever
 * binding context the returned grid receives.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using PancakeView = Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views
{
	public partial class FormationDetail : ContentPage
	{
        private sealed partial class UserRowTemplate
        {
            internal object LoadDataTemplate()
            {
                ColumnDefinition columnDefinition = new ColumnDefinition();
                ColumnDefinition columnDefinition2 = new ColumnDefinition();
                INameScope nameScope = new NameScope();
                Image image = new Image();
                Grid grid = new Grid();
                // The name scope is attached to the grid so the image registered next can be found
                // by "profileImage" within this row; StyleId is filled in only when it is still
                // unset.
                NameScope.SetNameScope(grid, nameScope);
                nameScope.RegisterName("profileImage", image);
                if (image.StyleId == null)
                {
                    image.StyleId = "profileImage";
                }
                // The first column is fixed at 50 units to fit the 50x50 frame, and the second
                // column sizes itself to the name label.
                columnDefinition.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("50"));
                grid.ColumnDefinitions.Add(columnDefinition);
                columnDefinition2.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                grid.ColumnDefinitions.Add(columnDefinition2);
                PancakeView.PancakeView pancakeView = new PancakeView.PancakeView();
                pancakeView.SetValue(Grid.ColumnProperty, 0);
                // A corner radius of 25, half of the 50-unit width and height, turns the frame
                // into a circle.
                pancakeView.SetValue(PancakeView.PancakeView.CornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("25"));
                pancakeView.SetValue(VisualElement.BackgroundColorProperty, Color.White);
                pancakeView.SetValue(VisualElement.HeightRequestProperty, 50.0);
                pancakeView.SetValue(VisualElement.WidthRequestProperty, 50.0);
                pancakeView.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
                PancakeView.BorderMarkupExtension border = new PancakeView.BorderMarkupExtension
                {
                    Color = new Color(0.800000011920929, 0.800000011920929, 0.800000011920929, 1.0),
                    Thickness = 4
                };
                // ProvideValue is called with no service provider, and the Border it returns is
                // set directly as the frame's border.
                object value = ((IMarkupExtension<PancakeView.Border>)border).ProvideValue(null);
                pancakeView.SetValue(PancakeView.PancakeView.BorderProperty, value);
                pancakeView.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                StackLayout stackLayout = new StackLayout();
                stackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                stackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);

                Label label = new Label();
                // If the converter key is not found, FindResource returns null and the binding
                // applies HasProfilePicture without conversion.
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                label.SetValue(Label.FontSizeProperty, 30.0);
                label.SetValue(Label.TextColorProperty, new Color(0.800000011920929, 0.800000011920929, 0.800000011920929, 1.0));
                label.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                // A missing style key leaves Style null, so the label keeps its default look apart
                // from the values set here.
                label.Style = (Style)FindResource("FontAwesomeIconFill");
                label.SetValue(Label.TextProperty, "\uF007");
                stackLayout.Children.Add(label);

                image.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasProfilePicture"));
                image.SetValue(Image.AspectProperty, Aspect.AspectFill);
                UriImageSource uriImageSource = new UriImageSource();
                uriImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));
                // With caching off, the picture is loaded from the bound ProfilePicture address
                // each time rather than from the image cache.
                uriImageSource.CachingEnabled = false;
                image.SetValue(Image.SourceProperty, uriImageSource);
                stackLayout.Children.Add(image);
                // The stack holding the icon and the image becomes the frame's single content, and
                // the frame sits in column 0.
                pancakeView.SetValue(ContentView.ContentProperty, stackLayout);
                grid.Children.Add(pancakeView);

                Label label2 = new Label();
                label2.SetValue(Grid.ColumnProperty, 1);
                label2.SetBinding(Label.TextProperty, new Binding("CompleteName"));
                // As a dynamic resource, the text color follows later changes to "PelberiaColor",
                // unlike the values FindResource reads once.
                label2.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                label2.SetValue(Label.PaddingProperty, new Thickness(10.0, 0.0, 0.0, 0.0));
                label2.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                label2.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                // A missing font key yields null, which leaves the label on its default font
                // family.
                label2.FontFamily = (string)FindResource("Montserrat-Medium");
                label2.SetValue(Label.FontSizeProperty, 14.0);
                grid.Children.Add(label2);
                return grid;
            }

            /// <summary>
            /// Checks each entry of parentValues in order and returns the first hit from its
            /// Resources, then tries Application.Current's resources, and returns null when neither
            /// has the key.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // Entries that are not VisualElements, or that have no resource
                        // dictionary, are skipped without stopping the search.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
