/*
 * Holds an icon-font glyph code as a string constant for display.
 */
namespace Pelberia.Mobile
{
    public static class FontAwesomeIcons
    {
        public const string GraduationCap = "\uf19d";
    }
}
