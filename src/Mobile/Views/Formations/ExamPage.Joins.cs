namespace Pelberia.Mobile.Views.Formations
{
    public partial class ExamPage
    {
        partial class qa
        {
            internal ExamPage root;
            internal object[] parentValues;
        }
    }
}
