// Stand-in du backend, démarrage et coquille : connexion, compte, mots de passe, T4, paramètres, versions, journaux.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Requests;

namespace Pelberia.Server
{
    public static class ShellRoutes
    {
        public static void Map(WebApplication app, ServerState state)
        {
            app.MapPost("user/login", (HttpContext context) =>
            {
                var login = context.Body<User>();
                var employee = state.Employees.FirstOrDefault(e => e.Username == login?.Username);
                if (employee == null || !employee.Linked || employee.Password != login.Password)
                {
                    return Api.Fail<LoginResult>(context.Say("Code d'employé ou mot de passe invalide.", "Invalid employee code or password.", "Código de empleado o contraseña no válidos."));
                }

                return Api.One(new LoginResult { AccessToken = state.IssueToken(employee), ExpiresIn = 3600, User = employee.ToUser() });
            });

            app.MapPost("account/islink", (HttpContext context) =>
            {
                var username = context.Body<string>();
                return Api.One(state.Employees.Any(e => e.Username == username && e.Linked));
            });

            app.MapPost("account/link", (HttpContext context) =>
            {
                var link = context.Body<UserLinkDto>();
                var employee = state.Employees.FirstOrDefault(e => e.Username == link.EmpCode
                    && string.Equals(e.LastName, link.LastName?.Trim(), StringComparison.OrdinalIgnoreCase) && e.BirthDay.Date == link.BirthDay.Date);
                if (employee == null)
                {
                    return Api.Fail<UserWithSettings>(context.Say("Aucun employé ne correspond à ces informations.", "No employee matches this information.", "Ningún empleado corresponde a esta información."));
                }

                employee.Linked = true;
                employee.Password = link.Password;
                return Api.One(employee.ToUser());
            });

            // Mot de passe oublié : un nouveau mot de passe, envoyé par texto ou courriel; la réponse masque la destination.
            app.MapPost("mobile-global/employees/{username}/new-password", (HttpContext context, string username) =>
            {
                var request = context.Body<SendNewPasswordRequest>();
                var employee = state.Find(username);
                employee.Password = "P" + Random.Shared.Next(100000, 999999) + "w";
                employee.IsForgotPassword = true;
                string destination = request.SendingBy == SendNewPasswordEnum.Email ? employee.Email : employee.CellPhone;
                state.Outbox.Add($"{request.SendingBy} {destination}: {employee.Password}");
                return Api.One(Mask(destination));
            });

            app.MapPut("mobile-global/employees/{username}/change-password", (HttpContext context, string username) =>
            {
                var employee = Self(context, username);
                employee.Password = context.Body<ChangePasswordRequest>().Password;
                employee.IsForgotPassword = false;
                return Api.One(true);
            });

            app.MapPut("mobile-global/employees/{username}/settings/t4-read", (HttpContext context, string username) =>
            {
                Self(context, username).T4Read = context.Body<UserSettingsRequest>().IsT4Read;
                return Api.One(true);
            });

            app.MapGet("mobile/employees/{username}/newsfeed-birthday-consent", (HttpContext context, string username)
                => Api.One(Self(context, username).NewsFeedBirthdayConsent));

            app.MapPut("mobile/employees/{username}/newsfeed-birthday-consent", (HttpContext context, string username) =>
            {
                Self(context, username).NewsFeedBirthdayConsent = context.Body<UpdateNewsFeedBirthdayConsentRequest>().Consent;
                return Api.One(true);
            });

            // Versions : la plus récente publiée (les bêtas seulement pour qui les demande).
            app.MapPost("mobile-support/versions/current", (HttpContext context) =>
            {
                context.Caller();
                var request = context.Body<SupportVersionCurrentRequest>();
                return Api.One(Latest(state, request?.IncludeBeta == true));
            });

            app.MapGet("mobile-support/versions/current/anonymous", () => Api.One(Latest(state, false)));

            app.MapPost("mobile-support/versions/is-beta", (HttpContext context) =>
            {
                context.Caller();
                var version = context.Body<SupportIsBetaVersionRequest>().Version;
                return Api.One(state.Versions.Any(v => v.Version == version && v.Status == VersionStatusEnum.Beta));
            });

            app.MapGet("mobile-support/mobile-features/is-approbation-solvafen-active", (HttpContext context) =>
            {
                context.Caller();
                return Api.One(state.Shell.ApprobationSolvafenActive);
            });

            app.MapPost("mobile-general/send-log", (HttpContext context) =>
            {
                var log = context.Body<SendLogRequest>();
                state.Outbox.Add("log " + log?.Subject);
                return Api.One(true);
            });

            app.MapPost("mobile/activity-logs", (HttpContext context) =>
            {
                state.Outbox.Add("activity " + context.Body<Newtonsoft.Json.Linq.JToken>());
                return Api.One(true);
            });
        }

        // Les routes au nom d'un employé n'agissent que pour l'employé du jeton.
        public static Employee Self(HttpContext context, string username)
        {
            var caller = context.Caller();
            return caller.Username == username ? caller : throw new UnauthorizedAccessException();
        }

        private static VersionModel Latest(ServerState state, bool includeBeta)
            => state.Versions.Where(v => includeBeta || v.Status == VersionStatusEnum.Release).OrderByDescending(v => new Version(v.Version)).FirstOrDefault();

        private static string Mask(string destination)
        {
            if (string.IsNullOrEmpty(destination))
            {
                return destination;
            }

            int at = destination.IndexOf('@');
            int visible = at > 0 ? Math.Min(2, at) : 4;
            return at > 0
                ? destination.Substring(0, visible) + new string('*', at - visible) + destination.Substring(at)
                : new string('*', destination.Length - visible) + destination.Substring(destination.Length - visible);
        }
    }
}
