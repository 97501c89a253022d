/*
 * Sets up the event detail page after its XAML loads: three labels get localized text, and
 * InvitationTempCardList gets an item template built in code. Each item becomes a two-column grid
 * that acts as a radio-button row. Two icon labels share column 0 and swap visibility on the
 * item's IsChecked value, while column 1 shows the item's LabelToDisplay. A tap anywhere on a row
 * goes to RadioButtonList_OnTapped.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetail : ContentPage
    {
        public EventDetail()
        {
            // InitializeComponent must run first, because the named labels and the list stay null
            // until the XAML has been loaded.
            InitializeComponent();
            
            LblNoOfGuest.Text = LocalizationResourceManager.Current["NoOfGuest"];
            LblDateTitle.Text = LocalizationResourceManager.Current["Date"];
            LblReservechair.Text = LocalizationResourceManager.Current["ReserveChairs"];
            // The factory runs for each row the list creates, so every row gets its own
            // recognizer, grid and labels, and its bindings resolve against that row's item.
            InvitationTempCardList.ItemTemplate = new DataTemplate(() =>
            {
                TapGestureRecognizer radioButtonTap = new TapGestureRecognizer();
                // The recognizer is attached to the grid instead of a label, so a tap on the icon
                // or on the text raises the same handler.
                radioButtonTap.Tapped += RadioButtonList_OnTapped;

                // Column 0 is fixed at 25 units to match the icons' WidthRequest, and column 1
                // takes the remaining width.
                Grid radioButtonItemGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition {Width=new GridLength(25)}, new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star)} },
                    GestureRecognizers =
                    {
                        radioButtonTap
                    }
                };

                Label radioButtonIcon = new Label();
                Grid.SetColumn(radioButtonIcon, 0);
                // This icon shows only while IsChecked is false, through the
                // NegateBooleanConverter resource. Together with the selected icon below, exactly
                // one of the two icons is visible.
                radioButtonIcon.SetBinding(Label.IsVisibleProperty, new Binding("IsChecked", converter: (Application.Current.Resources["NegateBooleanConverter"] as IValueConverter)));
                radioButtonIcon.FontSize = 25;
                radioButtonIcon.WidthRequest = 25;
                radioButtonIcon.Style = (Style)Application.Current.Resources["FontAwesomeIconRegular"];
                radioButtonIcon.Text = "\uF111";
                // SetDynamicResource makes the colour follow LabelItemColor if that resource
                // changes, unlike the one-time lookups used for Style.
                radioButtonIcon.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                radioButtonIcon.HorizontalOptions = LayoutOptions.Center;
                radioButtonIcon.VerticalOptions = LayoutOptions.Center;

                radioButtonItemGrid.Children.Add(radioButtonIcon);



                Label radioButtonSelectedIcon = new Label();
                Grid.SetColumn(radioButtonSelectedIcon, 0);

                // This icon sits in the same cell as the unselected one and shows only when
                // IsChecked is true.
                radioButtonSelectedIcon.SetBinding(Label.IsVisibleProperty, "IsChecked");

                radioButtonSelectedIcon.FontSize = 25;
                radioButtonSelectedIcon.WidthRequest = 25;

                radioButtonSelectedIcon.Style = (Style)Application.Current.Resources["FontAwesomeIconRegular"];
                radioButtonSelectedIcon.Text = "\uF192";

                radioButtonSelectedIcon.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");

                radioButtonSelectedIcon.HorizontalOptions = LayoutOptions.Center;
                radioButtonSelectedIcon.VerticalOptions = LayoutOptions.Center;

                radioButtonItemGrid.Children.Add(radioButtonSelectedIcon);

                Label conditionLabel = new Label();
                Grid.SetColumn(conditionLabel, 1);

                conditionLabel.SetBinding(Label.TextProperty, new Binding("LabelToDisplay"));
                conditionLabel.FontFamily = (string)Application.Current.Resources["Montserrat-Medium"];
                conditionLabel.SetDynamicResource(Label.TextColorProperty, "LabelItemColor");
                conditionLabel.FontSize = 14;
                conditionLabel.HorizontalOptions = LayoutOptions.Start;
                conditionLabel.VerticalOptions = LayoutOptions.Center;

                radioButtonItemGrid.Children.Add(conditionLabel);

                return radioButtonItemGrid;
            });
        }
    }
}
