/*
 * Builds the visual tree for one answer in an exam's answer list and finds the value converters
 * the bindings need. LoadDataTemplate makes a rounded, bordered card that holds a two-column grid:
 * a check box in the first column and the answer text in the second. Every binding without an
 * explicit source reads from the answer item, through HasRespond, IsCorrect, UserChoice and Text.
 * The check-box colours instead come from the page's BindingContext.CategoryEnum. FindResource
 * supplies each converter by key, searching parentValues first and then the application resources.
 */
namespace Pelberia.Mobile.Views.Formations
{
    public partial class ExamPage : global::Xamarin.Forms.ContentPage
    {
        sealed partial class ExamAnswerItemTemplate
        {
            /// <summary>
            /// Returns a new card on each call, so every answer item gets its own controls and
            /// bindings rather than sharing one set.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var answerPancakeView = new global::Xamarin.Forms.PancakeView.PancakeView();
                // Gives the card its own name scope and registers it in that scope under
                // "answerPancakeView", so each instance keeps the name apart from other instances.
                var nameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(answerPancakeView, nameScope);
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("answerPancakeView", answerPancakeView);
                // A StyleId that is already set is kept, and only a null one is filled with the
                // name.
                if (answerPancakeView.StyleId == null) answerPancakeView.StyleId = "answerPancakeView";
                answerPancakeView.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadius(25));

