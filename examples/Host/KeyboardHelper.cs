using Pelberia.Mobile;

namespace Host
{
    // Il n'y a pas de clavier à l'écran dans une console.
    public class KeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
        }
    }
}
