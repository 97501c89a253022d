namespace Pelberia.Mobile.Controls.Workers
{
    using Pelberia.Contracts;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkersList : ContentView
    {
    }
}
