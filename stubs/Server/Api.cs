// Stand-in du backend : les réponses dans la forme ResultData<T> / MultipleResultData<T> de l'app, le corps lu en JSON.
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelberia.Mobile;

namespace Pelberia.Server
{
    public static class Api
    {
        public const string UserKey = "user";

        public static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        public static IResult One<T>(T data) => Json(new ResultData<T>(data));

        public static IResult Many<T>(IEnumerable<T> data) => Json(new MultipleResultData<T>(data.ToArray()));

        public static IResult Fail<T>(string message) => Json(new ResultData<T>(message));

        public static T Body<T>(this HttpContext context)
        {
            using var reader = new StreamReader(context.Request.Body);
            return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
        }

        // L'employé du jeton; sans jeton valide, la réponse est 401 (que le client lit Result.Unauthorized).
        public static Employee Caller(this HttpContext context)
            => context.Items[UserKey] as Employee ?? throw new UnauthorizedAccessException();

        // La langue de la requête (en-tête Language du client) choisit le texte d'un message.
        public static string Say(this HttpContext context, string fr, string en, string es)
        {
            string language = context.Request.Headers["Language"].ToString();
            return language.StartsWith("en") ? en : language.StartsWith("es") ? es : fr;
        }
    }
}
