using Xamarin.Forms;

namespace Pelberia.Mobile
{
    /// <summary>
    /// create custom pelberia searchbar control
    /// </summary>
    public class PelberiaSearchBar : SearchBar
    {
        /// <summary>
        /// Adds no behaviour of its own to SearchBar.
        /// </summary>
        public PelberiaSearchBar() : base()
        {

        }

    }
}
