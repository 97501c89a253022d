/*
 * Wraps a search bar together with a filter icon and a row of subcategory chips, and exposes
 * bindable commands for searching, filtering and picking a subcategory. Text changes are
 * debounced: each change cancels the pending delay held in cts and starts a new one, and
 * TextChangedCommand runs only when a delay finishes without being cancelled. When HasFilterIcon
 * is true, focus and text events slide the filter icon sideways and open the chip row, and losing
 * focus slides the icon back. A chip click copies the chosen item's Id into the two-way
 * SubCategory property before SubCategoryCommand runs, and LoadSubCagory reads CategoryId, so
 * CategoryId must be set before it is called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoSearchBar : ContentView
    {
        public static BindableProperty FilterCommandParameterProperty =
            BindableProperty.Create(
                propertyName: "FilterCommandParameter",
                returnType: typeof(object),
                declaringType: typeof(SearchBar),
                defaultValue: default(object));

        public static BindableProperty FilterCommandProperty =
            BindableProperty.Create(
                propertyName: "FilterCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(SearchBar),
                defaultValue: default(ICommand));

        public static BindableProperty HasFilterIconProperty =
            BindableProperty.Create(
                propertyName: "HasFilterIcon",
                returnType: typeof(bool),
                declaringType: typeof(VideoSearchBar),
                defaultValue: default(bool));

        public static BindableProperty IsFilterVisibleProperty =
            BindableProperty.Create(
                propertyName: "IsFilterVisible",
                returnType: typeof(bool),
                declaringType: typeof(VideoSearchBar),
                defaultValue: default(bool));

        public static BindableProperty PlaceholderProperty =
            BindableProperty.Create(
                propertyName: "Placeholder",
                returnType: typeof(string),
                declaringType: typeof(VideoSearchBar),
                defaultValue: default(string));

        public static BindableProperty SearchCommandProperty =
            BindableProperty.Create(
                propertyName: "SearchCommand",
                returnType: typeof(Command),
                declaringType: typeof(SearchBar),
                defaultValue: default(Command));

        public static BindableProperty CategoryIdProperty =
           BindableProperty.Create(
               propertyName: "CategoryId",
               returnType: typeof(int),
               declaringType: typeof(VideoSearchBar),
               defaultValue: default(int));

        /// <summary>
        /// The debounced command receives null as its parameter, so it must read any state it needs
        /// from its own bindings, such as Text.
        /// </summary>
        public static BindableProperty TextChangedCommandProperty =
            BindableProperty.Create(
                propertyName: "TextChangedCommand",
                returnType: typeof(Command),
                declaringType: typeof(SearchBar),
                defaultValue: default(Command));

        /// <summary>
        /// Two-way by default, so typed text flows back to the bound source without setting a
        /// binding mode in XAML.
        /// </summary>
        public static BindableProperty TextProperty =
            BindableProperty.Create(
                propertyName: "Text",
                returnType: typeof(string),
                declaringType: typeof(SearchBar),
                defaultValue: default(string),
                defaultBindingMode: BindingMode.TwoWay);

        public static BindableProperty SubCategoryCommandProperty =
    BindableProperty.Create(propertyName: "SubCategoryCommand",
                            returnType: typeof(Command),
                            declaringType: typeof(SearchBar),
                            defaultValue: default(Command),
                            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Two-way so that the id written on a chip click reaches the bound source before
        /// SubCategoryCommand executes.
        /// </summary>
        public static BindableProperty SubCategoryProperty =
            BindableProperty.Create(propertyName: "SubCategory",
                                    returnType: typeof(int),
                                    declaringType: typeof(SearchBar),
                                   defaultValue: default(int),
                                   defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Token source for the pending debounce delay; each text change cancels it and replaces it
        /// with a new one.
        /// </summary>
        private CancellationTokenSource cts;

        public VideoSearchBar()
        {
            this.InitializeComponent();
            // Runs before XAML or bindings can set HasFilterIcon, so this reads the default false
            // and hides the chips; height 0 collapses the category row until ShowCategory or focus
            // opens it.
            SfChipGroup.IsVisible = HasFilterIcon;
            rowCategory.Height = 0;
        }

        /// <summary>
        /// Debounce delay in milliseconds; zero or a negative value falls back to 650.
        /// </summary>
        public int TextChangedDelay { get; set; }

        public event EventHandler filter;

        private void GetFilter()
        {
        }

        /// <summary>
        /// Raises the filter event; with no subscribers the null-conditional call does nothing.
        /// </summary>
        public void OnFilter()
        {
            this.filter?.Invoke(this, EventArgs.Empty);
        }

        public ICommand FilterCommand
        {
            get => (ICommand)this.GetValue(FilterCommandProperty);
            set => this.SetValue(FilterCommandProperty, value);
        }

        public object FilterCommandParameter
        {
            get => this.GetValue(FilterCommandParameterProperty);
            set => this.SetValue(FilterCommandParameterProperty, value);
        }

        public int CategoryId
        {
            get => (int)this.GetValue(CategoryIdProperty);
            set => this.SetValue(CategoryIdProperty, value);
        }

        public bool HasFilterIcon
        {
            get => (bool)this.GetValue(HasFilterIconProperty);
            set => this.SetValue(HasFilterIconProperty, value);
        }

        public bool IsFilterVisible
        {
            get => (bool)this.GetValue(IsFilterVisibleProperty);
            set => this.SetValue(IsFilterVisibleProperty, value);
        }

        public string Placeholder
        {
            get => (string)this.GetValue(PlaceholderProperty);
            set => this.SetValue(PlaceholderProperty, value);
        }

        public Command SearchCommand
        {
            get => (Command)this.GetValue(SearchCommandProperty);
            set => this.SetValue(SearchCommandProperty, value);
        }

        public string Text
        {
            get => (string)this.GetValue(TextProperty);
            set => this.SetValue(TextProperty, value);
        }

        public int SubCategory
        {
            get => (int)this.GetValue(SubCategoryProperty);
            set => this.SetValue(SubCategoryProperty, value);
        }

        public Command TextChangedCommand
        {
            get => (Command)this.GetValue(TextChangedCommandProperty);
            set => this.SetValue(TextChangedCommandProperty, value);
        }

        public Command SubCategoryCommand
        {
            get => (Command)this.GetValue(SubCategoryCommandProperty);
            set => this.SetValue(SubCategoryCommandProperty, value);
        }

        /// <summary>
        /// Ignored when HasFilterIcon is false; true shows the chips in a 50-unit row, false hides
        /// them and collapses the row to 0.
        /// </summary>
        public void ShowCategory(bool value)
        {
            if (!HasFilterIcon)
            {
                return;
            }

            SfChipGroup.IsVisible = value;
            if (value)
            {
                rowCategory.Height = 50;
            }
            else
            {
                rowCategory.Height = 0;
            }
        }

        public void LoadSubCagory()
        {
            if (!HasFilterIcon)
            {
                return;
            }

            // On any result other than Success the chip group keeps whatever items it had before.
            var result = App.DranoLixApiClient.GetSubCategory(CategoryId);
            if (result.Result == Result.Success)
            {
                SfChipGroup.ItemsSource = result.Data;
            }
        }

        public async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (HasFilterIcon)
            {
                // A sender that is not a SearchBar yields null text and is handled as empty text.
                if (string.IsNullOrWhiteSpace((sender as SearchBar)?.Text))
                {
                    iconFilter.IsVisible = true;
                    rowCategory.Height = 55;
                    // Target offset for the icon slide: -25 by default, -70 on iOS.
                    var X = -25;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        X = -70;
                    }

                    // Skips the animation when the icon already sits at the target offset, so
                    // repeated events do not replay it.
                    if (iconFilter.TranslationX != X)
                    {
                        await iconFilter.TranslateTo(X, 0, 100);
                    }
                }
                else
                {
                    // With text present the icon is hidden but still moved, so it is already in
                    // place when the text is cleared.
                    iconFilter.IsVisible = false;

                    var X = -25;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        X = -70;
                    }

                    if (iconFilter.TranslationX != X)
                    {
                        await iconFilter.TranslateTo(X, 0, 100);
                    }
                }
            }

            // Any animation above is awaited first, so the debounce delay starts up to 100 ms
            // after the keystroke. Example with a 650 ms delay: typing at 0 ms and again at 300 ms
            // cancels the first delay, and the command runs once at about 950 ms.
            if (TextChangedCommand != null)
            {
                this.cts?.Cancel();
                this.cts = new CancellationTokenSource();
                var token = this.cts.Token;

                try
                {
                    await Task.Delay(TextChangedDelay > 0 ? TextChangedDelay : 650, token);

                    // Covers cancellation that arrives after the delay has completed but before
                    // this continuation runs.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Execute runs only when CanExecute(null) returns true.
                    if (TextChangedCommand.CanExecute(null))
                    {
                        TextChangedCommand?.Execute(null);
                    }
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        /// <summary>
        /// A null FilterCommand makes the condition false through the null-coalescing fallback, so
        /// the tap does nothing.
        /// </summary>
        private void IconFilter_Tapped(object sender, EventArgs e)
        {
            if (FilterCommand?.CanExecute(FilterCommandParameter) ?? false)
            {
                FilterCommand?.Execute(FilterCommandParameter);
            }
        }

        /// <summary>
        /// Unlike ShowCategory, focus always shows the chips and opens the row to 55 when
        /// HasFilterIcon is true.
        /// </summary>
        private async void SearchBar_OnFocused(object sender, FocusEventArgs e)
        {
            if (!HasFilterIcon)
            {
                return;
            }

            SfChipGroup.IsVisible = true;
            rowCategory.Height = 55;
            var X = -25;
            if (Device.RuntimePlatform == Device.iOS)
            {
                X = -70;
            }

            if (iconFilter.TranslationX != X)
            {
                await iconFilter.TranslateTo(X, 0, 100);
            }
        }

        /// <summary>
        /// Slides the icon back to offset 0 over 250 ms without awaiting; the chip row stays open.
        /// </summary>
        private void SearchBar_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (!HasFilterIcon)
            {
                return;
            }

            iconFilter.TranslateTo(0, 0, 250);
        }

        /// <summary>
        /// Runs only when HasFilterIcon is true, SubCategoryCommand is set and can execute, and the
        /// selected chip is a CategoryModel.
        /// </summary>
        private void SfChipGroup_OnChipClicked(object sender, EventArgs e)
        {
            if (!HasFilterIcon)
            {
                return;
            }

            if (SubCategoryCommand == null)
            {
                return;
            }

            if (!SubCategoryCommand.CanExecute(null))
            {
                return;
            }

            // A missing selection or an item of any other type ends the handler without changing
            // SubCategory.
            var category = SfChipGroup.SelectedItem as CategoryModel;
            if (category == null)
            {
                return;
            }

            // Set before Execute so that whatever is bound to SubCategory already holds the new id
            // when the command runs.
            SubCategory = category.Id;

            SubCategoryCommand?.Execute(null);
        }
    }
}
