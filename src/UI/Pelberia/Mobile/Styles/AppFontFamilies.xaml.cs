using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.UI.Pelberia.Mobile.Styles
{
    /// <summary>
    /// Provides the app font families resources.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class AppFontFamilies : ResourceDictionary
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="AppFontFamilies"/> class.
        /// </summary>
        public AppFontFamilies()
        {
            // Fills this dictionary with the font resources declared in the paired XAML; without
            // this call it stays empty.
            InitializeComponent();
        }
    }
}
