/*
 * Builds, in code, the parts of the message page that let the user pick workers and send. The
 * constructor hides the navigation bar, loads the XAML and chooses a view model by the isMessage
 * flag. CreateWorkerSelectionContent stacks a multi-select worker list, a growing spacer and a
 * styled send button in a centered column. CreateSelectedWorkerChip makes a closable chip that
 * shows a worker's LastName. Every binding path resolves against whatever binding context the
 * views receive.
 */
using Newtonsoft.Json;
using SkiaSharp;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Helpers.Online;
using Pelberia.Mobile.Managers;
using Pelberia.Mobile.Menu;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WriteMessagePage : ContentPage
    {

        public WriteMessagePage(bool isMessage = false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // True gives a MessageViewModel; the default false gives an AnnoucementViewModel, so
            // callers that pass nothing get the announcement flavour.
            if (isMessage) {
                this.BindingContext = new MessageViewModel();
            } else {
                this.BindingContext = new AnnoucementViewModel();
            }
        }

        private View CreateSelectedWorkerChip()
        {
            var chip = new SfChip {
                HeightRequest = 40
            };
            // The text comes from the LastName property of the chip's binding context, so the chip
            // has to sit under an item that has that property.
            chip.SetBinding(SfButton.TextProperty, "LastName");
            chip.SetValue(SfButton.BackgroundColorProperty, Color.FromHex("#00BDAE"));
            chip.ShowCloseButton = true;
            chip.ShowSelectionIndicator = false;
            chip.ImageAlignment = Alignment.Start;
            chip.FontSize = 12;
            chip.CloseButtonColor = Color.White;

            var layout = new StackLayout();
            layout.Children.Add(chip);
            return layout;
        }

        private View CreateWorkerSelectionContent()
        {
            var layout = new FlexLayout {
                Direction = FlexDirection.Column,
                AlignItems = FlexAlignItems.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var workersList = new SfListView();
            workersList.SetBinding(SfListView.ItemsSourceProperty, "AllWorkers");
            workersList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            // Binding SelectedItems to SelectedWorkers lets the user's multiple choices reach the
            // view model.
            workersList.SetBinding(SfListView.SelectedItemsProperty, "SelectedWorkers");
            workersList.AutoFitMode = AutoFitMode.DynamicHeight;
            workersList.ItemSize = 60;
            workersList.VerticalOptions = LayoutOptions.FillAndExpand;
            workersList.ItemTemplate = new DataTemplate(CreateWorkerItem);
            workersList.SelectedItemTemplate = new DataTemplate(CreateSelectedWorkerItem);
            layout.Children.Add(workersList);

            var spacer = new FlexLayout();
            // With a grow factor of 1, the empty spacer takes up the free height, which pushes the
            // send button to the bottom of the column.
            FlexLayout.SetGrow(spacer, 1f);
            layout.Children.Add(spacer);

            var btnSendMessage = new SfButton {
                StyleId = "btnSendMessage"
            };
            FlexLayout.SetAlignSelf(btnSendMessage, FlexAlignSelf.Center);
            object buttonStyle;
            // The page's own resources are checked before the application's; if neither has the
            // key, the button keeps its default look.
            if (Resources.TryGetValue("GeneralButtonStyle", out buttonStyle) || Application.Current.Resources.TryGetValue("GeneralButtonStyle", out buttonStyle)) {
                btnSendMessage.Style = (Style)buttonStyle;
            }
            // ProvideValue is called directly to get the translated "Send" text outside XAML.
            btnSendMessage.Text = (string)new TranslateExtension { Text = "Send" }.ProvideValue(null);
            btnSendMessage.CommandParameter = "txtEditorPopup";
            layout.Children.Add(btnSendMessage);

            return layout;
        }
    }
}
