/*
 * Class in the AxBealDatabase models namespace that declares no members.
 */
namespace Pelberia.Mobile.Models.AxBealDatabase
{
    public class CategoryView
    {
    }
}
