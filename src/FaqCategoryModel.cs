/*
 * Groups FAQ entries under one category name, as a list.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class FaqCategoryModel
    {
        public List<FaqModel> Faqs { get; set; }
        public string Name { get; set; }
    }
}
