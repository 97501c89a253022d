namespace Pelberia.Mobile.Requests
{
    /// <summary>
    /// The user settings request for calling settings api
    /// </summary>
    public class UserSettingsRequest
    {
        /// <summary>
        /// Flag to represent t4 is read or not
        /// </summary>
        public bool IsT4Read { get; set; }

        /// <summary>
        /// User Id
        /// </summary>
        public string UserId { get; set; }
    }
}
