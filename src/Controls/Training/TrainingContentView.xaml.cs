/*
 * Hosts the training content whose layout is loaded by InitializeComponent.
 */
using Syncfusion.XForms.TabView;

using Xamarin.Forms;

namespace Pelberia.Mobile.Controls.Training
{
    public partial class TrainingContentView : ContentView
    {
        public TrainingContentView()
        {
            InitializeComponent();
        }
    }
}
