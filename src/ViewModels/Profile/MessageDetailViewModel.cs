/*
 * Loads a message's thread once, in the constructor. A null message, a null payload or an empty
 * list all set NotFound.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class MessageDetailViewModel : BaseViewModel
    {
        public MessageDetailViewModel(ReadMessageModel message)
        {
            Message = message;
            // Le fil du message : le premier est le message d'origine.
            Messages = message == null ? null : App.DranoLixApiClient.GetMessageDetails(message.Id).Data?.ToList();
            NotFound = Messages == null || Messages.Count == 0;
        }

        public ReadMessageModel Message { get; }
        public List<ReadMessageModel> Messages { get; }
        public bool NotFound { get; }
    }
}
