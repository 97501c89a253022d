/*
 * Builds, on each call, a two-tab SfTabView: a likes list, and a comments area holding a "no
 * comment" label, a text entry with a send icon, and two lists that share the space below. Every
 * binding path starts with SocialMediaViewModel and resolves against the binding context the
 * returned tab view inherits. Each list's item template is a DataTemplate whose loader is a nested
 * template object. That object gets `root` and the chain of enclosing elements, which
 * WithAncestors builds nearest-first. Styles, converters and fonts come from FindResource. It
 * searches `root` and its parents, then the application's resources, and returns null if none has
 * the key.
 */
#pragma warning disable 1591

using System;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.TextInputLayout;
using Pelberia.Mobile.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ListSelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace Pelberia.Mobile.Views.NewsFeed {

    public partial class NewsFeedListView : ContentView {

        private sealed partial class SocialTabsTemplate {

            internal object LoadDataTemplate() {
                var likeListView = new SfListView();
                var noCommentLabel = new Label();
                var commentsListView = new SfListView();
                var suggestionsListView = new SfListView();
                var tabView = new SfTabView();

                // The scope is attached to the tab view, so the four names registered below
                // resolve inside this generated tree rather than in an enclosing page's scope.
                var nameScope = new NameScope();
                NameScope.SetNameScope(tabView, nameScope);

                void RegisterName(string name, Element element) {
                    ((INameScope)nameScope).RegisterName(name, element);
                    // A StyleId that is already set is kept; only an unset one takes the
                    // registered name.
                    if (element.StyleId == null) {
                        element.StyleId = name;
                    }
                }

                RegisterName("LikeListView", likeListView);
                RegisterName("lblNoComment", noCommentLabel);
                RegisterName("sfListViewComments", commentsListView);
                RegisterName("listSuggest", suggestionsListView);

                tabView.SetBinding(SfTabView.VisibleHeaderCountProperty, "SocialMediaViewModel.VisibleTabHeaderCount");
                tabView.VerticalOptions = LayoutOptions.FillAndExpand;
                tabView.SetBinding(SfTabView.SelectedIndexProperty, "SocialMediaViewModel.SelectedIndexSocialTab");

                // The selection indicator follows the "PelberiaColor" dynamic resource, so a theme
                // change to that key recolors it, and it is drawn 3 units thick.
                var indicator = new SelectionIndicatorSettings();
                ((IDynamicResourceHandler)indicator).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PelberiaColor");
                indicator.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 3d);
                tabView.SetValue(SfTabView.SelectionIndicatorSettingsProperty, indicator);

                // Likes tab
                var likeTab = new SfTabItem();
                // The likes tab can be hidden by the view model, while the comments tab below has
                // no visibility binding.
                likeTab.SetBinding(SfTabItem.IsVisibleProperty, "SocialMediaViewModel.ShowLikeTab");

                var likeIcon = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 30
                };
                likeIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                // FindResource returns null for a missing key, and casting null to Style leaves
                // the label unstyled rather than throwing; the same holds for the other casts of
                // its result.
                likeIcon.Style = (Style)FindResource("MaterialIcon");
                likeIcon.Text = "\uF2D5";

                var likeIconGrid = new Grid {
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                likeIconGrid.Children.Add(likeIcon);

                var likeHeader = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
                likeHeader.Children.Add(likeIconGrid);
                likeTab.HeaderContent = likeHeader;

                likeListView.SetBinding(SfListView.ItemsSourceProperty, "SocialMediaViewModel.Likes");
                likeListView.SelectionMode = ListSelectionMode.None;
                likeListView.ItemSpacing = new Thickness(15, 10, 5, 0);
                likeListView.AutoFitMode = AutoFitMode.DynamicHeight;
                likeListView.VerticalOptions = LayoutOptions.FillAndExpand;
                // Focus border and selection background are bound to the list's own
                // BackgroundColor, so a focused or selected row shows no highlight against the
                // list.
                likeListView.SetBinding(SfListView.FocusBorderColorProperty, new Binding("BackgroundColor", source: likeListView));
                likeListView.SetBinding(SfListView.SelectionBackgroundColorProperty, new Binding("BackgroundColor", source: likeListView));

                // The loader receives the template itself, the likes list, the likes tab and the
                // tab view, in that order, followed by this object's own parentValues.
                var likeItemTemplate = new DataTemplate();
                ((IDataTemplate)likeItemTemplate).LoadTemplate = new LikeItemTemplate {
                    parentValues = WithAncestors(likeItemTemplate, likeListView, likeTab, tabView),
                    root = root
                }.LoadDataTemplate;
                likeListView.ItemTemplate = likeItemTemplate;

                likeTab.Content = likeListView;
                tabView.Items.Add(likeTab);

                // Comments tab
                var commentsTab = new SfTabItem();

                var commentIcon = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 30
                };
                commentIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                commentIcon.Style = (Style)FindResource("FontAwesomeIconRegular");
                commentIcon.Text = "\uF075";

                var commentIconGrid = new Grid {
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                commentIconGrid.Children.Add(commentIcon);
                commentsTab.HeaderContent = commentIconGrid;

                // The comments area is a scrolling column of three parts: the empty-state label,
                // the input row and the lists area.
                var commentsScroll = new ScrollView();
                var commentsLayout = new FlexLayout {
                    Direction = FlexDirection.Column,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                commentsLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundPageColor");

                // The translated text is fetched once, with no service provider, and assigned as a
                // plain string, so it does not change after the template is built.
                noCommentLabel.Text = (string)new TranslateExtension { Text = "NoComment" }.ProvideValue(null);
                noCommentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.HasData", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                noCommentLabel.FontSize = 20;
                noCommentLabel.HorizontalTextAlignment = TextAlignment.Center;
                noCommentLabel.FontFamily = (string)FindResource("Montserrat-Bold");
                noCommentLabel.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                commentsLayout.Children.Add(noCommentLabel);

                var commentInputLayout = new SfTextInputLayout();
                commentInputLayout.Style = (Style)FindResource("InputLayoutStyle");
                commentInputLayout.Margin = new Thickness(15, 0);

                var sendIcon = new Label {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
                };
                sendIcon.SetDynamicResource(Label.TextColorProperty, "PelberiaColor");
                sendIcon.Style = (Style)FindResource("MaterialIcon");
                sendIcon.Text = "\uF48A";

                var sendTap = new TapGestureRecognizer();
                // The command parameter and the entry's Text both bind to CurrentComment, so
                // tapping the send icon passes whatever is currently typed.
                sendTap.SetBinding(TapGestureRecognizer.CommandProperty, "SocialMediaViewModel.CreateCommentCommand");
                sendTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "SocialMediaViewModel.CurrentComment");
                sendIcon.GestureRecognizers.Add(sendTap);
                commentInputLayout.TrailingView = sendIcon;

                var commentEntry = new Entry();
                commentEntry.SetBinding(Entry.TextProperty, "SocialMediaViewModel.CurrentComment");
                commentEntry.Placeholder = (string)new TranslateExtension { Text = "TypeAMessage" }.ProvideValue(null);
                commentEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
                // Input is cut off at 150 characters, and every change also reaches the root's
                // MessageInput_OnTextChanged handler.
                commentEntry.MaxLength = 150;
                commentEntry.TextChanged += root.MessageInput_OnTextChanged;
                commentEntry.SetBinding(Entry.CursorPositionProperty, "SocialMediaViewModel.CursorPosition");
                commentEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundInputColor");
                commentInputLayout.InputView = commentEntry;
                commentsLayout.Children.Add(commentInputLayout);

                // Growing by 1 lets the lists area take the column height left after the label and
                // input row; inside it, each list also grows by 1 to share that space.
                var listsLayout = new FlexLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                FlexLayout.SetGrow(listsLayout, 1f);

                FlexLayout.SetGrow(commentsListView, 1f);
                // Both lists bind their visibility to SearchingUsersIsVisible, the comments list
                // through the resource named NegateBooleanConverter and the suggestions list
                // directly, so that converter decides how the two alternate.
                commentsListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SocialMediaViewModel.SearchingUsersIsVisible", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                commentsListView.SetBinding(SfListView.ItemsSourceProperty, "SocialMediaViewModel.Comments");
                commentsListView.AutoFitMode = AutoFitMode.DynamicHeight;
                // With DynamicHeight each row is measured from its content, so ItemSize of 60 here
                // and 100 for suggestions serves as the base size rather than a fixed row height.
                commentsListView.ItemSize = 60;
                commentsListView.HorizontalOptions = LayoutOptions.FillAndExpand;
                commentsListView.VerticalOptions = LayoutOptions.FillAndExpand;
                commentsListView.SelectionMode = ListSelectionMode.None;
                commentsListView.IsStickyFooter = true;
                commentsListView.Behaviors.Add(new ListViewBehavior());

                var commentItemTemplate = new DataTemplate();
                ((IDataTemplate)commentItemTemplate).LoadTemplate = new CommentItemTemplate {
                    parentValues = WithAncestors(commentItemTemplate, commentsListView, listsLayout, commentsLayout, commentsScroll, commentsTab, tabView),
                    root = root
                }.LoadDataTemplate;
                commentsListView.ItemTemplate = commentItemTemplate;
                listsLayout.Children.Add(commentsListView);

                FlexLayout.SetGrow(suggestionsListView, 1f);
                suggestionsListView.AutoFitMode = AutoFitMode.DynamicHeight;
                suggestionsListView.ItemSize = 100;
                suggestionsListView.HorizontalOptions = LayoutOptions.FillAndExpand;
                suggestionsListView.SelectionMode = ListSelectionMode.None;
                suggestionsListView.SetBinding(VisualElement.IsVisibleProperty, "SocialMediaViewModel.SearchingUsersIsVisible");
                suggestionsListView.SetBinding(SfListView.ItemsSourceProperty, "SocialMediaViewModel.SearchingUsers");
                suggestionsListView.ItemSpacing = new Thickness(3);
                // Tapping a suggestion is handled by the root's ListSuggest_OnItemTapped, not by a
                // bound command as the send icon is.
                suggestionsListView.ItemTapped += root.ListSuggest_OnItemTapped;

                var suggestionItemTemplate = new DataTemplate();
                ((IDataTemplate)suggestionItemTemplate).LoadTemplate = new SuggestionItemTemplate {
                    parentValues = WithAncestors(suggestionItemTemplate, suggestionsListView, listsLayout, commentsLayout, commentsScroll, commentsTab, tabView),
                    root = root
                }.LoadDataTemplate;
                suggestionsListView.ItemTemplate = suggestionItemTemplate;
                listsLayout.Children.Add(suggestionsListView);

                commentsLayout.Children.Add(listsLayout);
                commentsScroll.Content = commentsLayout;
                commentsTab.Content = commentsScroll;
                tabView.Items.Add(commentsTab);

                // The tab view is returned as object because this method is assigned as a template
                // loader elsewhere, and the caller adds the result to its own tree.
                return tabView;
            }

            /// <summary>
            /// Places the given elements before parentValues in a new array, so the result runs
            /// from nearest to outermost. For example, 3 new elements and 4 existing values give an
            /// array of 7: indices 0–2 are the new ones and 3–6 are the old ones in their original
            /// order. Neither input array is changed.
            /// </summary>
            private object[] WithAncestors(params object[] ancestors) {
                var values = new object[ancestors.Length + parentValues.Length];
                ancestors.CopyTo(values, 0);
                parentValues.CopyTo(values, ancestors.Length);
                return values;
            }

            /// <summary>
            /// Searches from `root` upward rather than from the tab view, because the tab view
            /// built above has no parent while its template is being built. The first VisualElement
            /// in the chain whose Resources contain the key wins, so a nearer definition hides an
            /// outer one. After that comes Application.Current, and the method returns null if no
            /// dictionary has the key.
            /// </summary>
            private object FindResource(string key) {
                for (Element element = root; element != null; element = element.Parent) {
                    if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value)) {
                        return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue)) {
                    return appValue;
                }
                return null;
            }
        }
    }
}

#pragma warning restore 1591
