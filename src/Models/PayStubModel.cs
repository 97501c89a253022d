/*
 * A pay stub identified by id and date key, with its file reference.
 */
namespace Pelberia.Mobile.Models
{
    public class PayStubModel
    {
        public int DateKey { get; set; }
        public int Id { get; set; }
        public string StubFile { get; set; }
    }
}
