/*
 * Three states valued 0 to 2 in order; NotSubmit is the default.
 */
namespace Pelberia.Mobile
{
    public enum ConcretePouringStateEnum
    {
        NotSubmit,
        Submitted,
        Accepted
    }
}
