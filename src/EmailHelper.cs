using System;

namespace Pelberia.Mobile
{
    public static class EmailHelper
    {
        /// <summary>
        /// Per-thread guard: a call made on the same thread while SendLog is still running returns
        /// at once, so an error raised during sending cannot recurse.
        /// </summary>
        [ThreadStatic]
        private static bool sending;

        // Envoie le courriel d'erreur au support par l'API (send-log); un envoi qui échoue ne relance pas d'envoi.
        public static void SendEmail(string subject, string body)
        {
            if (sending)
            {
                return;
            }

            sending = true;
            try
            {
                App.DranoLixApiClient.SendLog(subject, body);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console and are never passed to the caller.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                sending = false;
            }
        }
    }
}
