// Tête hôte: fait la part du projet de la plateforme (services, démarrage de l'App) et affiche la page que l'App montre.
// Usage: dotnet run --project examples/Host -- <adresse-api> <dossier-des-propriétés> [Android|iOS] [code-employé mot-de-passe]
using Host;
using Pelberia.Mobile;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Views;
using Xamarin.Forms;

// A positional argument wins; when it is absent the environment variable is read, which can be
// null.
string Setting(int index, string variable) => args.Length > index ? args[index] : Environment.GetEnvironmentVariable(variable);

// Setting the address also drops any cached API client, so the client the App builds uses this
// address.
App.ApiBaseAddress = Setting(0, "PELBERIA_API_ADDRESS");
if (string.IsNullOrEmpty(App.ApiBaseAddress))
{
    // Sans adresse, le client rend null et la connexion échouerait : l'adresse est toujours donnée.
    Console.Error.WriteLine("usage: Host <api-address> <properties-folder> [Android|iOS] [employee-code password]");
    return 1;
}

// Le service Computer Vision (lecture de la carte CCQ, analyse des photos) : le stand-in du backend y répond aussi.
VisionServiceHelper.Endpoint = App.ApiBaseAddress.TrimEnd('/');
VisionServiceHelper.Key = "host";
// With neither an argument nor the variable set, saved properties go to a fixed subfolder of the
// temp directory.
Application.PropertiesFolder = Setting(1, "PELBERIA_PROPERTIES_FOLDER") ?? Path.Combine(Path.GetTempPath(), "pelberia-host");
// Defaults to Android. The App constructor runs its new-version check only when this is "iOS".
Device.RuntimePlatform = Setting(2, "PELBERIA_PLATFORM") ?? Device.Android;

// Registered before the App exists, because its constructor already builds the first page.
DependencyService.Register<IAppVersionProvider, AppVersionProvider>();
DependencyService.Register<ICloseApplication, CloseApplication>();
DependencyService.Register<IKeyboardHelper, KeyboardHelper>();
DependencyService.Register<UXDivers.Grial.IDeviceOrientationServiceLocator, UXDivers.Grial.DeviceOrientationService>();

var app = new App();
// Runs OnStart, which applies the theme for the requested OS theme.
app.SendStart();

Page page = Shown();

// Avec un code et un mot de passe : l'utilisateur les tape sur LoginPage et se connecte (l'App garde le dernier utilisateur).
if (page is LoginPage login && args.Length > 4)
{
    login.FindByName<Entry>("txtUserName").Text = args[3];
    login.FindByName<Entry>("txtPassword").Text = args[4];
    login.FindByName<Button>("ButLogin").SendClicked();
    // Lets the work started by the click finish before the visible page is read again.
    Device.WaitForIdle();
    page = Shown();
}

Console.WriteLine($"{page.GetType().Name} \"{page.Title}\"");
Print(page);
foreach (var alert in Page.Alerts)
{
    Console.WriteLine($"alerte: {alert}");
}

return 0;

Page Shown()
{
    // The top modal page wins over MainPage, and a NavigationPage is unwrapped to its current
    // page. App.ShowNewsFeed uses the same rule.
    Page shown = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
    return shown is NavigationPage navigationPage ? navigationPage.CurrentPage : shown;
}

// Les textes visibles: étiquettes, boutons et champs (texte saisi ou indication).
static void Print(Element element)
{
    // A hidden element is skipped along with its whole subtree.
    if (element is VisualElement visual && !visual.IsVisible)
    {
        return;
    }

    // An entry with no text and the placeholder "Code" prints as "<Code>". A label without Text
    // joins the texts of its formatted spans.
    string text = element switch
    {
        Label label => label.Text ?? string.Concat(label.FormattedText?.Spans.Select(span => span.Text) ?? new string[0]),
        Button button => $"[{button.Text}]",
        Entry entry => $"<{(string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text)}>",
        _ => null
    };
    if (!string.IsNullOrWhiteSpace(text))
    {
        Console.WriteLine("  " + text);
    }

    // Le contenu de chaque élément: la propriété que nomme son [ContentProperty] (Content, Children, InputView...).
    var name = element.GetType().GetCustomAttributes(typeof(ContentPropertyAttribute), true).OfType<ContentPropertyAttribute>().FirstOrDefault()?.Name;
    // The content property is looked up by name through reflection. With no [ContentProperty] the
    // element has no children here.
    var content = name == null ? null : element.GetType().GetProperties().FirstOrDefault(p => p.Name == name)?.GetValue(element);
    // The content can be a single Element or a collection. Non-Element items and other values give
    // no children.
    foreach (var child in content is Element single ? new[] { single } : (content as System.Collections.IEnumerable)?.OfType<Element>() ?? Enumerable.Empty<Element>())
    {
        Print(child);
    }
}
