/*
 * Declares the page's named controls as fields: an image, status and deadline labels, two list
 * views, row definitions for the contact and video rows, and the video player with its container.
 * They stay null until something assigns them, so any code that touches them must run after that
 * assignment.
 */
using Syncfusion.ListView.XForms;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views
{
    // Les éléments nommés que l'InitializeComponent écrit en C# (obj/Zeus.Local/.../EventDetail.xaml.cs) va chercher dans EventDetail.xaml.
    public partial class EventDetail
    {
        private Image imageUrl;
        private Label lblAlreadyAnswered;
        private Label lblDeadline;
        private Label lblDeadlineExpired;
        private Label lblThankYou;
        private SfListView listSuggestForFakePopup;
        private RowDefinition rowDefContactName;
        private RowDefinition rowDefContactPhone;
        private RowDefinition rowDefVideo;
        private SfListView sfListViewQuestions;
        private VideoPlayer VideoPlayer;
        private VideoPlayerContainer VideoPlayerContainer;
    }
}
