/*
 * Message as the user reads it; the class implements INotifyPropertyChanged itself. ReadOn is the
 * only property that raises a change, so marking a message read updates bound views while the rest
 * stays as loaded. Sender and CreatedOnFormatted are computed on every read.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile
{
    public class ReadMessageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private DateTime? _readOn;
        public bool CanReply { get; set; }
        public int? ContentId { get; set; }
        public string CreatedByFirstName { get; set; }
        public string CreatedByLastName { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedOnFormatted => DisplayDateTimeHelper.GetMessageBoxFormatted(CreatedOn);
        public int Id { get; set; }
        public bool IsFirst { get; set; }
        public string Link { get; set; }
        public string Message { get; set; }
        public int MessageUserId { get; set; }
        public DateTime? ProjectDate { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectTime { get; set; }

        public DateTime? ReadOn
        {
            get => _readOn;
            set
            {
                _readOn = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Without a first name, the last name stands alone; otherwise the result is "First Last",
        /// e.g. "A" and "B" give "A B".
        /// </summary>
        public string Sender => string.IsNullOrEmpty(CreatedByFirstName) ? CreatedByLastName : CreatedByFirstName + " " + CreatedByLastName;
        public bool ShowDelete { get; set; }
        public bool ShowReply { get; set; }
        public string Subject { get; set; }
        public string TrainingContentName { get; set; }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, which is "ReadOn" from its
        /// setter. The null-conditional call skips raising the event when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
