/*
 * Code-behind for a XAML resource dictionary whose entries are declared in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
    public partial class BlackSunTheme : ResourceDictionary
    {
        #region Constructor

        public BlackSunTheme()
        {
            // Loads the XAML-declared resources into this dictionary.
            InitializeComponent();
        }

        #endregion
    }
}
