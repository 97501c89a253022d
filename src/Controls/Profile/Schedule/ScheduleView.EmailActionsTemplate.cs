/*
 * Builds a data template holding two tappable, rounded menu buttons for schedule email actions.
 * Each button comes from CreateMenuItem, which styles its layers through FindStyle. FindStyle
 * prefers this view's resources and falls back to the application's.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
	public partial class ScheduleView : ContentView
	{

		public ScheduleView()
		{
			InitializeComponent();


		}

        #region UI_VALUES

        private DataTemplate CreateEmailActionsTemplate()
        {
            // The factory runs each time the template is applied, so every instance gets fresh
            // views and its own tap subscriptions.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The order of adding sets the stacking order, with the team email item above the
                // work order item.
                container.Children.Add(CreateMenuItem("SendEmailToTeam", WriteMessageClicked));
                container.Children.Add(CreateMenuItem("SendWorkOrderByEmail", SendWorkOrderByEmail));

                return container;
            });
        }

        private View CreateMenuItem(string textKey, EventHandler tapped)
        {
            var menu = new StackLayout
            {
                Style = FindStyle("RectangleMenuStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0)
            };

            var pancake = new PancakeView
            {
                Style = FindStyle("RectangleMenuPancakeStyle"),
                CornerRadius = new CornerRadius(10)
            };

            var tapGesture = new TapGestureRecognizer();
            // The handler sits on the rounded frame rather than the label, so a tap anywhere
            // inside the frame fires it.
            tapGesture.Tapped += tapped;
            pancake.GestureRecognizers.Add(tapGesture);

            var label = new Label
            {
                Style = FindStyle("SettingsLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null)
            };

            pancake.Content = label;
            menu.Children.Add(pancake);

            return menu;
        }

        private Style FindStyle(string key)
        {
            // A local resource wins over an application-wide one with the same key. A value under
            // the key that is not a Style makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }

            return (Style)Application.Current.Resources[key];
        }

        #endregion

        #region PRIVATE_PROPERTIES



        #endregion


        #region UI_HANDLERS

        #endregion
    }
}
