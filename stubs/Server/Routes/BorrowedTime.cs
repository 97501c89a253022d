// BORROWED: dropped at merge for the owner's route
// Stand-in du backend : copies minimales de routes d'autres domaines dont les pages du domaine time ont besoin pour tourner.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;

namespace Pelberia.Server
{
    public static class BorrowedTime
    {
        public static void Map(WebApplication app, ServerState state, Func<TimeData> data)
        {
            // Messages : un message d'un bon de travail va à ses ouvriers.
            app.MapPost("messages", (HttpContext context) =>
            {
                var message = context.Body<MessageModel>();
                var dispatch = data().Dispatches.FirstOrDefault(d => d.Id == message.DispatchId);
                state.Outbox.Add($"message {message.Subject} from {context.Caller().Username} to {string.Join(",", dispatch?.Workers ?? new List<string>())}");
                return Api.One(true);
            });

            // Talons de paie d'une date.
            app.MapGet("mobile/employees/{username}/paystub/{dateKey:int}", (HttpContext context, string username, int dateKey)
                => Api.Many(data().PayStubs.Where(p => p.Username == ShellRoutes.Self(context, username).Username && p.DateKey == dateKey).Select(p => new PayStubModel { Id = p.Id, DateKey = p.DateKey, StubFile = p.StubFile })));
        }
    }
}
