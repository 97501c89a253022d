/*
 * Calendar menu entry. Only AlertCount raises a change notification when set; IsLastItem and Type
 * are plain properties.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class CalendarMenuModel : BaseViewModel
    {
        private int alertCount;
        public int AlertCount
        {
            get => alertCount;
            set
            {
                alertCount = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsLastItem { get; set; }
        public CalendarTypeEnum Type { get; set; }
    }
}
