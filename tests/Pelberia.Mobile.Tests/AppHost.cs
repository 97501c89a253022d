using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Pelberia.Mobile;
using Pelberia.Mobile.Interfaces;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelberia.Mobile.Tests
{
    // Démarre l'App comme la tête hôte (examples/Host) : services de la plateforme, dossier des propriétés, plateforme.
    internal static class AppHost
    {
        /// <summary>
        /// One server for the whole test run, shared with App's static options and Page.Alerts, so
        /// tests cannot run in parallel without disturbing each other; the assembly attribute above
        /// turns that off.
        /// </summary>
        private static Pelberia.Server.BackendServer server;

        // Le stand-in du backend, dans ce processus sur un port libre; chaque démarrage le remet à l'état du seed.
        public static Pelberia.Server.ServerState Server
            => (server ??= Pelberia.Server.BackendServer.Start(0, Path.Combine(AppContext.BaseDirectory, "seed.json"))).State;

        public static App Start(string propertiesFolder = null, string platform = "Android")
        {
            // Set before the App is built, so its texts come out in French and match the French
            // strings the tests assert on.
            CultureInfo.CurrentUICulture = new CultureInfo("fr-CA");
            // Une installation neuve commence un scénario : le serveur revient au seed; un redémarrage garde son état.
            if (propertiesFolder == null)
            {
                Server.Reset();
            }

            // Reads the field, which is only set once Server has been read, so a restart that
            // passes a folder needs an earlier fresh start in the same run.
            App.ApiBaseAddress = server.Address;
            // A new temporary folder gives a fresh install with no saved properties; passing the
            // previous folder relaunches with what the last App saved.
            Application.PropertiesFolder = propertiesFolder ?? Directory.CreateTempSubdirectory("pelberia-").FullName;
            Device.RuntimePlatform = platform;
            DependencyService.Register<IAppVersionProvider, Host.AppVersionProvider>();
            DependencyService.Register<ICloseApplication, Host.CloseApplication>();
            DependencyService.Register<IKeyboardHelper, Host.KeyboardHelper>();
            DependencyService.Register<UXDivers.Grial.IDeviceOrientationServiceLocator, UXDivers.Grial.DeviceOrientationService>();
            // Un téléphone démarre un processus neuf : les options gardées en mémoire par l'App précédente et ses abonnements aux notifications sont oubliés.
            typeof(App).GetField("options", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Otherwise the handler of an earlier test's App would still be called when a
            // notification is opened.
            typeof(OneSignalSDK.Xamarin.OneSignal).GetField("NotificationOpened", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(OneSignalSDK.Xamarin.OneSignal.Default, null);
            // Each test sees only its own alerts. With no AlertReply set, a confirmation counts as
            // refused, as LanguageTests relies on.
            Page.Alerts.Clear();
            Page.AlertReply = null;
            // Le fil de la tête hôte n'a pas de contexte de synchronisation à lui : celui du lanceur de tests est retiré.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var app = new App();
            app.SendStart();
            return app;
        }

        // Démarre l'App et se connecte sur LoginPage comme l'utilisateur; rend la page montrée ensuite (FramePage ou T4Page).
        // change : l'employé d'abord changé sur le serveur (un état que le seed ne lui donne pas).
        public static Page LogIn(string username = "00123", string password = "Chantier1", string platform = "Android", Action<Pelberia.Server.Employee> change = null)
        {
            var app = Start(platform: platform);
            // Applied before logging in, so the server already answers with the changed employee.
            change?.Invoke(Server.Find(username));
            var login = (Views.LoginPage)app.Shown();
            login.Named<Entry>("txtUserName").Text = username;
            login.Named<Entry>("txtPassword").Text = password;
            login.Named<Button>("ButLogin").SendClicked();
            // The login click completes asynchronously; this fails the test if the device never
            // becomes idle.
            Assert.True(Device.WaitForIdle());
            return app.Shown();
        }

        // Se connecte puis ouvre les paramètres par le menu, comme l'utilisateur.
        public static Views.Profile.ParametersPage OpenParameters(string username = "00123", string password = "Chantier1")
        {
            var menu = LogIn(username, password).Descendants().OfType<Views.Menu.MenuView>().Single();
            menu.Tap(g => g.Command == ((ViewModels.MenuViewModel)menu.BindingContext).SettingsCommand);
            return (Views.Profile.ParametersPage)Application.Current.Shown();
        }

        public static Page Shown(this Application app)
        {
            // The topmost modal page, else MainPage; a NavigationPage stands for the page it
            // currently shows.
            Page page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        // Touche l'élément dont le TapGestureRecognizer porte ce CommandParameter (ou répond au filtre), comme le doigt de l'utilisateur.
        public static void Tap(this Element root, string parameter) => root.Tap(g => Equals(g.CommandParameter, parameter));

        public static void Tap(this Element root, Func<TapGestureRecognizer, bool> which)
        {
            // First throws when nothing matches, so a missing target fails the test here.
            var view = Descendants(root).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(which));
            // The recognizer is picked again because the view may carry several.
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(which).SendTapped(view);
        }

        // Le contenu de chaque élément : la propriété que nomme son [ContentProperty], comme la tête hôte le parcourt.
        public static IEnumerable<Element> Descendants(this Element element)
        {
            yield return element;
            // inherit is true, so a subclass is walked by its base class's content property.
            var name = element.GetType().GetCustomAttributes(typeof(ContentPropertyAttribute), true).OfType<ContentPropertyAttribute>().FirstOrDefault()?.Name;
            // Only the content property is followed. Null or non-Element content yields no
            // children, and list rows are not reached this way.
            var content = name == null ? null : element.GetType().GetProperties().FirstOrDefault(p => p.Name == name)?.GetValue(element);
            foreach (var child in content is Element single ? new[] { single } : (content as System.Collections.IEnumerable)?.OfType<Element>() ?? Enumerable.Empty<Element>())
            {
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        // Le doigt sur une vue : son premier TapGestureRecognizer.
        public static void TapOn(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        public static bool IsHandler(object source, string name) => IsHandler(source, "Tapped", name);

        // Le gestionnaire qu'un événement de l'élément appelle, nommé comme dans le code de la page.
        public static bool IsHandler(object source, string eventName, string name)
        {
            // A field-like event keeps its handlers in a private field of the same name, which
            // belongs to the declaring class. The walk therefore goes up the base types and stops
            // at the first class that declares it.
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    // The field is null when nothing subscribed, which yields false.
                    return (field.GetValue(source) as Delegate)?.GetInvocationList().Any(d => d.Method.Name == name) == true;
                }
            }

            return false;
        }

        /// <summary>
        /// Throws with the name instead of returning null, so a renamed x:Name fails right here.
        /// </summary>
        public static T Named<T>(this Element element, string name) where T : class
            => element.FindByName<T>(name) ?? throw new InvalidOperationException(name + " not found");
    }
}
