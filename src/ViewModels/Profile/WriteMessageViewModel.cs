/*
 * Holds the state of the message compose screen: an optional dispatch id, reply mode when an
 * original message is given, a 500-character limit and a collection for selected workers.
 */
using System.Collections.ObjectModel;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class WriteMessageViewModel : BaseViewModel
    {
        public WriteMessageViewModel(int? dispatchId, ReadMessageModel message)
        {
            DispatchId = dispatchId;
            IsReply = message != null;
            if (IsReply)
            {
                // When the message is not a reply, OriginalMessageId stays zero and Subject stays
                // null.
                OriginalMessageId = message.Id;
                Subject = message.Subject;
            }
        }

        public int? DispatchId { get; }
        public bool IsReply { get; }
        public int MaxCharacters { get; } = 500;
        public int OriginalMessageId { get; }
        public ObservableCollection<object> SelectedWorkers { get; } = new ObservableCollection<object>();
        public string Subject { get; set; }
    }
}
