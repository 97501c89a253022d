/*
 * Three satisfaction answers for a day: good, neutral or sad.
 */
namespace Pelberia.Mobile
{
    public enum SatisfactionDayAnswerEnum
    {
        Good,
        Neutral,
        Sad
    }
}
