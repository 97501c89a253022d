// Stand-in for Xamarin.Forms: Application, pages, navigation and modal stacks, appearing/disappearing, alerts recorded and answered for the host and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        static readonly object sync = new object();
        Page mainPage;
        IDictionary<string, object> properties;
        internal readonly List<Page> modalStack = new List<Page>();

        // A phone's UI thread has a synchronization context; the thread that creates the app gets one here if it has none.
        public Application()
        {
            Current = this;
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
        }

        public static Application Current { get; set; }

        // Folder where Properties is kept (file PropertyStore.forms); set by the host. Null keeps Properties in memory only.
        public static string PropertiesFolder { get; set; }

        /// <summary>
        /// Starts at Light and can be set by the host or tests; in Xamarin.Forms, RequestedTheme is
        /// read-only and follows the device's theme.
        /// </summary>
        public OSAppTheme RequestedTheme { get; set; } = OSAppTheme.Light;

        public ResourceDictionary Resources { get => GetResources(); set => SetResources(value); }

        internal Page TopPage => modalStack.LastOrDefault() ?? mainPage;

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (mainPage == value)
                    return;
                TopPage?.SendDisappearing();
                foreach (var p in modalStack.Append(mainPage).Where(p => p?.Parent == this))
                    p.Parent = null;
                modalStack.Clear();
                mainPage = value;
                if (value == null)
                    return;
                value.Parent = this;
                value.SendAppearing();
                NavigationProxy.PushPending();
            }
        }

        static string PropertiesFile => PropertiesFolder == null ? null : Path.Combine(PropertiesFolder, "PropertyStore.forms");

        public IDictionary<string, object> Properties
        {
            get
            {
                lock (sync)
                {
                    if (properties == null)
                    {
                        properties = new Dictionary<string, object>();
                        if (File.Exists(PropertiesFile ?? ""))
                            using (var s = File.OpenRead(PropertiesFile))
                                properties = (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(s);
                    }
                    return properties;
                }
            }
        }

        public Task SavePropertiesAsync()
        {
            lock (sync)
            {
                if (PropertiesFile != null && properties != null)
                {
                    Directory.CreateDirectory(PropertiesFolder);
                    using (var s = File.Create(PropertiesFile))
                        new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(s, new Dictionary<string, object>(properties));
                }
            }
            // The file is written before this method returns, so the task it gives back is already
            // complete; in Xamarin.Forms, the save runs asynchronously through the platform's
            // property store.
            return Task.CompletedTask;
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        // The platform's life-cycle calls; SendSleep also saves Properties, as Xamarin.Forms does.
        public void SendStart() => OnStart();
        public void SendResume() => OnResume();

        public void SendSleep()
        {
            OnSleep();
            SavePropertiesAsync();
        }
    }

    public enum OSAppTheme { Unspecified, Light, Dark }

    // One DisplayAlert / DisplayActionSheet call, as recorded in Page.Alerts.
    public sealed class Alert
    {
        public Page Page { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public string Accept { get; internal set; }
        public string Cancel { get; internal set; }
        public string Destruction { get; internal set; }
        public string[] Buttons { get; internal set; } = new string[0];
        public string Reply { get; internal set; }
        public override string ToString() => $"[{Title}] {Message} ({string.Join(" | ", new[] { Accept, Cancel, Destruction }.Concat(Buttons).Where(b => b != null))}) -> {Reply}";
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page));

        bool appeared;
        IList<ToolbarItem> toolbarItems;

        // Every alert and action sheet shown, in order; the host and tests read it.
        public static List<Alert> Alerts { get; } = new List<Alert>();

        // Chooses the reply to an alert (the text of the button pressed); when it is null or returns null, the cancel button is pressed.
        public static Func<Alert, string> AlertReply { get; set; }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public IList<ToolbarItem> ToolbarItems => toolbarItems ??= new ChildList<ToolbarItem>(this);

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        // Called when the page is shown / left (MainPage, navigation and modal stacks); each is sent once per showing.
        public void SendAppearing()
        {
            if (appeared)
                return;
            appeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            (this as NavigationPage)?.CurrentPage?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!appeared)
                return;
            appeared = false;
            (this as NavigationPage)?.CurrentPage?.SendDisappearing();
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        // The hardware back button: true when the page handled it.
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        /// <summary>
        /// Does nothing in this stub, unlike Xamarin.Forms, which lays the page out again at its
        /// current size.
        /// </summary>
        public void ForceLayout() { }

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, Page>(this);

        string Ask(Alert alert)
        {
            alert.Page = this;
            alert.Reply = AlertReply?.Invoke(alert) ?? alert.Cancel;
            lock (Alerts)
                Alerts.Add(alert);
            return alert.Reply;
        }

        /// <summary>
        /// The reply is chosen at once by AlertReply, so every Display* task here comes back
        /// already completed; in Xamarin.Forms, the task finishes only when the user presses a
        /// button on the shown dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Ask(new Alert { Title = title, Message = message, Cancel = cancel });
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => Task.FromResult(Ask(new Alert { Title = title, Message = message, Accept = accept, Cancel = cancel }) == accept);

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
            => Task.FromResult(Ask(new Alert { Title = title, Cancel = cancel, Destruction = destruction, Buttons = buttons ?? new string[0] }));
    }

    public class TemplatedPage : Page { }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), propertyChanged: ContentHolder.Changed);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

        internal readonly List<Page> stack = new List<Page>();

        public NavigationPage() { }

        public NavigationPage(Page root)
        {
            root.Parent = this;
            stack.Add(root);
        }

        public Page CurrentPage => stack.LastOrDefault();
        public Page RootPage => stack.FirstOrDefault();

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        internal void Push(Page page)
        {
            CurrentPage?.SendDisappearing();
            page.Parent = this;
            stack.Add(page);
            page.SendAppearing();
        }

        internal Page Pop()
        {
            if (stack.Count < 2)
                return null;
            var page = CurrentPage;
            page.SendDisappearing();
            stack.Remove(page);
            page.Parent = null;
            CurrentPage.SendAppearing();
            return page;
        }

        protected override bool OnBackButtonPressed() => CurrentPage?.SendBackButtonPressed() == true || Pop() != null;
    }

    public class Shell : Page
    {
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(Shell));

        public static Shell Current => Application.Current?.MainPage as Shell;

        // Routes are recorded, not resolved.
        public ShellNavigationState CurrentState { get; private set; }

        public Task GoToAsync(ShellNavigationState state)
        {
            CurrentState = state;
            return Task.CompletedTask;
        }

        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static bool GetTabBarIsVisible(BindableObject obj) => (bool)obj.GetValue(TabBarIsVisibleProperty);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static View GetTitleView(BindableObject obj) => (View)obj.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject obj, View value) => obj.SetValue(TitleViewProperty, value);
    }

    public class ShellNavigationState
    {
        public ShellNavigationState(string location) => Location = new Uri(location, UriKind.RelativeOrAbsolute);
        public Uri Location { get; }
        public static implicit operator ShellNavigationState(string location) => new ShellNavigationState(location);
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    // Element.Navigation: the nearest NavigationPage up the tree for the navigation stack, Application.Current for the modal stack.
    internal sealed class NavigationProxy : INavigation
    {
        readonly Element owner;

        public NavigationProxy(Element owner) => this.owner = owner;

        NavigationPage Nav
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                    if (e is NavigationPage n)
                        return n;
                throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            }
        }

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application.Current");

        public IReadOnlyList<Page> ModalStack => App.modalStack.ToList();

        public IReadOnlyList<Page> NavigationStack
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                    if (e is NavigationPage n)
                        return n.stack.ToList();
                return new List<Page>();
            }
        }

        public void InsertPageBefore(Page page, Page before)
        {
            var nav = Nav;
            page.Parent = nav;
            // A `before` that is not in the stack makes IndexOf give -1, so Insert throws
            // ArgumentOutOfRangeException, whereas Xamarin.Forms throws ArgumentException.
            nav.stack.Insert(nav.stack.IndexOf(before), page);
        }

        public void RemovePage(Page page)
        {
            var nav = Nav;
            if (page == nav.CurrentPage)
                nav.Pop();
            else if (nav.stack.Remove(page))
                page.Parent = null;
        }

        public Task<Page> PopAsync() => Task.FromResult(Nav.Pop());
        /// <summary>
        /// Every overload taking `animated` ignores it here and just calls the plain version;
        /// Xamarin.Forms uses the flag to animate the transition.
        /// </summary>
        public Task<Page> PopAsync(bool animated) => PopAsync();

        public Task PopToRootAsync()
        {
            var nav = Nav;
            while (nav.stack.Count > 1)
                nav.Pop();
            return Task.CompletedTask;
        }

        public Task PopToRootAsync(bool animated) => PopToRootAsync();

        public Task PushAsync(Page page)
        {
            Nav.Push(page);
            return Task.CompletedTask;
        }

        public Task PushAsync(Page page, bool animated) => PushAsync(page);

        public Task<Page> PopModalAsync()
        {
            var app = App;
            if (app.modalStack.Count == 0)
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = app.modalStack.Last();
            page.SendDisappearing();
            app.modalStack.Remove(page);
            page.Parent = null;
            app.TopPage?.SendAppearing();
            return Task.FromResult(page);
        }

        public Task<Page> PopModalAsync(bool animated) => PopModalAsync();

        // A page that is not shown yet (its constructor pushes) keeps the push until it is shown, as Forms does.
        static readonly List<(Element from, Page page)> pending = new List<(Element, Page)>();

        static bool IsShown(Element element)
        {
            while (element != null && !(element is Application))
                element = element.Parent;
            return element != null;
        }

        internal static void PushPending()
        {
            foreach (var push in pending.Where(p => IsShown(p.from)).ToList())
            {
                pending.Remove(push);
                new NavigationProxy(push.from).PushModalAsync(push.page);
            }
        }

        public Task PushModalAsync(Page page)
        {
            if (!IsShown(owner))
            {
                pending.Add((owner, page));
                return Task.CompletedTask;
            }

            var app = App;
            app.TopPage?.SendDisappearing();
            page.Parent = app;
            app.modalStack.Add(page);
            page.SendAppearing();
            PushPending();
            return Task.CompletedTask;
        }

        public Task PushModalAsync(Page page, bool animated) => PushModalAsync(page);
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsElement = Xamarin.Forms.Page;

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);

        public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);

        public static IPlatformElementConfiguration<iOS, FormsElement> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
        {
            SetUseSafeArea(config.Element, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    // Only so that the namespace exists (the app imports it and uses nothing from it).
    public enum ImeFlags { Default }
}
