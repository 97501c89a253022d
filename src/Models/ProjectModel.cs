/*
 * Project id, name and code.
 */
namespace Pelberia.Mobile.Models
{
    public class ProjectModel
    {

        public int Id { get; set; }
        public string Name { get; set; }
        public string ProjectCode { get; set; }
    }



}
