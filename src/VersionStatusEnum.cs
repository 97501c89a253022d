/*
 * Two release channels for a version; Release comes first, so it is the default value zero.
 */
namespace Pelberia.Mobile
{
    public enum VersionStatusEnum
    {
        Release,
        Beta
    }
}
