/*
 * Data holder for a category: its name, display order, nullable CategoryId and TreeId, and audit
 * fields recording who created and last changed it and when.
 */
using System;

namespace Pelberia.Mobile
{
    public class CategoryModel
    {
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string ChangedBy { get; set; }
        public DateTime ChangedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public int DisplayOrder { get; set; }
        public int Id { get; set; }
        public int? TreeId { get; set; }
    }
}
