/*
 * One language choice: its display name, its code and whether it is selected.
 */
namespace Pelberia.Mobile
{
    public class LanguageModel
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public bool Selected { get; set; }
    }
}
