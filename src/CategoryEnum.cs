/*
 * None is 0 and the default; five categories follow, numbered 1 to 5.
 */
namespace Pelberia.Mobile
{
    public enum CategoryEnum
    {
        None,
        HealthSecurity,
        Quality,
        Partenership,
        TeamSpirit,
        Efficient
    }
}
