/*
 * Resource dictionary whose entries come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PunchStyles : ResourceDictionary
    {
        public PunchStyles()
        {
            // Loads the XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
