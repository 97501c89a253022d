/*
 * Icon-font glyph codes kept as string constants for display.
 */
namespace Pelberia.Mobile
{
    public static class MaterialIcons
    {
        public const string CloseCircle = "\uf159";
        public const string PlusCircle = "\uf417";
        public const string Search = "\uf349";
    }
}
