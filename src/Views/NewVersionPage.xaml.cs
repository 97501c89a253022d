/*
 * Turns a version's semicolon-separated news and fixes into one list of entries, each tagged with
 * its category, and binds the page to itself.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Infrastructure;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewVersionPage
	{
		public NewVersionPage(VersionModel version)
		{
			InitializeComponent();

			// A fresh list replaces any existing Infos, so showing the same model again does not
			// duplicate entries.
			version.Infos = new List<VersionInfoChangedModel>();
			if (string.IsNullOrEmpty(version.News))
			{
				version.Infos.Add(new VersionInfoChangedModel
				{
					Info = "-",
					Type = Properties.Resources.News
				});
			}
			else
			{
				// "A;B" yields "- A" and "- B"; empty text instead gives a single "-" placeholder.
				version.Infos.AddRange(version.News.Split(';').Select(x => new VersionInfoChangedModel { Info = $"- {x}", Type = Properties.Resources.News}));
			}

			if (string.IsNullOrEmpty(version.Fixes))
			{
				version.Infos.Add(new VersionInfoChangedModel
				{
					Info = "-",
					Type = Properties.Resources.Fixes
				});
			}
			else
			{
				version.Infos.AddRange(version.Fixes.Split(';').Select(x => new VersionInfoChangedModel { Info = $"- {x}", Type = Properties.Resources.Fixes }));
			}

			Version = version;
			// Bindings resolve against the page, reaching the model through Version.
			BindingContext = this;
		}

		public VersionModel Version { get; set; }
	}
}
