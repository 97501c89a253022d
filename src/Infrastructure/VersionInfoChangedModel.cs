/*
 * Pairs one piece of version-change info text with a type string.
 */
namespace Pelberia.Mobile.Infrastructure
{
    public class VersionInfoChangedModel
    {
        public string Info { get; set; }
        public string Type { get; set; }
    }
}
