/*
 * Identifier and display name of a contact group.
 */
namespace Pelberia.Mobile.Models
{
    public class ContactGroupModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
