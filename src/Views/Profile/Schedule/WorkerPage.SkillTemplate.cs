/*
 * Builds the item template for a skill list in which each item exposes a Key and a Value with a
 * Count. The item renders as a centered "Key (Count)" label inside a styled PancakeView card, and
 * a tap runs WorkersSkillCommand with the item's Value as its parameter. Styles and the converter
 * are looked up in Application.Current.Resources, so each of those keys must exist there or the
 * lookup fails when a cell is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Controls;
using Syncfusion.XForms.TabView;
using Pelberia.Mobile.Controls.Workers;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    public partial class WorkerPage : ContentPage
    {
        /// <summary>
        /// Returns a template rather than a view so the list can create one visual tree per item.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs for every cell the list creates, so each cell gets its own gesture
            // and spans instead of sharing instances.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Inside a cell the binding context is the data item, so the command comes from
                // listViewSkill's BindingContext rather than from the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.WorkersSkillCommand", source: listViewSkill));
                // The command receives the item's Value, the same object whose Count the label
                // shows.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".Value"));

                var keySpan = new Span();
                keySpan.SetBinding(Span.TextProperty, new Binding("Key", converter: (IValueConverter)Application.Current.Resources["StringNoRoleIfEmptyConverter"]));

                // For example, a Key of "Cook" whose Value holds three entries renders as "Cook
                // (3)" if the converter leaves the key unchanged.
                var countSpan = new Span();
                countSpan.SetBinding(Span.TextProperty, new Binding("Value.Count"));

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new PancakeView
                        {
                            Style = (Style)Application.Current.Resources["DateMenuPancakeStyle"],
                            Content = new Grid
                            {
                                Children =
                                {
                                    new StackLayout
                                    {
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                        Children =
                                        {
                                            new Label
                                            {
                                                Style = (Style)Application.Current.Resources["SquareMenuIconLabelStyle"],
                                                FormattedText = new FormattedString
                                                {
                                                    Spans =
                                                    {
                                                        keySpan,
                                                        new Span
                                                        {
                                                            Text = " ("
                                                        },
                                                        countSpan,
                                                        new Span
                                                        {
                                                            Text = ")"
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
                // The tap is attached to the outer grid, so a tap anywhere on the card fires it,
                // including outside the label text.
                grid.GestureRecognizers.Add(tapGesture);

                // The wrapper adds 15 units of horizontal margin and no vertical margin around
                // each card.
                return new StackLayout
                {
                    Style = (Style)Application.Current.Resources["DateMenuStyle"],
                    Margin = new Thickness(15, 0),
                    Children =
                    {
                        grid
                    }
                };
            });
        }
    }
}
