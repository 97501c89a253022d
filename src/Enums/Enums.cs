/*
 * Declares the token type enumeration and the work schedule enumeration, whose lowercase member
 * names are kept exactly as written.
 */
namespace Pelberia.Mobile.Enums
{
        public enum TokenType
        {
            Bearer,
            Key
        }

        public enum WorkSchedule
        {
            timestartam,
            timeendam,
            timestartpm,
            timeendpm,
            transporttimegain
        }


}
