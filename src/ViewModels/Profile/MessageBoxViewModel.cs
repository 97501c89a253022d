/*
 * Keeps the observable list of the current user's messages and a HasData flag for the inbox
 * screen. ItemsSourceRefresh replaces the whole collection from the API client and treats a null
 * payload as empty, while DeleteMessage removes one item locally; both recompute HasData
 * afterwards.
 */
using System;
using System.Collections.ObjectModel;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class MessageBoxViewModel : BaseViewModel
    {
        private bool hasData;
        private ObservableCollection<ReadMessageModel> messages = new ObservableCollection<ReadMessageModel>();

        public bool HasData
        {
            get => hasData;
            set => SetProperty(ref hasData, value);
        }

        public ObservableCollection<ReadMessageModel> Messages
        {
            get => messages;
            set => SetProperty(ref messages, value);
        }

        public void DeleteMessage(ReadMessageModel message)
        {
            Messages.Remove(message);
            HasData = Messages.Count > 0;
        }

        public void ItemsSourceRefresh()
        {
            Messages = new ObservableCollection<ReadMessageModel>(App.DranoLixApiClient.GetAllMessages(App.CurrentUser.Username).Data ?? new ReadMessageModel[0]);
            HasData = Messages.Count > 0;
        }

        public void ReadMessage(ReadMessageModel message)
        {
            // Only sets the local read time; nothing in this method sends it to the server.
            message.ReadOn = DateTime.Now;
        }
    }
}
