/*
 * Worker activity id and description code.
 */
namespace Pelberia.Mobile.Models
{
    public class WorkerActivityModel
    {
        public string DescCodeActivity { get; set; }
        public int Id { get; set; }

    }
}
