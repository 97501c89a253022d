/*
 * Whether a question takes a single choice or multiple choices.
 */
namespace Pelberia.Mobile
{
    public enum QuestionType
    {
        SingleChoice,
        MultipleChoice
    }
}