                var border = new global::Xamarin.Forms.PancakeView.BorderMarkupExtension();
                border.SetValue(global::Xamarin.Forms.PancakeView.BorderMarkupExtension.ColorProperty, global::Xamarin.Forms.Color.DarkGray);
                border.Thickness = 2;
                answerPancakeView.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.BorderProperty,
                    ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.PancakeView.Border>)border).ProvideValue(null));
                answerPancakeView.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10.0));

                // The background depends on two values of the item, so a multi-binding passes
                // HasRespond and IsCorrect, in that order, to the "responseColorConverter"
                // resource.
                var backgroundBinding = new global::Xamarin.Forms.MultiBinding();
                backgroundBinding.Converter = (global::Xamarin.Forms.IMultiValueConverter)FindResource("responseColorConverter");
                backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding("HasRespond"));
                backgroundBinding.Bindings.Add(new global::Xamarin.Forms.Binding("IsCorrect"));
                answerPancakeView.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, backgroundBinding);

                var grid = new global::Xamarin.Forms.Grid();
                // Both columns size to their content, so the label's width follows its text and
                // nothing stretches to fill the card.
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });

                // The page is found by name from root and used as the binding source, so both
                // check boxes take their colour from the page's category rather than from the
                // answer item.
                var examPage = root.FindByName("examPage");
                var categoryColorConverter = (global::Xamarin.Forms.IValueConverter)FindResource("BackgroundColorCategoryConverter");

                // This check box is the one the user can change. Its visibility binds HasRespond
                // through "negateBooleanConverter", so it shows until the answer has been
                // responded to.
                var checkBox = new global::Syncfusion.XForms.Buttons.SfCheckBox();
                checkBox.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                checkBox.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                checkBox.SetValue(global::Xamarin.Forms.VisualElement.ScaleXProperty, 1.2);
                checkBox.SetValue(global::Xamarin.Forms.VisualElement.ScaleYProperty, 1.2);
                checkBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.CheckedColorProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.CategoryEnum", converter: categoryColorConverter, source: examPage));
                checkBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.UncheckedColorProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.CategoryEnum", converter: categoryColorConverter, source: examPage));
                checkBox.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty,
                    new global::Xamarin.Forms.Binding("HasRespond", converter: (global::Xamarin.Forms.IValueConverter)FindResource("negateBooleanConverter")));
                // The check box's binding context is bound to "." so it holds the same answer item
                // as the card, and the UserChoice binding below reads from that item.
                checkBox.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("."));
                checkBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, new global::Xamarin.Forms.Binding("UserChoice"));
                checkBox.SetValue(global::Syncfusion.XForms.Buttons.SfCheckBox.CornerRadiusProperty, 3d);
                checkBox.SetValue(global::Syncfusion.XForms.Buttons.ToggleButton.LineBreakModeProperty, global::Syncfusion.XForms.Buttons.LineBreakMode.WordWrap);
                checkBox.SetValue(global::Syncfusion.XForms.Buttons.ToggleButton.PaddingProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0));
                checkBox.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 0.0, 4.0));
                // Changes of check state are handed to root's SfCheckBox_StateChanged; the
                // read-only box further down has no handler attached.
                checkBox.StateChanged += root.SfCheckBox_StateChanged;
                grid.Children.Add(checkBox);

                // Sits in the same cell as the first check box and binds the same UserChoice. It
                // is disabled and is visible only when HasRespond is true, so once the item has a
                // response, the chosen state is shown but can no longer be changed.
                var answeredCheckBox = new global::Syncfusion.XForms.Buttons.SfCheckBox();
                answeredCheckBox.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                answeredCheckBox.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                answeredCheckBox.SetValue(global::Xamarin.Forms.VisualElement.ScaleXProperty, 1.2);
                answeredCheckBox.SetValue(global::Xamarin.Forms.VisualElement.ScaleYProperty, 1.2);
                answeredCheckBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.CheckedColorProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.CategoryEnum", converter: categoryColorConverter, source: examPage));
                answeredCheckBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.UncheckedColorProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.CategoryEnum", converter: categoryColorConverter, source: examPage));
                answeredCheckBox.SetValue(global::Xamarin.Forms.VisualElement.IsEnabledProperty, false);
                answeredCheckBox.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("HasRespond"));
                answeredCheckBox.SetBinding(global::Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, new global::Xamarin.Forms.Binding("UserChoice"));
                answeredCheckBox.SetValue(global::Syncfusion.XForms.Buttons.SfCheckBox.CornerRadiusProperty, 3d);
                answeredCheckBox.SetValue(global::Syncfusion.XForms.Buttons.ToggleButton.LineBreakModeProperty, global::Syncfusion.XForms.Buttons.LineBreakMode.WordWrap);
                answeredCheckBox.SetValue(global::Syncfusion.XForms.Buttons.ToggleButton.PaddingProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0));
                answeredCheckBox.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5.0, 0.0, 0.0, 4.0));
                grid.Children.Add(answeredCheckBox);

                var answerLabel = new global::Xamarin.Forms.Label();
                answerLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                answerLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Text"));
                // The text colour follows HasRespond alone, through "ResponseTextColorConverter",
                // and does not depend on IsCorrect.
                answerLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty,
                    new global::Xamarin.Forms.Binding("HasRespond", converter: (global::Xamarin.Forms.IValueConverter)FindResource("ResponseTextColorConverter")));
                answerLabel.FontSize = 18;
                grid.Children.Add(answerLabel);

                answerPancakeView.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, grid);
                return answerPancakeView;
            }

            /// <summary>
            /// Looks a resource up by key and returns null when no dictionary has it. Example: for
            /// "negateBooleanConverter", each VisualElement in parentValues is checked in order,
            /// and the first whose Resources contain the key wins. Only after all of them miss is
            /// Application.Current consulted.
            /// </summary>
            object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Entries that are not VisualElements are skipped, because only VisualElement
                    // exposes the Resources dictionary used here.
                    var element = parent as global::Xamarin.Forms.VisualElement;
                    object value;
                    if (element != null && element.Resources.TryGetValue(key, out value))
                        return value;
                }
                // Stays null when there is no current application or its resources lack the key,
                // so a missing resource comes back as null rather than throwing.
                object applicationValue = null;
                var application = global::Xamarin.Forms.Application.Current;
                if (application != null)
                    application.Resources.TryGetValue(key, out applicationValue);
                return applicationValue;
            }
        }
    }
}
