/*
 * Constructs the page and loads its XAML layout, which is compiled at build time.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using SkiaSharp;
using Pelberia.Mobile.Extensions;
using Pelberia.Mobile.Model;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Formations;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.XForms.PopupLayout;
using System.Data.SqlTypes;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
        public FormationDetail()
        {
            // Named XAML elements stay null until this runs, so any code using them must follow
            // it.
            InitializeComponent();
        }
    }
}
