/*
 * Builds, in code, the visual tree for one timesheet row. It lays out a three-column grid: in the
 * left cell, a telework icon and a project code; in the middle, a framed panel with the in and out
 * times split by a thin line; on the right, a task icon. Row-level values bind to each item's own
 * BindingContext. CanEdit and IsProjectManager are read from timesheetView's BindingContext.
 * Styles, fonts and converters come from GetStaticResource, which checks the view's resources
 * before the application's.
 */
using System;
using System.Threading.Tasks;
using Syncfusion;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
	public partial class TimesheetView : ContentView
	{
        #region DataTemplate

        /// <summary>
        /// Each call returns a new grid, so no row shares elements or bindings with another row.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // The 70-unit side columns frame an auto-sized middle column, which keeps the times
            // panel centred.
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                    {
                            new ColumnDefinition {
                                    Width = new GridLength(70)
                                },
                            new ColumnDefinition {
                                    Width = GridLength.Auto
                                },
                            new ColumnDefinition {
                                    Width = new GridLength(70)
                                }
                    },
                RowDefinitions =
                    {
                        new RowDefinition { Height=  GridLength.Auto },
                    }
            };

            var teleworkLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 20,
                Style = (Style)GetStaticResource("MaterialIcon"),
                Text = "\uF2DC"
            };
            // The telework icon and the project code label share cell (0, 0), so when both are
            // visible they overlap there.
            Grid.SetRow(teleworkLabel, 0);
            Grid.SetColumn(teleworkLabel, 0);
            // This binding has no source, so it resolves against the row's inherited
            // BindingContext.
            teleworkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Telework"));
            teleworkLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            grid.Children.Add(teleworkLabel);

            var projectCodeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 18
            };
            Grid.SetRow(projectCodeLabel, 0);
            Grid.SetColumn(projectCodeLabel, 0);
            // Because source is timesheetView, this path reads IsProjectManager from that view's
            // BindingContext rather than from the row item.
            projectCodeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsProjectManager", source: timesheetView));
            projectCodeLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            // The code sits in its own bound span after a fixed "#" span, so a code of 42 shows as
            // #42.
            var projectCodeSpan = new Span();
            projectCodeSpan.SetBinding(Span.TextProperty, new Binding("ProjectCode"));
            projectCodeLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = "#"
                    },
                    projectCodeSpan
                }
            };
            grid.Children.Add(projectCodeLabel);

            // The panel's look comes entirely from the TimesheetElementStyle resource.
            var timesPanel = new PancakeView
            {
                Style = (Style)GetStaticResource("TimesheetElementStyle")
            };
            Grid.SetRow(timesPanel, 0);
            Grid.SetColumn(timesPanel, 1);

            // The inner width is 70 + 1 + 70 = 141, plus 5 padding on each side, for 151 in total.
            var timesGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(5),
                ColumnDefinitions =
                {
                    new ColumnDefinition {
                            Width = new GridLength(70)
                        },
                    new ColumnDefinition {
                            Width = new GridLength(1)
                        },
                    new ColumnDefinition {
                            Width = new GridLength(70)
                        }
                },
                RowDefinitions =
                {
                     new RowDefinition { Height = new GridLength(30) },
                }
            };

            var timeInLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)GetStaticResource("Montserrat-Regular"),
                FontSize = 18
            };
            Grid.SetRow(timeInLabel, 0);
            Grid.SetColumn(timeInLabel, 0);
            // The converter turns the outer view's CanEdit value into a text decoration for the
            // time label.
            timeInLabel.SetBinding(Label.TextDecorationsProperty, new Binding("BindingContext.CanEdit", converter: (IValueConverter)GetStaticResource("TextUnderlineConverter"), source: timesheetView));
            // TimeAltKeyToStringConverter formats the row's TimeAltKeyIn value for display.
            timeInLabel.SetBinding(Label.TextProperty, new Binding("TimeAltKeyIn", converter: (IValueConverter)GetStaticResource("TimeAltKeyToStringConverter")));
            timeInLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            timesGrid.Children.Add(timeInLabel);

            // The 1-unit column gives this BoxView its width, and its colour follows the
            // PelberiaColor resource.
            var separator = new BoxView();
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            separator.SetDynamicResource(BoxView.ColorProperty, "PelberiaColor");
            timesGrid.Children.Add(separator);

            var timeOutLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)GetStaticResource("Montserrat-Regular"),
                FontSize = 18
            };
            Grid.SetRow(timeOutLabel, 0);
            Grid.SetColumn(timeOutLabel, 2);
            timeOutLabel.SetBinding(Label.TextDecorationsProperty, new Binding("BindingContext.CanEdit", converter: (IValueConverter)GetStaticResource("TextUnderlineConverter"), source: timesheetView));
            timeOutLabel.SetBinding(Label.TextProperty, new Binding("TimeAltKeyOut", converter: (IValueConverter)GetStaticResource("TimeAltKeyToStringConverter")));
            timeOutLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            timesGrid.Children.Add(timeOutLabel);

            timesPanel.Content = timesGrid;
            grid.Children.Add(timesPanel);

            var taskLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 20,
                Style = (Style)GetStaticResource("MaterialIcon"),
                Text = "\uF39A"
            };
            Grid.SetRow(taskLabel, 0);
            Grid.SetColumn(taskLabel, 2);
            // IsNotEmptyStringConverter turns the Task value into a visibility flag.
            taskLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Task", converter: (IValueConverter)GetStaticResource("IsNotEmptyStringConverter")));
            taskLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            grid.Children.Add(taskLabel);

            return grid;
        }

        /// <summary>
        /// Lookup order matters: a key defined on this view hides an application-wide key with the
        /// same name.
        /// </summary>
        private object GetStaticResource(string key)
        {
            // Resources is checked for null before the lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // When neither dictionary has the key, the result is null, and the casts at the call
            // sites pass that null through.
            return null;
        }

        #endregion
    }
}
