/*
 * Closes the app on the console host: prints a notice, then ends the process with exit code 0.
 */
using Pelberia.Mobile;

namespace Host
{
    // Fermer l'application: la console s'arrête.
    public class CloseApplication : ICloseApplication
    {
        void ICloseApplication.CloseApplication()
        {
            Console.WriteLine("(application fermée)");
            Environment.Exit(0);
        }
    }
}
