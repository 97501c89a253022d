/*
 * Flag telling the current-version query whether to include beta.
 */
namespace Pelberia.Mobile.Models
{
    public class SupportVersionCurrentRequest
    {
        public bool IncludeBeta { get; set; }
    }
}
