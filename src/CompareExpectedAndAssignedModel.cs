/*
 * For one construction role, the expected and assigned worker counts.
 */
namespace Pelberia.Mobile
{
    public class CompareExpectedAndAssignedModel
    {
        public int AssignedCount { get; set; }
        public string ConstructionRoleName { get; set; }
        public int ExpectedCount { get; set; }
    }
}
