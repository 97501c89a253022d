/*
 * Ids of the checked list items, plus free text for the other choice.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class DynamicFormAnswerListModel
    {
        public List<Guid> Ids { get; set; }
        public string OtherAnswer { get; set; }
    }
}
