/*
 * Theme-switching helpers for a ResourceDictionary. Each public method looks for the opposite
 * theme type among the merged dictionaries and swaps in a fresh instance of the requested one.
 */
using System.Linq;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Remplace le thème clair par le thème sombre (ou l'inverse) dans les ressources de l'application.
    public static class ThemeExtensions
    {
        public static void ApplyDarkTheme(this ResourceDictionary resources) => ApplyTheme<LightTheme>(resources, () => new DarkTheme());

        public static void ApplyLightTheme(this ResourceDictionary resources) => ApplyTheme<DarkTheme>(resources, () => new LightTheme());

        private static void ApplyTheme<TCurrent>(ResourceDictionary resources, System.Func<ResourceDictionary> createTheme) where TCurrent : ResourceDictionary
        {
            // Only the first match is removed. If there is none, for example when ApplyDarkTheme
            // runs while dark is already applied, nothing changes.
            var current = resources.MergedDictionaries.OfType<TCurrent>().FirstOrDefault();
            if (current == null)
            {
                return;
            }

            resources.MergedDictionaries.Remove(current);
            // The new theme is appended last and is created only after a match is found, so a call
            // with no match allocates nothing.
            resources.MergedDictionaries.Add(createTheme());
        }
    }
}
