/*
 * Settings and on-screen state of a yes-or-no question. The settings say whether text may or must
 * follow each answer. The state flags say which side is checked, whether each text box is enabled
 * and whether each shows an error.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionYesOrNoModel : BaseModel
    {
        private bool isYesChecked;
        private bool isNoChecked;
        private bool isEnabledTextYes;
        private bool isEnabledTextNo;
        private bool showYesTextError;
        private bool showNoTextError;

        /// <summary>
        /// The four settings are plain properties; the six state flags go through SetProperty.
        /// </summary>
        public bool AddTextIfYes { get; set; }
        public bool AddTextIfNo { get; set; }
        public bool YesTextMandatory { get; set; }
        public bool NoTextMandatory { get; set; }
        /// <summary>
        /// Yes and No are two independent flags rather than one value.
        /// </summary>
        public bool IsYesChecked { get => isYesChecked; set => SetProperty(ref isYesChecked, value); }
        public bool IsNoChecked { get => isNoChecked; set => SetProperty(ref isNoChecked, value); }
        public bool IsEnabledTextYes { get => isEnabledTextYes; set => SetProperty(ref isEnabledTextYes, value); }
        public bool IsEnabledTextNo { get => isEnabledTextNo; set => SetProperty(ref isEnabledTextNo, value); }
        public bool ShowYesTextError { get => showYesTextError; set => SetProperty(ref showYesTextError, value); }
        public bool ShowNoTextError { get => showNoTextError; set => SetProperty(ref showNoTextError, value); }
    }
}
