/*
 * Shows a help message in a Syncfusion popup, binding its text and height to this object's own
 * properties and closing it when tapped.
 */
using System;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPopupView
    {

        public HelpPopupView(string message, int height = 400)
        {
            InitializeComponent();
            Message = message;
            PopupHeight = height;
            // Message and PopupHeight are assigned first because these auto-properties raise no
            // change notification.
            BindingContext = this;
        }

        public string Message { get; set; }
        public int PopupHeight { get; set; }


        bool isTapped;

        private void CloseHelp_OnTapped(object sender, EventArgs e)
        {
            // Ignores a tap that arrives while a close is still running.
            if (isTapped)
                return;
            isTapped = true;
            
            popupHelp.IsOpen = false;

            isTapped = false;
        }
    }
}
