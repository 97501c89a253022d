/*
 * Wraps one Item for a detail page and uses its text as the title, which is null when no item is
 * given.
 */
namespace Pelberia.Mobile.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        public Item Item { get; set; }

        public ItemDetailViewModel(Item item = null)
        {
            Title = item?.Text;
            Item = item;
        }

    }
}
