/*
 * One FAQ entry: a question, its response text and a link.
 */
namespace Pelberia.Mobile
{
    public class FaqModel
    {
        public string Link { get; set; }
        public string Question { get; set; }
        public string Response { get; set; }
    }
}
