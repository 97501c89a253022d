/*
 * Contract that exposes one call for hiding the on-screen keyboard.
 */
namespace Pelberia.Mobile
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
