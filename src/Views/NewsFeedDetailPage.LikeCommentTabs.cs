/*
 * Builds, in code, a two-tab SfTabView for the page's likes and comments, with every binding path
 * rooted at SocialMediaViewModel so it resolves against the binding context the tab view inherits.
 * LoadSocialTabTemplate creates one NameScope, attaches it to the tab view and passes it to both
 * tab builders, which register their named views in it through RegisterName. The builders share
 * CreateHeaderIcon for the tab headers and GetStaticResource for styles, fonts and converters.
 * GetStaticResource checks the page's resources before the application's and returns null when
 * neither has the key.
 */
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Pelberia.Mobile.Views
{
    public partial class NewsFeedDetailPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new tab view with a new NameScope, so the fixed names registered by
        /// the tab builders occur once per scope. The like tab is added first and the comment tab
        /// second, which sets the index order that SelectedIndexSocialTab refers to.
        /// </summary>
        private object LoadSocialTabTemplate()
        {
            var tabView = new SfTabView();
            var nameScope = new NameScope();
            NameScope.SetNameScope(tabView, nameScope);

            tabView.SetBinding(SfTabView.VisibleHeaderCountProperty, new Binding("SocialMediaViewModel.VisibleTabHeaderCount"));
            tabView.VerticalOptions = LayoutOptions.FillAndExpand;
            tabView.SetBinding(SfTabView.SelectedIndexProperty, new Binding("SocialMediaViewModel.SelectedIndexSocialTab"));

            // The indicator colour is a dynamic resource, so the indicator follows later changes
            // to that dictionary entry; the stroke thickness is set once.
            var indicatorSettings = new SelectionIndicatorSettings();
            ((IDynamicResourceHandler)indicatorSettings).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PelberiaColor");
            indicatorSettings.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 3d);
            tabView.SetValue(SfTabView.SelectionIndicatorSettingsProperty, indicatorSettings);

            tabView.Items.Add(CreateLikeTab(nameScope));
            tabView.Items.Add(CreateCommentTab(nameScope));

            return tabView;
        }

        /// <summary>
        /// The tab's visibility follows ShowLikeTab. Its header places the icon in a single star
        /// column centred with CenterAndExpand, then wraps that grid in one more Grid.
        /// </summary>
        private SfTabItem CreateLikeTab(NameScope nameScope)
        {
            var likeTab = new SfTabItem();
            likeTab.SetBinding(SfTabItem.IsVisibleProperty, new Binding("SocialMediaViewModel.ShowLikeTab"));

            var headerIcon = CreateHeaderIcon("MaterialIcon", "\uF2D5");
            var headerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            headerGrid.Children.Add(headerIcon);
            var headerContainer = new Grid();
            headerContainer.Children.Add(headerGrid);
            likeTab.SetValue(SfTabItem.HeaderContentProperty, headerContainer);

            // The list is registered under the name LikeListView in the tab view's scope rather
            // than the page's own scope.
            var likeListView = new SfListView();
            RegisterName(nameScope, "LikeListView", likeListView);
            likeListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SocialMediaViewModel.Likes"));
            likeListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            likeListView.ItemSpacing = new Thickness(15, 10, 5, 0);
            likeListView.AutoFitMode = AutoFitMode.DynamicHeight;
            likeListView.VerticalOptions = LayoutOptions.FillAndExpand;
            // Focus border and selection background both bind to the list's own BackgroundColor,
            // so multiple selection draws no visible highlight, and this still holds if the
            // background changes later.
            likeListView.SetBinding(SfListView.FocusBorderColorProperty, new Binding("BackgroundColor", source: likeListView));
            likeListView.SetBinding(SfListView.SelectionBackgroundColorProperty, new Binding("BackgroundColor", source: likeListView));
            // A DataTemplate given a loader function calls LoadLikeItemTemplate again for each
            // item view it creates.
            likeListView.ItemTemplate = new DataTemplate(LoadLikeItemTemplate);

            likeTab.SetValue(SfTabItem.ContentProperty, likeListView);
            return likeTab;
        }

        /// <summary>
        /// The content is a column FlexLayout inside a ScrollView holding, top to bottom, the
        /// no-comment label, the message input and a growing area for the two lists.
        /// </summary>
        private SfTabItem CreateCommentTab(NameScope nameScope)
        {
            var commentTab = new SfTabItem();

            var headerIcon = CreateHeaderIcon("FontAwesomeIconRegular", "\uF075");
            var headerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            headerGrid.Children.Add(headerIcon);
            commentTab.SetValue(SfTabItem.HeaderContentProperty, headerGrid);

            var contentLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");

            // The converter is fetched once and shared by two bindings. If neither dictionary has
            // the key it is null, and those bindings then pass values through unchanged.
            var negateBooleanConverter = (IValueConverter)GetStaticResource("NegateBooleanConverter");

            var noCommentLabel = new Label();
            RegisterName(nameScope, "lblNoComment", noCommentLabel);
            noCommentLabel.Text = (string)new TranslateExtension { Text = "NoComment" }.ProvideValue(null);
            // With the converter found, HasData false becomes true, so the label shows only when
            // there is nothing to list.
            noCommentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.HasData", converter: negateBooleanConverter));
            noCommentLabel.FontSize = 20;
            noCommentLabel.HorizontalTextAlignment = TextAlignment.Center;
            // Both casts here take null without throwing when GetStaticResource finds no key,
            // leaving the default font family.
            noCommentLabel.FontFamily = (string)GetStaticResource("Montserrat-Bold");
            noCommentLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            contentLayout.Children.Add(noCommentLabel);

            var inputLayout = new SfTextInputLayout
            {
                Style = (Style)GetStaticResource("InputLayoutStyle"),
                Margin = new Thickness(15, 0)
            };

            var sendIcon = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            sendIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            sendIcon.Style = (Style)GetStaticResource("MaterialIcon");
            sendIcon.Text = "\uF48A";
            var sendTap = new TapGestureRecognizer();
            // The command receives CurrentComment as its parameter; the entry below binds the same
            // property, so the typed text is what gets sent.
            sendTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SocialMediaViewModel.CreateCommentCommand"));
            sendTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("SocialMediaViewModel.CurrentComment"));
            sendIcon.GestureRecognizers.Add(sendTap);
            inputLayout.SetValue(SfTextInputLayout.TrailingViewProperty, sendIcon);

            var messageEntry = new Entry();
            // Entry.Text binds two-way by default, so typing writes straight back to
            // CurrentComment.
            messageEntry.SetBinding(Entry.TextProperty, new Binding("SocialMediaViewModel.CurrentComment"));
            messageEntry.Placeholder = (string)new TranslateExtension { Text = "TypeAMessage" }.ProvideValue(null);
            messageEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Input is limited to 150 characters, which also bounds what the send command can
            // receive.
            messageEntry.MaxLength = 150;
            messageEntry.TextChanged += MessageInput_OnTextChanged;
            messageEntry.SetBinding(Entry.CursorPositionProperty, new Binding("SocialMediaViewModel.CursorPosition"));
            messageEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
            inputLayout.SetValue(SfTextInputLayout.InputViewProperty, messageEntry);
            contentLayout.Children.Add(inputLayout);

            // This layout grows to fill the column's remaining height. Its two lists bind
            // visibility to SearchingUsersIsVisible in opposite senses: true shows only the
            // suggestions, false only the comments.
            var listsLayout = new FlexLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            FlexLayout.SetGrow(listsLayout, 1f);

            var commentsListView = new SfListView();
            RegisterName(nameScope, "sfListViewComments", commentsListView);
            FlexLayout.SetGrow(commentsListView, 1f);
            // The converter inverts the flag, so the comments hide while suggestions are on
            // screen.
            commentsListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.SearchingUsersIsVisible", converter: negateBooleanConverter));
            commentsListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SocialMediaViewModel.Comments"));
            commentsListView.Loaded += SfListViewComments_OnLoaded;
            commentsListView.AutoFitMode = AutoFitMode.DynamicHeight;
            // With AutoFitMode set to DynamicHeight, each row's height comes from its measured
            // content rather than staying fixed at this size.
            commentsListView.ItemSize = 60;
            commentsListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            commentsListView.VerticalOptions = LayoutOptions.FillAndExpand;
            commentsListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            commentsListView.IsStickyFooter = true;
            // A new ListViewBehavior instance is attached to each comments list this builder
            // creates, so no behavior instance is shared.
            commentsListView.Behaviors.Add(new ListViewBehavior());
            commentsListView.ItemTemplate = new DataTemplate(LoadCommentItemTemplate);
            listsLayout.Children.Add(commentsListView);

            var suggestListView = new SfListView();
            RegisterName(nameScope, "listSuggest", suggestListView);
            FlexLayout.SetGrow(suggestListView, 1f);
            suggestListView.AutoFitMode = AutoFitMode.DynamicHeight;
            suggestListView.ItemSize = 100;
            suggestListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            suggestListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            suggestListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.SearchingUsersIsVisible"));
            suggestListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SocialMediaViewModel.SearchingUsers"));
            suggestListView.ItemSpacing = new Thickness(3);
            // Taps on a suggestion go to ListSuggest_OnItemTapped; the comments list handles
            // Loaded instead.
            suggestListView.ItemTapped += ListSuggest_OnItemTapped;
            suggestListView.ItemTemplate = new DataTemplate(LoadSuggestItemTemplate);
            listsLayout.Children.Add(suggestListView);

            contentLayout.Children.Add(listsLayout);

            var scrollView = new ScrollView { Content = contentLayout };
            commentTab.SetValue(SfTabItem.ContentProperty, scrollView);
            return commentTab;
        }

        /// <summary>
        /// The style key picks the icon style and glyph is the text shown. FontSize is set directly
        /// on the label, so it overrides any font size setter in that style, because local values
        /// take precedence over style values.
        /// </summary>
        private Label CreateHeaderIcon(string styleKey, string glyph)
        {
            var icon = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 30
            };
            icon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
            icon.Style = (Style)GetStaticResource(styleKey);
            icon.Text = glyph;
            return icon;
        }

        /// <summary>
        /// The name is first registered in the scope. StyleId is set to the name only when it is
        /// unset, so an existing StyleId is kept.
        /// </summary>
        private static void RegisterName(NameScope nameScope, string name, Element element)
        {
            ((INameScope)nameScope).RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Page resources take priority over application resources; for example, a key defined only
        /// at application level misses the first lookup and is returned by the second. A missing
        /// key gives null rather than throwing, so the callers' reference-type casts produce null
        /// values.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
