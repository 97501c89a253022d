/*
 * Moves the bound VideoPlayer back ten seconds each time the control's click handler runs,
 * stopping at the start of the video.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaybackControl : ContentView
    {
        public static readonly BindableProperty VideoProperty =
            BindableProperty.Create("Video", typeof(VideoPlayer), typeof(PlaybackControl), defaultBindingMode: BindingMode.TwoWay);

        public PlaybackControl()
        {
            InitializeComponent();
        }

        public VideoPlayer Video
        {
            get { return (VideoPlayer)GetValue(VideoProperty); }
            set { SetValue(VideoProperty, value); }
        }

        private void OnClicked(object sender, EventArgs e)
        {
            // At 25 seconds the position becomes 15 seconds. At 10 seconds or less it resets to
            // zero, so it never goes negative.
            if (Video.Position.TotalSeconds > 10)
                Video.Position = Video.Position.Subtract(new TimeSpan(0, 0, 10));
            else
                Video.Position = new TimeSpan();
        }
    }
}
