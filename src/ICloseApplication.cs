/*
 * Contract that exposes one call for closing the application.
 */
namespace Pelberia.Mobile
{
    public interface ICloseApplication
    {
        void CloseApplication();
    }
}
