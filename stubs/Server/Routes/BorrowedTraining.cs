// BORROWED: dropped at merge for the owner's route
// Copie minimale des routes de commentaires (domaine news) dont FormationDetail a besoin; le compte des commentaires
// d'un contenu (TrainingRoutes) lit Comments(state) : à la fusion, le joindre aux commentaires du domaine news.
// Aussi le fil d'actualités, vide, que SocialMediaViewModel parcourt, et les tailles de chandail de la page des données personnelles.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;

namespace Pelberia.Server
{
    public static class BorrowedTraining
    {
        public static List<CommentModel> Comments(ServerState state) => state.Area<List<CommentModel>>("borrowed-training-comments");

        public static void Map(WebApplication app, ServerState state)
        {
            // Le fil d'actualités (vide ici) : SocialMediaViewModel lit la liste chargée à la connexion.
            app.MapPost("mobile-elearning/newsfeed/take-skip/{skip:int}/{take:int}/birthday-week", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(new NewsFeedInformationModel[0]);
            });

            // Les tailles de chandail (domaine profile) : la page des données personnelles, où s'ajoute le courriel de la boutique, les lit.
            app.MapGet("mobile/sweater-sizes", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(new[] { "S", "M", "L", "XL" }.Select((name, i) => new SweaterSizeModel { Id = i + 1, Name = name }));
            });

            app.MapGet("mobile-elearning/employees", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(state.Employees.Where(e => e.Linked).Select(e => new MobileEmployeeModel { Username = e.Username, FirstName = e.FirstName, CompleteName = e.FirstName + " " + e.LastName }));
            });

            app.MapGet("mobile-elearning/comments/{commentType}/{relatedId:int}", (HttpContext context, CommentTypeEnum commentType, int relatedId) =>
            {
                context.Caller();
                return Api.Many(Comments(state).Where(c => c.CommentType == commentType && c.RelatedId == relatedId && c.IsActive));
            });

            app.MapPost("mobile-elearning/comments", (HttpContext context) =>
            {
                var request = context.Body<CreateCommentRequest>();
                var author = ShellRoutes.Self(context, request.Username);
                var comment = new CommentModel
                {
                    Id = state.NextId(), IsActive = true, CommentType = request.CommentType, RelatedId = request.RelatedId, CreatedOn = DateTime.Now,
                    CompleteName = author.FirstName + " " + author.LastName, Details = new List<CommentDetailModel> { new CommentDetailModel { Detail = request.Comment, Username = author.Username } }
                };
                Comments(state).Add(comment);
                return Api.One(comment.Id);
            });
        }
    }
}
