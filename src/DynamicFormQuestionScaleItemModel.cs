/*
 * One point of a scale question, with its Value, its Index and a width.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionScaleItemModel : BaseModel
    {
        private bool isSelected;

        public Guid ParentId { get; set; }
        public int Value { get; set; }
        public int Index { get; set; }
        public double WidthDevice { get; set; }
        /// <summary>
        /// Only IsSelected goes through SetProperty; it is the kind of bool that
        /// BackgroundColorSelectedScaleConverter expects.
        /// </summary>
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }
}
