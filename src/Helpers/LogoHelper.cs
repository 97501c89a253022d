/*
 * Maps a category value to the name of its logo image resource.
 */
namespace Pelberia.Mobile.Helpers
{
    public class LogoHelper
    {
        /// <summary>
        /// Each listed category returns its own distinct name.
        /// </summary>
        public static string GetLogoFromCategory(CategoryEnum category)
        {
            switch (category)
            {
                case CategoryEnum.HealthSecurity:
                    return "SanteSecuriteLogo";
                case CategoryEnum.Quality:
                    return "QualiteLogo";
                case CategoryEnum.Partenership:
                    return "PartenariatLogo";
                case CategoryEnum.TeamSpirit:
                    return "EquipeLogo";
                case CategoryEnum.Efficient:
                    return "EfficaciteLogo";
                // Any value not listed above, including undefined enum values, gets the same logo
                // as HealthSecurity.
                default:
                    return "SanteSecuriteLogo";
            }
        }
    }
}
