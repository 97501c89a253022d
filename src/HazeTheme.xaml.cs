/*
 * Resource dictionary whose theme resources come from its XAML file, loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace Pelberia.Mobile
{
    [XamlFilePath("Themes\\HazeTheme.xaml")]
    public partial class HazeTheme : ResourceDictionary
    {
        public HazeTheme()
        {
            // Fills the dictionary from the XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
