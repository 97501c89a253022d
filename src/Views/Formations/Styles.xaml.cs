/*
 * Declares a resource dictionary whose entries come from compiled XAML, kept by the linker through
 * Preserve.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations {
    [global::Xamarin.Forms.Internals.Preserve(AllMembers=true)]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Styles : global::Xamarin.Forms.ResourceDictionary {
        public Styles() {
            // Loads the XAML-declared resources into this dictionary; without it the dictionary
            // stays empty.
            this.InitializeComponent();
        }
    }
}
