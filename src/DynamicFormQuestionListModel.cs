/*
 * Settings and on-screen state of a list question: its items, single or multiple choice, and an
 * optional Other choice with its own text and error flag.
 */
using System.Collections.Generic;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionListModel : BaseModel
    {
        private bool isChecked;
        private bool isTextEnabled;
        private bool showOtherError;

        public List<DynamicFormQuestionItemListModel> Items { get; set; }
        /// <summary>
        /// The fixed settings are plain properties; the three state flags below go through
        /// SetProperty.
        /// </summary>
        public bool IsMultipleChoice { get; set; }
        public bool ShowOtherChoice { get; set; }
        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }
        public bool IsTextEnabled { get => isTextEnabled; set => SetProperty(ref isTextEnabled, value); }
        public bool ShowOtherError { get => showOtherError; set => SetProperty(ref showOtherError, value); }
    }
}
