/*
 * Popup layout that shows a supplied VersionModel, using itself as binding context so its XAML can
 * bind to Version and ShowContinueLink.
 */
using System;

using Syncfusion.XForms.PopupLayout;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentVersionPopUp : SfPopupLayout
    {
        public CurrentVersionPopUp(VersionModel version)
        {
            InitializeComponent();
            Version = version;
            ShowContinueLink = false;
            // These plain properties raise no change notifications, so later changes to them won't
            // update the bindings.
            this.BindingContext = this;
        }
        public bool ShowContinueLink { get; set; }
        public VersionModel Version { get; set; }
    }
}
