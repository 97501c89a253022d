/*
 * Carries a single string field for the immediate superior.
 */
namespace Pelberia.Mobile
{
    public class ImmediateSuperiorModel
    {
        public string ImmediateSuperior { get; set; }
    }
}
