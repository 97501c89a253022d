/*
 * Builds in code the card shown for one concrete pouring entry. A styled container holds a six-row
 * text grid and a narrow side column. The text grid shows project, sector, time, precision,
 * supplier and quantity values. The side column holds state and orientation badges and two
 * optional supplier pictures. LoadConcretePouringTemplate assembles the tree through the label,
 * picture and resource helpers below. Bindings without an explicit source resolve against the
 * entry set as the view's BindingContext, so one card serves any item once it receives that
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring {
    public partial class ConcretePouringPage : ContentPage {
        /// <summary>
        /// Returns the card's root view. The tap gesture sits on the inner StackLayout, which wraps
        /// the whole grid, so a tap anywhere on the card's content triggers it.
        /// </summary>
        private View LoadConcretePouringTemplate () {
            var container = new PancakeView {
                Style = (Style) LookupResource ("ConcreteContainer")
            };

            var content = new StackLayout { Spacing = 0 };

            var tap = new TapGestureRecognizer ();
            // A tap raises the Detail_OnTapped handler and also runs the bound command.
            tap.Tapped += Detail_OnTapped;
            // Uses source: this so the path starts at the page and reaches the page's view model
            // through BindingContext, not the entry's context.
            tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.OpenMenuActionCommand", source: this));
            // Path "." passes the entry bound to this card as the command parameter, so the
            // command knows which item was tapped.
            tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
            content.GestureRecognizers.Add (tap);

            // The star column takes the remaining width for the text lines, and the auto column
            // fits the side column. There is one auto-height row per text line.
            var grid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var projectLabel = CreateValueLabel ("CompleteProjectInfos");
            Grid.SetRow (projectLabel, 0);
            Grid.SetColumn (projectLabel, 0);
            grid.Children.Add (projectLabel);

            // Not given a column, so it falls back to the grid's default column 0, the same as the
            // project label.
            var sectorLabel = CreateValueLabel ("SectorInfo");
            Grid.SetRow (sectorLabel, 1);
            grid.Children.Add (sectorLabel);

            // Its column layout comes entirely from the LabelValueGrid style, unlike the sibling
            // grids that define their own columns.
            var timeGrid = new Grid {
                Style = (Style) LookupResource ("LabelValueGrid")
            };
            Grid.SetRow (timeGrid, 2);
            var timeCaption = CreateCaptionLabel ("ConcretePouringTime");
            Grid.SetColumn (timeCaption, 0);
            timeGrid.Children.Add (timeCaption);
            var timeValue = CreateValueLabel ("PouringTime");
            Grid.SetColumn (timeValue, 1);
            timeGrid.Children.Add (timeValue);
            grid.Children.Add (timeGrid);

            // The caption gets an auto width and the value takes the rest. A long precision text
            // therefore stays beside its caption instead of pushing it.
            var precisionGrid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 2
            };
            Grid.SetRow (precisionGrid, 3);
            var precisionCaption = CreateCaptionLabel ("ConcretePouringPrecision");
            Grid.SetColumn (precisionCaption, 0);
            precisionGrid.Children.Add (precisionCaption);
            var precisionValue = CreateValueLabel ("PrecisionsFormatted");
            Grid.SetColumn (precisionValue, 1);
            precisionGrid.Children.Add (precisionValue);
            grid.Children.Add (precisionGrid);

            // The 15-unit top margin visually separates the supplier and quantity lines from the
            // identification lines above.
            var supplierGrid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 2,
                Margin = new Thickness (0, 15, 0, 0)
            };
            Grid.SetRow (supplierGrid, 4);
            var supplierCaption = CreateCaptionLabel ("ConcreteSupplier");
            Grid.SetColumn (supplierCaption, 0);
            supplierGrid.Children.Add (supplierCaption);
            var supplierValue = CreateValueLabel ("SupplierName");
            Grid.SetColumn (supplierValue, 1);
            supplierGrid.Children.Add (supplierValue);
            grid.Children.Add (supplierGrid);

            // Four auto columns place two caption/value pairs side by side: volume in columns 0
            // and 1, area in columns 2 and 3.
            var quantityGrid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow (quantityGrid, 5);
            var volumeCaption = CreateCaptionLabel ("ConcreteCubicMeter");
            Grid.SetColumn (volumeCaption, 0);
            quantityGrid.Children.Add (volumeCaption);
            var volumeValue = CreateValueLabel ("Volume");
            Grid.SetColumn (volumeValue, 1);
            quantityGrid.Children.Add (volumeValue);
            var areaCaption = CreateCaptionLabel ("ConcreteArea");
            Grid.SetColumn (areaCaption, 2);
            quantityGrid.Children.Add (areaCaption);
            var areaValue = CreateValueLabel ("SquareFoot");
            Grid.SetColumn (areaValue, 3);
            // Visibility is derived from SquareFoot through the named converter. Only the value is
            // affected; the area caption in column 2 stays visible regardless.
            areaValue.SetBinding (VisualElement.IsVisibleProperty, new Binding ("SquareFoot", converter: (IValueConverter) LookupResource ("StringVisibleNotEmptyConverter")));
            quantityGrid.Children.Add (areaValue);
            grid.Children.Add (quantityGrid);

            // The fixed 42-unit width is enough for two 20-unit badges plus 2 units of spacing (20
            // + 2 + 20 = 42).
            var sideGrid = new Grid {
                WidthRequest = 42,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetColumn (sideGrid, 1);
            // Spans the rows of the outer grid, so the badges and pictures sit in column 1 beside
            // the whole text block.
            Grid.SetRowSpan (sideGrid, 8);

            var iconsLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2
            };
            Grid.SetRow (iconsLayout, 0);

            var stateLayout = new StackLayout { HeightRequest = 20 };
            // A corner radius of 10 on a 20×20 view gives a full circle, with a white fill and
            // black 1-unit border.
            var stateIcon = new PancakeView {
                CornerRadius = new CornerRadius (10),
                HeightRequest = 20,
                WidthRequest = 20,
                BackgroundColor = Color.White,
                Border = new Border { Thickness = 1, Color = Color.Black }
            };
            var stateLabel = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                TextColor = Color.Black,
                Style = (Style) LookupResource ("FontPelberia")
            };
            // The badge glyph is computed from PouringState by the converter. It is shown with the
            // FontPelberia style.
            stateLabel.SetBinding (Label.TextProperty, new Binding ("PouringState", converter: (IValueConverter) LookupResource ("ConcretePouringStateIconTextConverter")));
            stateIcon.Content = stateLabel;
            stateLayout.Children.Add (stateIcon);
            iconsLayout.Children.Add (stateLayout);

            var orientationLayout = new StackLayout { HeightRequest = 20 };
            var orientationIcon = new PancakeView {
                CornerRadius = new CornerRadius (10),
                HeightRequest = 20,
                WidthRequest = 20
            };
            // All four bindings for this badge read PouringOrientationId through separate
            // converters. A change to that id updates border, background, text color and glyph
            // together.
            orientationIcon.SetBinding (PancakeView.BorderProperty, new Binding ("PouringOrientationId", converter: (IValueConverter) LookupResource ("ConcretePouringIconBorderConverter")));
            orientationIcon.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("PouringOrientationId", converter: (IValueConverter) LookupResource ("ConcretePouringIconBackgroundColorConverter")));
            var orientationLabel = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                Style = (Style) LookupResource ("FontPelberia")
            };
            orientationLabel.SetBinding (Label.TextColorProperty, new Binding ("PouringOrientationId", converter: (IValueConverter) LookupResource ("ConcretePouringIconColorConverter")));
            orientationLabel.SetBinding (Label.TextProperty, new Binding ("PouringOrientationId", converter: (IValueConverter) LookupResource ("ConcretePouringIconTextConverter")));
            orientationIcon.Content = orientationLabel;
            orientationLayout.Children.Add (orientationIcon);
            iconsLayout.Children.Add (orientationLayout);

            sideGrid.Children.Add (iconsLayout);

            // Placed in the side grid's second row, below the badges.
            var picturesLayout = new StackLayout ();
            Grid.SetRow (picturesLayout, 1);
            // Each picture is shown or hidden by its Has flag and loads from the matching URI
            // property of the entry.
            picturesLayout.Children.Add (CreatePicture ("HasConcreteSupplierPicture", "ConcreteSupplierPicture"));
            picturesLayout.Children.Add (CreatePicture ("HasConcretePouringEquipmentSupplierPicture", "ConcretePouringEquipmentSupplierPicture"));
            sideGrid.Children.Add (picturesLayout);

            grid.Children.Add (sideGrid);

            content.Children.Add (grid);
            container.Content = content;
            return container;
        }

        /// <summary>
        /// Binds Text to the given property path of the entry, so the label updates when that
        /// property changes.
        /// </summary>
        private Label CreateValueLabel (string path) {
            var label = new Label {
                Style = (Style) LookupResource ("ConcreteGeneralInfoValue")
            };
            label.SetBinding (Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// The caption is translated once, when the template is built, and stored as a plain
        /// string. It does not follow later changes unless the template is rebuilt.
        /// </summary>
        private Label CreateCaptionLabel (string textKey) {
            return new Label {
                Text = (string) new TranslateExtension { Text = textKey }.ProvideValue (null),
                Style = (Style) LookupResource ("ConcreteGeneralInfoLabel")
            };
        }

        /// <summary>
        /// Static because it uses no page resources. Each image is capped at 36×36 and scaled with
        /// AspectFit so the whole picture stays visible.
        /// </summary>
        private static Image CreatePicture (string visiblePath, string uriPath) {
            var image = new Image {
                WidthRequest = 36,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit
            };
            image.SetBinding (VisualElement.IsVisibleProperty, visiblePath);
            // Caching is enabled so cards that show the same URI can reuse the downloaded image.
            var source = new UriImageSource { CachingEnabled = true };
            source.SetBinding (UriImageSource.UriProperty, uriPath);
            image.Source = source;
            return image;
        }

        /// <summary>
        /// Checks the page's own dictionary first, so a page-level key overrides an
        /// application-level one. A key missing from both makes the application indexer throw. A
        /// value of the wrong type makes the caller's cast throw.
        /// </summary>
        private object LookupResource (string key) {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
