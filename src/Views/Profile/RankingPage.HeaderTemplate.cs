/*
 * Builds the header row for the ranking list as a data template, entirely in code. The template's
 * factory creates a nine-column grid: the even columns are thin separators and the odd columns
 * hold the Rank, Name, Region and Points headings. Label text comes from the translation markup
 * extension, and the page's styles are looked up in the page's resources first, then in the
 * application's. The Region heading is the only cell that reacts to taps; it forwards them to the
 * page's region filter handler.
 */
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class RankingPage : ContentPage
    {
        private DataTemplate CreateRankingHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so each header gets its own
            // grid and its own tap handler.
            return new DataTemplate(LoadRankingHeader);
        }

        private object LoadRankingHeader()
        {
            var header = new Grid { HeightRequest = 40 };
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "PelberiaColor");
            // The 2-unit columns at 0, 2, 4, 6 and 8 are the separators. Rank and Points have
            // fixed widths, and Name and Region split the rest equally. For example, at a width of
            // 400 the fixed columns take 10+50+90=150, leaving 125 each for Name and Region.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });

            header.Children.Add(CreateHeaderCell("Rank", 1));
            header.Children.Add(CreateHeaderCell("Name", 3));

            // The Region cell is a separate grid so the tap covers the whole column and not only
            // the label.
            var regionCell = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(regionCell, 5);
            var regionTap = new TapGestureRecognizer();
            regionTap.Tapped += FilterRegion_OnClicked;
            regionCell.GestureRecognizers.Add(regionTap);

            var regionContent = new FlexLayout
            {
                AlignItems = FlexAlignItems.Center,
                JustifyContent = FlexJustify.Center
            };
            regionContent.Children.Add(new Label
            {
                BackgroundColor = Color.Transparent,
                Text = Translate("Region"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                TextColor = Color.White
            });
            var dropDownIcon = new Label
            {
                FontSize = 16,
                TextColor = Color.White,
                Style = FindStyle("MaterialIcon"),
                Padding = new Thickness(5, 5, 0, 0),
                Text = "\uF140"
            };
            // Start alignment plus the 5-unit top padding moves the icon off the centre line that
            // the label uses.
            FlexLayout.SetAlignSelf(dropDownIcon, FlexAlignSelf.Start);
            regionContent.Children.Add(dropDownIcon);
            regionCell.Children.Add(regionContent);
            header.Children.Add(regionCell);

            header.Children.Add(CreateHeaderCell("Points", 7));

            // Each separator is painted with the page background, so it shows as a gap in the
            // header colour.
            header.Children.Add(CreateSeparator(0));
            header.Children.Add(CreateSeparator(2));
            header.Children.Add(CreateSeparator(4));
            header.Children.Add(CreateSeparator(6));
            header.Children.Add(CreateSeparator(8));

            return header;
        }

        /// <summary>
        /// Returns a full-size cell placed in the given column, holding a bold, centred white label
        /// with the translated text for the key.
        /// </summary>
        private static View CreateHeaderCell(string textKey, int column)
        {
            var cell = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cell, column);
            cell.Children.Add(new Label
            {
                BackgroundColor = Color.Transparent,
                Text = Translate(textKey),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return cell;
        }

        private static View CreateSeparator(int column)
        {
            var separator = new BoxView();
            Grid.SetColumn(separator, column);
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");
            return separator;
        }

        /// <summary>
        /// Resolves the markup extension from code without a service provider and casts its result
        /// to a string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Checks the page's resources first, so a page-level style overrides an application one.
        /// Returns null when the key is found in neither, or when the value found is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            object style;
            if (Resources.TryGetValue(key, out style)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out style)))
            {
                return style as Style;
            }
            return null;
        }
    }
}
