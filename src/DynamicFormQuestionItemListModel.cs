/*
 * One choice of a list question, identified by Id and linked through ParentId.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionItemListModel : BaseModel
    {
        private bool isChecked;

        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public string LabelToDisplay { get; set; }
        /// <summary>
        /// Only IsChecked goes through SetProperty; the other fields are plain.
        /// </summary>
        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }
    }
}
