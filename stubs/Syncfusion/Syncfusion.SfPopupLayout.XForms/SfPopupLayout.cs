// Stand-in for Syncfusion.SfPopupLayout.XForms: IsOpen (or Show) raises Opening (cancellable), builds PopupView.ContentView from ContentTemplate, then Opened;
// closing raises Closing (cancellable) and Closed. PopupView.SendAcceptClicked/SendDeclineClicked run the commands and close, as the footer buttons do.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.XForms.Core;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AppearanceMode { OneButton, TwoButton }

    public enum AutoSizeMode { None, Height, Width, Both }

    public enum RelativePosition { AlignTop, AlignBottom, AlignLeft, AlignRight, AlignTopLeft, AlignTopRight, AlignBottomLeft, AlignBottomRight }

    public class SfPopupLayout : ContentView
    {
        private static readonly List<SfPopupLayout> open = new List<SfPopupLayout>();

        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout),
            coerceValue: (b, v) => ((SfPopupLayout)b).Allow((bool)v), propertyChanged: (b, o, n) => ((SfPopupLayout)b).OpenChanged((bool)n));
        public static readonly BindableProperty PopupViewProperty = BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout),
            propertyChanged: Tree.Adopt, defaultValueCreator: b => new PopupView { Parent = (Element)b });
        public static readonly BindableProperty StaysOpenProperty = BindableProperty.Create(nameof(StaysOpen), typeof(bool), typeof(SfPopupLayout));

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PopupView PopupView { get => (PopupView)GetValue(PopupViewProperty); set => SetValue(PopupViewProperty, value); }
        public bool StaysOpen { get => (bool)GetValue(StaysOpenProperty); set => SetValue(StaysOpenProperty, value); }

        // Syncfusion's platform popup, which the app reads by reflection: its field formsPopupViewContentTemplate holds the
        // view made from the ContentTemplate, built before Opening is raised.
        internal NativePopup NativeObject { get; } = new NativePopup();

        // The popups open now, in the order they opened (those shown outside any page too).
        public static IReadOnlyList<SfPopupLayout> OpenPopups => open;

        public event EventHandler<CancelEventArgs> Opening;
        public event EventHandler Opened;
        public event EventHandler<CancelEventArgs> Closing;
        public event EventHandler Closed;

        public Task Show(bool isFullScreen = false)
        {
            if (isFullScreen)
                PopupView.IsFullScreen = true;
            IsOpen = true;
            return Task.CompletedTask;
        }

        private bool Allow(bool value)
        {
            if (value == IsOpen)
                return value;
            var args = new CancelEventArgs();
            if (value)
            {
                PopupView.CreateContent();
                NativeObject.formsPopupViewContentTemplate = PopupView.ContentView;
            }
            (value ? Opening : Closing)?.Invoke(this, args);
            // A handler that cancels, then opens or closes the popup itself (once its question is answered), has the last word.
            return args.Cancel && IsOpen != value ? !value : value;
        }

        private void OpenChanged(bool isOpen)
        {
            if (isOpen)
            {
                if (PopupView.ContentView == null)
                    PopupView.CreateContent();
                open.Add(this);
                Opened?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                open.Remove(this);
                PopupView.ContentView = null;
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    internal class NativePopup
    {
        internal View formsPopupViewContentTemplate;
    }

    public class PopupView : View
    {
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView));
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(PopupView));
        public static readonly BindableProperty PopupStyleProperty = BindableProperty.Create(nameof(PopupStyle), typeof(PopupStyle), typeof(PopupView), propertyChanged: Tree.Adopt);
        public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView));
        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(PopupView), true);
        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(PopupView), true);
        public static readonly BindableProperty IsFullScreenProperty = BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(PopupView));
        public static readonly BindableProperty AppearanceModeProperty = BindableProperty.Create(nameof(AppearanceMode), typeof(AppearanceMode), typeof(PopupView));
        public static readonly BindableProperty AutoSizeModeProperty = BindableProperty.Create(nameof(AutoSizeMode), typeof(AutoSizeMode), typeof(PopupView));
        /// <summary>
        /// AnimationDuration is only stored in this stub and nothing is animated, unlike
        /// Syncfusion's popup, which animates its opening and closing over that many milliseconds.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(PopupView), 300d);
        public static readonly BindableProperty AcceptButtonTextProperty = BindableProperty.Create(nameof(AcceptButtonText), typeof(string), typeof(PopupView));
        public static readonly BindableProperty DeclineButtonTextProperty = BindableProperty.Create(nameof(DeclineButtonText), typeof(string), typeof(PopupView));
        public static readonly BindableProperty AcceptCommandProperty = BindableProperty.Create(nameof(AcceptCommand), typeof(ICommand), typeof(PopupView));
        public static readonly BindableProperty DeclineCommandProperty = BindableProperty.Create(nameof(DeclineCommand), typeof(ICommand), typeof(PopupView));

        private View contentView;

        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public PopupStyle PopupStyle { get => (PopupStyle)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }
        public string HeaderTitle { get => (string)GetValue(HeaderTitleProperty); set => SetValue(HeaderTitleProperty, value); }
        public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public bool IsFullScreen { get => (bool)GetValue(IsFullScreenProperty); set => SetValue(IsFullScreenProperty, value); }
        public AppearanceMode AppearanceMode { get => (AppearanceMode)GetValue(AppearanceModeProperty); set => SetValue(AppearanceModeProperty, value); }
        public AutoSizeMode AutoSizeMode { get => (AutoSizeMode)GetValue(AutoSizeModeProperty); set => SetValue(AutoSizeModeProperty, value); }
        public double AnimationDuration { get => (double)GetValue(AnimationDurationProperty); set => SetValue(AnimationDurationProperty, value); }
        public string AcceptButtonText { get => (string)GetValue(AcceptButtonTextProperty); set => SetValue(AcceptButtonTextProperty, value); }
        public string DeclineButtonText { get => (string)GetValue(DeclineButtonTextProperty); set => SetValue(DeclineButtonTextProperty, value); }
        public ICommand AcceptCommand { get => (ICommand)GetValue(AcceptCommandProperty); set => SetValue(AcceptCommandProperty, value); }
        public ICommand DeclineCommand { get => (ICommand)GetValue(DeclineCommandProperty); set => SetValue(DeclineCommandProperty, value); }

        // The view built from ContentTemplate while the popup is open (null when closed); its binding context flows from the popup layout.
        public View ContentView
        {
            get => contentView;
            internal set
            {
                if (contentView != null)
                    contentView.Parent = null;
                contentView = value;
                if (value != null)
                    value.Parent = this;
            }
        }

        internal void CreateContent() => ContentView = ContentTemplate?.CreateContent() as View;

        public void SendAcceptClicked() => Run(AcceptCommand);

        public void SendDeclineClicked() => Run(DeclineCommand);

        private void Run(ICommand command)
        {
            if (command != null && !command.CanExecute(null))
                return;
            command?.Execute(null);
            if (Parent is SfPopupLayout layout)
                layout.IsOpen = false;
        }
    }

    public class PopupStyle : Element
    {
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty HeaderFontFamilyProperty = BindableProperty.Create(nameof(HeaderFontFamily), typeof(string), typeof(PopupStyle));
        public static readonly BindableProperty HeaderFontSizeProperty = BindableProperty.Create(nameof(HeaderFontSize), typeof(double), typeof(PopupStyle));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(PopupStyle));
        public static readonly BindableProperty FooterBackgroundColorProperty = BindableProperty.Create(nameof(FooterBackgroundColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty AcceptButtonBackgroundColorProperty = BindableProperty.Create(nameof(AcceptButtonBackgroundColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty AcceptButtonTextColorProperty = BindableProperty.Create(nameof(AcceptButtonTextColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty DeclineButtonBackgroundColorProperty = BindableProperty.Create(nameof(DeclineButtonBackgroundColor), typeof(Color), typeof(PopupStyle), Color.Default);
        public static readonly BindableProperty DeclineButtonTextColorProperty = BindableProperty.Create(nameof(DeclineButtonTextColor), typeof(Color), typeof(PopupStyle), Color.Default);

        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public string HeaderFontFamily { get => (string)GetValue(HeaderFontFamilyProperty); set => SetValue(HeaderFontFamilyProperty, value); }
        public double HeaderFontSize { get => (double)GetValue(HeaderFontSizeProperty); set => SetValue(HeaderFontSizeProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color FooterBackgroundColor { get => (Color)GetValue(FooterBackgroundColorProperty); set => SetValue(FooterBackgroundColorProperty, value); }
        public Color AcceptButtonBackgroundColor { get => (Color)GetValue(AcceptButtonBackgroundColorProperty); set => SetValue(AcceptButtonBackgroundColorProperty, value); }
        public Color AcceptButtonTextColor { get => (Color)GetValue(AcceptButtonTextColorProperty); set => SetValue(AcceptButtonTextColorProperty, value); }
        public Color DeclineButtonBackgroundColor { get => (Color)GetValue(DeclineButtonBackgroundColorProperty); set => SetValue(DeclineButtonBackgroundColorProperty, value); }
        public Color DeclineButtonTextColor { get => (Color)GetValue(DeclineButtonTextColorProperty); set => SetValue(DeclineButtonTextColorProperty, value); }
    }
}
