/*
 * Outcomes of a picture validity check: one valid case and two rejection reasons.
 */
namespace Pelberia.Mobile
{
    public enum ValidityPictureEnum
    {
        Valid,
        AdultGoreRacyContent,
        FaceCountIsNotOne
    }
}
