/*
 * Builds the comments tab of the formation detail page in code and connects its controls to the
 * page's SocialMediaViewModel. The page-level handlers pass text edits and suggestion taps on to
 * the view model, and hand the loaded comment list to ScrollToComment.
 * CommentsTabTemplate.LoadDataTemplate assembles a one-item SfTabView holding a no-comment label,
 * a message entry with a send icon, and two lists that share one area and swap visibility on
 * SearchingUsersIsVisible. All binding paths are relative, so they resolve against the
 * BindingContext the returned view inherits, and the template reaches the page through root for
 * handlers and resources.
 */
using System;
using System.Collections.Generic;
using Pelberia.Mobile.Enums;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Formations;
using Syncfusion.XForms.TabView;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    public partial class FormationDetail : ContentPage
    {
        /// <summary>
        /// Passes each text change on to the view model unchanged, with the original sender and
        /// event args, so the view model sees both the old and the new text.
        /// </summary>
        void MessageInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.SocialMediaViewModel.MessageInput_OnTextChanged(sender, e);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if a tapped item is not a
        /// MobileEmployeeModel; the suggestion list is bound to SearchingUsers, so its items are
        /// expected to be of that type.
        /// </summary>
        void ListSuggest_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e) 
        {
            viewModel.SocialMediaViewModel.SelectSuggestUser((MobileEmployeeModel)e.ItemData);
        }

        /// <summary>
        /// Only the comment list subscribes to this handler below, so sender is that SfListView
        /// once it has loaded.
        /// </summary>
        void SfListViewComments_OnLoaded(object sender, Syncfusion.ListView.XForms.ListViewLoadedEventArgs e)
        {
            ScrollToComment((Syncfusion.ListView.XForms.SfListView)sender);
        }

        sealed partial class CommentsTabTemplate
        {
            /// <summary>
            /// Builds a new control tree on every call and subscribes root's handlers again each
            /// time; nothing is cached between calls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The cast exposes SetDynamicResource on the settings object, so the indicator
                // color follows later changes to the PelberiaColor resource instead of being
                // copied once.
                var selectionIndicator = new SelectionIndicatorSettings { StrokeThickness = 3 };
                ((Xamarin.Forms.Internals.IDynamicResourceHandler)selectionIndicator).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PelberiaColor");

                // With one header visible and a single tab item, that header takes the full header
                // width.
                var tabView = new SfTabView
                {
                    VisibleHeaderCount = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    SelectionIndicatorSettings = selectionIndicator
                };

                var headerIcon = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 30,
                    Style = (Style)FindResource("FontAwesomeIconRegular"),
                    Text = "\uF075"
                };
                headerIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

                var header = new Grid
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                header.Children.Add(headerIcon);

                // A column FlexLayout stacks its children in the order they are added: the
                // no-comment label, the message input, then the list area.
                var content = new FlexLayout
                {
                    Direction = FlexDirection.Column,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");

                var lblNoComment = new Label
                {
                    Text = Translate("NoComment"),
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)FindResource("Montserrat-Bold")
                };
                // The negating converter makes the label visible only while HasData is false.
                lblNoComment.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.HasData", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                lblNoComment.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                content.Children.Add(lblNoComment);

                var sendIcon = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    Style = (Style)FindResource("MaterialIcon"),
                    Text = "\uF48A"
                };
                sendIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");

                var sendTap = new TapGestureRecognizer();
                // The command receives CurrentComment, the same property the entry's Text binds
                // to, so tapping the icon sends whatever text is currently typed.
                sendTap.SetBinding(TapGestureRecognizer.CommandProperty, "SocialMediaViewModel.CreateCommentCommand");
                sendTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "SocialMediaViewModel.CurrentComment");
                sendIcon.GestureRecognizers.Add(sendTap);

                // MaxLength caps the typed comment at 150 characters before anything reaches the
                // view model.
                var messageEntry = new Entry
                {
                    Placeholder = Translate("TypeAMessage"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    MaxLength = 150
                };
                messageEntry.SetBinding(Entry.TextProperty, "SocialMediaViewModel.CurrentComment");
                // The TextChanged handler is a method on the page, so the template reaches it
                // through root rather than through its own code.
                messageEntry.TextChanged += root.MessageInput_OnTextChanged;
                // Binding CursorPosition lets the view model read and move the caret, for example
                // after it changes the text.
                messageEntry.SetBinding(Entry.CursorPositionProperty, "SocialMediaViewModel.CursorPosition");
                messageEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");

                var messageLayout = new Syncfusion.XForms.TextInputLayout.SfTextInputLayout
                {
                    Style = (Style)FindResource("InputLayoutStyle"),
                    Margin = new Thickness(15, 0),
                    TrailingView = sendIcon,
                    InputView = messageEntry
                };
                content.Children.Add(messageLayout);

                var listsLayout = new FlexLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                // A grow factor of 1 makes the list area take up the column height left over after
                // the label and the input.
                FlexLayout.SetGrow(listsLayout, 1);

                var sfListViewComments = new Syncfusion.ListView.XForms.SfListView
                {
                    AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                    ItemSize = 60,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                    IsStickyFooter = true,
                    ItemTemplate = new DataTemplate(new CommentItemTemplate { root = root }.LoadDataTemplate)
                };
                FlexLayout.SetGrow(sfListViewComments, 1);
                // The comment list uses the negated SearchingUsersIsVisible flag and the
                // suggestion list uses the flag directly, so only one of the two shows at a time
                // in the shared area.
                sfListViewComments.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.SearchingUsersIsVisible", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                sfListViewComments.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "SocialMediaViewModel.Comments");
                sfListViewComments.Loaded += root.SfListViewComments_OnLoaded;
                // ListViewBehavior is attached to the comment list only; the suggestion list gets
                // no behavior.
                sfListViewComments.Behaviors.Add(new ListViewBehavior());
                listsLayout.Children.Add(sfListViewComments);

                var listSuggest = new Syncfusion.ListView.XForms.SfListView
                {
                    AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                    ItemSize = 100,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                    ItemSpacing = new Thickness(3),
                    ItemTemplate = new DataTemplate(new SuggestedUserItemTemplate { root = root }.LoadDataTemplate)
                };
                FlexLayout.SetGrow(listSuggest, 1);
                listSuggest.SetBinding(VisualElement.IsVisibleProperty, "SocialMediaViewModel.SearchingUsersIsVisible");
                listSuggest.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "SocialMediaViewModel.SearchingUsers");
                // Tapping a suggested user routes through the page handler to SelectSuggestUser.
                listSuggest.ItemTapped += root.ListSuggest_OnItemTapped;
                listsLayout.Children.Add(listSuggest);

                content.Children.Add(listsLayout);

                var tabItem = new SfTabItem
                {
                    HeaderContent = header,
                    Content = new ScrollView { Content = content }
                };
                tabView.Items.Add(tabItem);

                return tabView;
            }

            string Translate(string key)
            {
                // The key is resolved through the toolkit's TranslateExtension with no service
                // provider, and the result is cast to string.
                return (string)new TranslateExtension { Text = key }.ProvideValue(null);
            }

            /// <summary>
            /// Looks in the page's resources first and falls back to the application's; for
            /// example, a style defined only at app level is still found.
            /// </summary>
            object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }

                // The ResourceDictionary indexer throws KeyNotFoundException when the key is in
                // neither dictionary, so every key used above must exist in one of them.
                return Application.Current.Resources[key];
            }
        }
    }
}
