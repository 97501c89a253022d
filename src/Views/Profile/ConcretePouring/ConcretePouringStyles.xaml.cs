/*
 * Backs a compiled XAML resource dictionary whose entries are loaded when it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringStyles : ResourceDictionary
    {
        public ConcretePouringStyles()
        {
            // Without this call the dictionary holds none of its XAML-defined entries.
            InitializeComponent();
        }
    }
}
