// BORROWED: dropped at merge for the owner's route
// Copies minimales des routes d'autres domaines que l'onglet profil et le calendrier appellent (messages, absence,
// répartition, approbation, samedi, groupes de contacts, fériés), pour faire tourner les pages du profil dans cette branche.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;

namespace Pelberia.Server
{
    public static class BorrowedProfile
    {
        public static void Map(WebApplication app, ServerState state)
        {
            app.MapGet("messages/{username}", (HttpContext context, string username) => { ShellRoutes.Self(context, username); return Api.Many(new ReadMessageModel[0]); });
            app.MapGet("mobile-elearning/employees/{username}/absence/{dateKey:int}", (HttpContext context, string username, int dateKey) => { ShellRoutes.Self(context, username); return Api.One<AbsenceModel>(null); });
            app.MapPost("mobile-dispatch/dispatches/{username}/daterange/not-view-count", (HttpContext context, string username) => { ShellRoutes.Self(context, username); return Api.One(0); });
            app.MapGet("mobile-dispatch/hours-worked-approbation/{username}/alert-count", (HttpContext context, string username) => { ShellRoutes.Self(context, username); return Api.One(0); });
            app.MapGet("employees/{username}/status-notification-saturday", (HttpContext context, string username) => { ShellRoutes.Self(context, username); return Api.One(true); });
            app.MapGet("mobile-elearning/contact-groups", (HttpContext context) => { context.Caller(); return Api.Many(new ContactGroupModel[0]); });
            app.MapGet("mobile-elearning/holidays-payable/weekly/{dateKey:int}", (HttpContext context, int dateKey) => { context.Caller(); return Api.Many(new HolidayPayableModel[0]); });
        }
    }
}
