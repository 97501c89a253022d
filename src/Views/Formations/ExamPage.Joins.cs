/*
 * Gives the exam answer item template a reference to its page and a parent values array.
 */
namespace Pelberia.Mobile.Views.Formations
{
    public partial class ExamPage
    {
        partial class ExamAnswerItemTemplate
        {
            internal ExamPage root;
            internal object[] parentValues;
        }
    }
}
