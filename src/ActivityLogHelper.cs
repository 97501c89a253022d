/*
 * Builds an activity log record stamped with the current UTC time and the signed-in user's name,
 * then passes it to the API client. App.CurrentUser must be set before calling, because its
 * Username is read outside the try block.
 */
using System;

namespace Pelberia.Mobile
{
    public class ActivityLogHelper
    {
        /// <summary>
        /// Add trace of user activity
        /// </summary>
        /// <param name="activity">Activity type</param>
        /// <param name="relatedId">Optional related id</param>
        /// <param name="value">Optional Value concerning activity</param>
        public static void Log(ActivityEnum activity, int? relatedId = null, string value = null)
        {
            // The time is read once, so both audit dates and both keys agree. DateKey uses the
            // yyyyMMdd digits and TimeAltKey uses HHmmss, so 14:05:09 gives 140509.
            var currentDate = DateTime.UtcNow;

            var model = new ActivityLogModel()
            {
                ActivityId = activity,
                ChangedBy = App.CurrentUser.Username,
                ChangedOn = currentDate,
                CreatedBy = App.CurrentUser.Username,
                CreatedOn = currentDate,
                DateKey = int.Parse(currentDate.ToString("yyyyMMdd")),
                RelatedId = relatedId,
                TimeAltKey = int.Parse(currentDate.ToString("HHmmss")),
                Username = App.CurrentUser.Username,
                Value = value
            };

            // An exception thrown synchronously by the client call is caught and discarded, so a
            // logging failure does not reach the caller.
            try
            {
                App.DranoLixApiClient.CreateActivityLog(model);
            }
            catch (Exception)
            {
            }
        }
    }
}
