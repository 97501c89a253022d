/*
 * Scale bounds and their points; ObservableCollection raises events when points are added or
 * removed.
 */
using System.Collections.ObjectModel;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionScaleModel
    {
        public int MinimumValue { get; set; }
        public int MaximumValue { get; set; }
        public ObservableCollection<DynamicFormQuestionScaleItemModel> Items { get; set; }
    }
}
