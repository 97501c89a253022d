/*
 * A Xamarin.Forms resource dictionary whose entries InitializeComponent fills on construction.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public partial class BlackboardTheme : ResourceDictionary
    {
        public BlackboardTheme()
        {
            InitializeComponent();
        }
    }
}
