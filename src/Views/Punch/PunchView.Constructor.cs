/*
 * Creates a PancakeView-based view whose content comes from build-time compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class PunchView : Xamarin.Forms.PancakeView.PancakeView
    {
        public PunchView()
        {
            // Builds the child elements declared in the XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
