/*
 * Decides whether a newer mobile version exists than the installed one. The parameterless overload
 * fetches the latest version through the API client and passes it to the check, which compares it
 * with the installed version and flags the view model when it is newer.
 */
using Pelberia.Mobile.Interfaces;
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Helpers
{
    public class VersionHelper
    {
        public static VersionModel GetLatestVersionAvailable()
        {
            return App.DranoLixApiClient.GetLatestRecentMobileVersion().Data;
        }

        public static VersionModel GetLatestVersionAvailableAnonymous()
        {
            return App.DranoLixApiClient.GetLatestRecentMobileVersionAnonymous().Data;
        }

        public static bool HasNewVersionAvailable(VersionModel versionInfo)
        {
            try
            {
                // True only if the version is valid, differs from PopupCurrentVersion (null
                // passes), and exceeds the installed major.minor.build, e.g. "2.1.0" against
                // installed "2.0.5". The installed version needs three numeric dot-separated
                // parts, or this throws.
                if (VersionUtils.IsValid(versionInfo.Version) &&
                                    (App.GlobalOptions.PopupCurrentVersion == null ||
                                    !App.GlobalOptions.PopupCurrentVersion.Equals(versionInfo.Version)) &&
                                    VersionUtils.IsVersionGreater(new Version(versionInfo.Version),
                                        Convert.ToInt32(DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.')[0]),
                                        Convert.ToInt32(DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.')[1]),
                                        Convert.ToInt32(DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.')[2])))
                {
                    // The shared flag is only ever set to true here, never reset.
                    App.ViewModel.NewVersion = true;
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any exception, including a null versionInfo, short input or non-numeric parts,
                // ends as false.
                Console.WriteLine(ex);
                return false;
            }
        }

        public static bool HasNewVersionAvailable()
        {
            return HasNewVersionAvailable(GetLatestVersionAvailable());
        }
    }
}
