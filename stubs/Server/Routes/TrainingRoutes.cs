// Stand-in du backend, domaine training : les routes que DranoLixApiClient appelle pour ce domaine.
// Progression, scores, points et classements sont calculés des journaux (usercontent), des bonis et des transactions.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelberia.Mobile;
using Pelberia.Mobile.ContentOptions;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Models.Statistics;
using Pelberia.Mobile.Requests;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Server
{
    public static class TrainingRoutes
    {
        public static void Map(WebApplication app, ServerState state)
        {
            TrainingData Data() => state.Area<TrainingData>("training");

            // Axes, sous-catégories, formations, contenus.
            app.MapGet("subcategory/{categoryId:int}", (HttpContext context, int categoryId) =>
            {
                context.Caller();
                return Api.Many(Data().Categories.Where(c => c.CategoryId == categoryId).OrderBy(c => c.DisplayOrder));
            });

            app.MapGet("trainings/{trainingId:int}", (HttpContext context, int trainingId) =>
            {
                context.Caller();
                return Api.One(Data().Training(trainingId));
            });

            app.MapGet("trainings/categories/{categoryId:int}/list", (HttpContext context, int categoryId) =>
            {
                context.Caller();
                return Api.Many(Data().Trainings.Where(t => t.CategoryId == categoryId));
            });

            app.MapGet("trainings/{trainingId:int}/parentcategoryid", (HttpContext context, int trainingId) =>
            {
                context.Caller();
                return Api.One(Data().AxisOfTraining(trainingId));
            });

            app.MapGet("training/{trainingId:int}/contents", (HttpContext context, int trainingId) =>
            {
                context.Caller();
                return Api.Many(Data().Contents.Where(c => c.TrainingId == trainingId).Select(c => c.ToModel()));
            });

            app.MapGet("content/{contentId:int}", (HttpContext context, int contentId) =>
            {
                context.Caller();
                var content = Data().Contents.FirstOrDefault(c => c.Id == contentId);
                return content == null ? Api.Fail<ContentModel>("Content not found") : Api.One(content.ToModel());
            });

            // Progression : examens réussis sur examens offerts (un contenu sans examen n'a pas de ligne).
            app.MapGet("training/axisprogession/{userId}", (HttpContext context, string userId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                return Api.Many(data.Categories.Select(c => c.CategoryId).Where(id => id != null).Distinct()
                    .Select(axis => new { axis, exams = data.ExamContents(c => data.AxisOfTraining(c.TrainingId) == axis).ToList() })
                    .Where(x => x.exams.Any())
                    .Select(x => new AxeProgressModel { CategoryId = x.axis.Value, ExamCount = x.exams.Count, SuccessCount = x.exams.Count(c => data.Passed(user, c.Id)) }));
            });

            app.MapGet("training/subaxisprogession/{categoryId:int}/{userId}", (HttpContext context, int categoryId, string userId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                return Api.Many(data.Categories.Where(c => c.CategoryId == categoryId)
                    .Select(sub => Progress(data, user, sub.Id, c => data.Training(c.TrainingId).CategoryId == sub.Id)).Where(p => p.ExamCount > 0));
            });

            app.MapGet("training/subaxeprogession/{subCategoryId:int}/{userId}", (HttpContext context, int subCategoryId, string userId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                return Api.Many(data.Trainings.Where(t => t.CategoryId == subCategoryId)
                    .Select(t => Progress(data, user, t.Id, c => c.TrainingId == t.Id)).Where(p => p.ExamCount > 0));
            });

            app.MapGet("training/contentsprogression/{trainingId:int}/{userId}", (HttpContext context, int trainingId, string userId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                return Api.Many(data.ExamContents(c => c.TrainingId == trainingId)
                    .Select(c => new ContentProgressModel { Id = c.Id, ExamCount = 1, SuccessCount = data.Passed(user, c.Id) ? 1 : 0 }));
            });

            // Évaluation d'un contenu, commentaires (comptés dans les commentaires de type Content), obligatoires, recherche.
            app.MapGet("content/{contentId:int}/rating/{username}", (HttpContext context, int contentId, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.One(Data().Ratings.FirstOrDefault(r => r.ContentId == contentId && r.Username == username)?.Rating ?? 0d);
            });

            app.MapPut("content/{contentId:int}/rating", (HttpContext context, int contentId) =>
            {
                var request = context.Body<CreateContentRatingRequest>();
                ShellRoutes.Self(context, request.Username);
                var ratings = Data().Ratings;
                ratings.RemoveAll(r => r.ContentId == contentId && r.Username == request.Username);
                ratings.Add(new CreateContentRatingRequest { ContentId = contentId, Username = request.Username, Rating = request.Rating });
                return Api.One(true);
            });

            app.MapGet("mobile-elearning/contents/{contentId:int}/comments/count", (HttpContext context, int contentId) =>
            {
                context.Caller();
                return Api.One(state.Area<NewsData>("news").Comments.Count(c => c.Type == CommentTypeEnum.Content && c.RelatedId == contentId && c.IsActive));
            });

            app.MapGet("mobile-elearning/contents/mandatory/{username}", (HttpContext context, string username) =>
            {
                var user = ShellRoutes.Self(context, username);
                var data = Data();
                return Api.Many(data.Contents.Where(c => c.MandatoryFor.Contains(username) && !data.Done(user, c))
                    .Select(c => new ContentWithTrainingModel { Id = c.Id, TrainingId = c.TrainingId, ContentName = c.Name, LogoPath = data.Training(c.TrainingId).LogoPath }));
            });

            app.MapPost("mobile-elearning/contents/search", (HttpContext context) =>
            {
                context.Caller();
                var data = Data();
                string query = context.Body<ContentSearchRequest>()?.SearchQuery ?? string.Empty;
                bool Match(string text) => text != null && text.Contains(query, StringComparison.OrdinalIgnoreCase);
                return Api.Many(data.Contents.Where(c => Match(c.Name) || Match(c.Tags) || Match(c.ContentBase?.Description))
                    .Select(c => new ContentSearchResultModel
                    {
                        ContentId = c.Id, Name = c.Name, Description = c.ContentBase?.Description, Tags = c.Tags, TrainingId = c.TrainingId,
                        TrainingName = data.Training(c.TrainingId).Name, SubCategoryId = data.Training(c.TrainingId).CategoryId
                    }));
            });

            // Journaux d'un contenu : consultation, examen (questions répondues), abandon, reprise.
            app.MapPost("usercontent/upsert", (HttpContext context) =>
            {
                var log = context.Body<UserContentModel>();
                var user = Self(context, log.UserId);
                var row = Data().Log(user, log.ContentId, log.ContextId);
                if (row == null)
                {
                    row = new UserContentModel { Id = state.NextId(), UserId = user.Id, ContentId = log.ContentId, ContextId = log.ContextId };
                    Data().UserContents.Add(row);
                }

                row.QuizClicked = log.QuizClicked;
                row.ContentPosition = log.ContentPosition;
                row.TotalContent = log.TotalContent;
                row.CompletedView |= log.CompletedView;
                row.LogDate = DateTime.Now;
                return Api.One(row.Id);
            });

            app.MapGet("usercontent/{userId}/{contentId:int}", (HttpContext context, string userId, int contentId) =>
            {
                var user = Self(context, userId);
                return Api.Many(Data().UserContents.Where(u => u.UserId == user.Id && u.ContentId == contentId));
            });

            app.MapPut("usercontent/{userId}/{contentId:int}/answered-question", (HttpContext context, string userId, int contentId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                var request = context.Body<UpdateAnsweredQuestionResponseRequest>();
                var content = data.Contents.First(c => c.Id == contentId);
                var row = data.Log(user, contentId, request.ContextId);
                if (row == null)
                {
                    row = new UserContentModel { Id = state.NextId(), UserId = user.Id, ContentId = contentId, ContextId = request.ContextId, QuizClicked = true };
                    data.UserContents.Add(row);
                }

                if (request.ExamQuestionGroup != null)
                {
                    row.Question01Id = request.ExamQuestionGroup.Question01Id;
                    row.Question02Id = request.ExamQuestionGroup.Question02Id;
                    row.Question03Id = request.ExamQuestionGroup.Question03Id;
                    row.Question04Id = request.ExamQuestionGroup.Question04Id;
                    row.Question05Id = request.ExamQuestionGroup.Question05Id;
                }

                var answers = Answers(row);
                if (content.Exam == null || row.TestComplete || row.IsAbandonment || row.Question01Id == Guid.Empty
                    || request.QuestionNumber < 1 || request.QuestionNumber > 5 || answers[request.QuestionNumber - 1] != null)
                {
                    return Api.Json(new ResultData<UpdateAnsweredQuestionResponseModel>(Result.InvalidData));
                }

                answers[request.QuestionNumber - 1] = request.QuestionSuccess;
                (row.Question01Success, row.Question02Success, row.Question03Success, row.Question04Success, row.Question05Success)
                    = (answers[0], answers[1], answers[2], answers[3], answers[4]);
                row.LogDate = DateTime.Now;
                var answer = new UpdateAnsweredQuestionResponseModel { IsComplete = answers.All(a => a != null) };
                if (answer.IsComplete)
                {
                    // Le n-ième essai (0 d'abord) d'un examen réussi rapporte Score / 2^n, jusqu'au troisième.
                    row.Sequence = data.Attempts(user, contentId);
                    row.Result = answers.Count(a => a == true) * 100 / answers.Length;
                    row.TestComplete = true;
                    row.TestSuccess = row.Result >= 80;
                    row.Points = row.TestSuccess && row.Sequence < 3 ? content.Exam.Score / (1 << row.Sequence.Value) : 0;
                    (answer.Result, answer.Points, answer.Sequence) = (row.Result.Value, row.Points.Value, row.Sequence.Value);
                }

                return Api.One(answer);
            });

            app.MapPut("usercontent/{userId}/{contentId:int}/{contextId:guid}/leave-before-finishing", (HttpContext context, string userId, int contentId, Guid contextId) =>
            {
                var user = Self(context, userId);
                var row = Data().Log(user, contentId, contextId);
                if (row == null || row.TestComplete)
                {
                    return Api.Fail<bool>("No exam in progress");
                }

                row.Sequence = Data().Attempts(user, contentId);
                row.IsAbandonment = true;
                row.LogDate = DateTime.Now;
                return Api.One(true);
            });

            // Un examen commencé, ni fini ni abandonné (l'app a été fermée) : l'app le reprend à la première question sans réponse.
            app.MapGet("usercontent/{userId}/{contentId:int}/exam-crashed", (HttpContext context, string userId, int contentId) =>
            {
                var user = Self(context, userId);
                return Api.One(Data().UserContents.Where(u => u.UserId == user.Id && u.ContentId == contentId && u.Question01Id != Guid.Empty
                    && !u.TestComplete && !u.IsAbandonment && Answers(u).Any(a => a != null)).OrderByDescending(u => u.LogDate).FirstOrDefault());
            });

            app.MapPut("usercontent/{userContentId:int}/left-continue-exam", (HttpContext context, int userContentId) =>
            {
                var user = context.Caller();
                var row = Data().UserContents.First(u => u.Id == userContentId && u.UserId == user.Id);
                row.Sequence = Data().Attempts(user, row.ContentId);
                row.IsAbandonment = true;
                return Api.One(true);
            });

            app.MapGet("usercontent/{userId}/historic-score", (HttpContext context, string userId) =>
            {
                var data = Data();
                var user = Self(context, userId);
                return Api.Many(data.UserContents.Where(u => u.UserId == user.Id && u.Points > 0).OrderByDescending(u => u.LogDate).Select(u =>
                {
                    var content = data.Contents.First(c => c.Id == u.ContentId);
                    return new HistoricScoreModel { ContentName = content.Name, TrainingName = data.Training(content.TrainingId).Name, LogDate = u.LogDate, Points = u.Points.Value };
                }));
            });

            // Points : gagnés (examens et bonis), dépensés (transactions), restants; boutique; classements.
            app.MapGet("employees/{userId}/points", (HttpContext context, string userId) => Api.One(Data().Earned(Self(context, userId))));

            app.MapGet("mobile-elearning/transaction-points/{username}/remaining-points", (HttpContext context, string username)
                => Api.One(Data().Remaining(ShellRoutes.Self(context, username))));

            app.MapGet("mobile/bonus-points/{username}", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().BonusPoints.Where(b => b.Username == username).OrderByDescending(b => b.CreatedOn)
                    .Select(b => new HistoricBonusPointsModel { CreatedOn = b.CreatedOn, Points = b.Points }));
            });

            app.MapPost("mobile/transaction-points/types", (HttpContext context) =>
            {
                context.Caller();
                var region = context.Body<TransactionPointTypesFilteredRequest>()?.Region ?? RegionEnum.None;
                return Api.Many(Data().Products.Where(p => region == RegionEnum.None || p.Region == RegionEnum.None || p.Region == region));
            });

            app.MapGet("mobile-elearning/transaction-points/historic/{username}", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().Transactions.Where(t => t.Username == username).OrderByDescending(t => t.LogDate));
            });

            app.MapPost("mobile-elearning/transaction-points", (HttpContext context) =>
            {
                var data = Data();
                var transaction = context.Body<TransactionPointsModel>();
                var user = ShellRoutes.Self(context, transaction.Username);
                foreach (var detail in transaction.Details)
                {
                    var product = data.Products.First(p => p.Id == detail.TransactionType);
                    (detail.ProductName, detail.PointsSpent) = (product.Name, product.Points);
                }

                transaction.TotalPointsSpent = transaction.Details.Sum(d => d.Quantity * d.PointsSpent);
                if (transaction.Details.Count == 0 || transaction.TotalPointsSpent > data.Remaining(user))
                {
                    return Api.Fail<bool>(context.Say("Points insuffisants.", "Not enough points.", "Puntos insuficientes."));
                }

                (transaction.LogDate, transaction.IsComplete, transaction.EventId) = (DateTime.Now, false, null);
                data.Transactions.Add(transaction);
                state.Outbox.Add($"store {user.StoreEmail}: {string.Join(", ", transaction.Details.Select(d => d.Quantity + " x " + d.ProductName))}");
                return Api.One(true);
            });

            app.MapGet("trainings/ranking/alltime", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Ranking(state, _ => true));
            });

            app.MapGet("trainings/ranking/current-month", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Ranking(state, date => date.Year == DateTime.Today.Year && date.Month == DateTime.Today.Month));
            });

            // Statistiques (gestionnaires) : employés liés, points actifs et leur valeur, contenus vus jusqu'au bout.
            app.MapGet("employees/percentlinked", (HttpContext context) =>
            {
                context.Caller();
                return Api.One(state.Employees.Count(e => e.Linked) * 100 / state.Employees.Count);
            });

            app.MapGet("usercontent/totalpointactive", (HttpContext context) =>
            {
                context.Caller();
                int total = state.Employees.Sum(e => Data().Remaining(e));
                return Api.One(new TotalPointsModel { TotalPoints = total, TotalCashValue = total * Data().PointCashValue });
            });

            app.MapGet("mobilebi/completedview", (HttpContext context) =>
            {
                context.Caller();
                var data = Data();
                var linked = state.Employees.Where(e => e.Linked).ToList();
                return Api.Many(data.Contents.Select(c => new PercentTrainingCompletedViewModel
                {
                    Id = c.Id, ContentName = c.Name, TrainingName = data.Training(c.TrainingId).Name,
                    Percent = linked.Count(e => data.UserContents.Any(u => u.UserId == e.Id && u.ContentId == c.Id && u.CompletedView)) * 100 / linked.Count
                }));
            });

            // Compétences et expériences (heures par activité) d'un employé.
            app.MapGet("mobile/skills/{username}", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().SkillsOf(username));
            });

            app.MapGet("mobile-dispatch/experiences/{username}", (HttpContext context, string username) =>
            {
                context.Caller();
                state.Find(username);
                return Api.Many(Data().Experiences.Where(x => x.Username == username)
                    .Select(x => new ExperienceModel { CodeActivity = x.CodeActivity, ActivityName = x.ActivityName, Hours = x.Hours }));
            });

            app.MapPut("mobile-elearning/users/{username}/store-email", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username).StoreEmail = context.Body<StoreEmailPutRequest>().StoreEmail;
                return Api.One(true);
            });

        }

        // Les routes au nom d'un employé (par son Id) n'agissent que pour l'employé du jeton.
        private static Employee Self(HttpContext context, string userId)
        {
            var caller = context.Caller();
            return caller.Id == userId ? caller : throw new UnauthorizedAccessException();
        }

        private static SubAxeProgressModel Progress(TrainingData data, Employee user, int id, Func<TrainingContent, bool> under)
        {
            var exams = data.ExamContents(under).ToList();
            return new SubAxeProgressModel { Id = id, ExamCount = exams.Count, SuccessCount = exams.Count(c => data.Passed(user, c.Id)) };
        }

        private static bool?[] Answers(UserContentModel row)
            => new[] { row.Question01Success, row.Question02Success, row.Question03Success, row.Question04Success, row.Question05Success };

        // Classement : les employés qui ont gagné des points dans la période, du plus au moins, rang dense.
        private static IEnumerable<RankingModel> Ranking(ServerState state, Func<DateTime, bool> inPeriod)
        {
            var data = state.Area<TrainingData>("training");
            var rows = state.Employees.Select(e => new RankingModel
            {
                Username = e.Username, FirstName = e.FirstName, LastName = e.LastName, DefaultJob = e.JobName, Region = e.Region,
                Points = data.UserContents.Where(u => u.UserId == e.Id && inPeriod(u.LogDate)).Sum(u => u.Points ?? 0)
                    + data.BonusPoints.Where(b => b.Username == e.Username && inPeriod(b.CreatedOn)).Sum(b => b.Points)
            }).Where(r => r.Points > 0).OrderByDescending(r => r.Points).ThenBy(r => r.LastName).ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Rank = i == 0 ? 1 : rows[i].Points == rows[i - 1].Points ? rows[i - 1].Rank : rows[i - 1].Rank + 1;
            }

            return rows;
        }
    }

    // Les données du domaine training (section "training" du seed).
    public class TrainingData
    {
        public List<CategoryModel> Categories { get; set; } = new List<CategoryModel>();

        public List<TrainingModel> Trainings { get; set; } = new List<TrainingModel>();

        public List<TrainingContent> Contents { get; set; } = new List<TrainingContent>();

        public List<UserContentModel> UserContents { get; set; } = new List<UserContentModel>();

        public List<CreateContentRatingRequest> Ratings { get; set; } = new List<CreateContentRatingRequest>();

        public List<BonusPoint> BonusPoints { get; set; } = new List<BonusPoint>();

        public List<Product> Products { get; set; } = new List<Product>();

        public List<TransactionPointsModel> Transactions { get; set; } = new List<TransactionPointsModel>();

        public List<EmployeeSkill> Skills { get; set; } = new List<EmployeeSkill>();

        public List<EmployeeExperience> Experiences { get; set; } = new List<EmployeeExperience>();

        public double PointCashValue { get; set; }

        // Les compétences d'un employé : sa fiche et la fiche d'ouvrier d'un bon de travail les montrent.
        public List<SkillModel> SkillsOf(string username)
            => Skills.Where(s => s.Username == username).Select(s => new SkillModel { SkillName = s.SkillName }).ToList();

        public TrainingModel Training(int trainingId)
            => Trainings.FirstOrDefault(t => t.Id == trainingId) ?? throw new KeyNotFoundException("Unknown training " + trainingId);

        public int AxisOfTraining(int trainingId)
            => Categories.First(c => c.Id == Training(trainingId).CategoryId).CategoryId ?? 0;

        public IEnumerable<TrainingContent> ExamContents(Func<TrainingContent, bool> where) => Contents.Where(c => c.Exam != null && where(c));

        public UserContentModel Log(Employee user, int contentId, Guid contextId)
            => UserContents.FirstOrDefault(u => u.UserId == user.Id && u.ContentId == contentId && u.ContextId == contextId);

        public bool Passed(Employee user, int contentId) => UserContents.Any(u => u.UserId == user.Id && u.ContentId == contentId && u.TestSuccess);

        // Un contenu est fait quand son examen est réussi, ou, sans examen, quand il a été vu jusqu'au bout.
        public bool Done(Employee user, TrainingContent content)
            => content.Exam != null ? Passed(user, content.Id) : UserContents.Any(u => u.UserId == user.Id && u.ContentId == content.Id && u.CompletedView);

        // Les essais passés d'un examen (finis ou abandonnés).
        public int Attempts(Employee user, int contentId) => UserContents.Count(u => u.UserId == user.Id && u.ContentId == contentId && u.Sequence != null);

        public int Earned(Employee user)
            => UserContents.Where(u => u.UserId == user.Id).Sum(u => u.Points ?? 0) + BonusPoints.Where(b => b.Username == user.Username).Sum(b => b.Points);

        public int Remaining(Employee user) => Earned(user) - Transactions.Where(t => t.Username == user.Username).Sum(t => t.TotalPointsSpent);
    }

    // Un contenu tel que le serveur le garde : son descripteur et son examen en objets, rendus à l'app en JSON brut.
    public class TrainingContent : ContentModel
    {
        public string Tags { get; set; }

        public List<string> MandatoryFor { get; set; } = new List<string>();

        public ContentModel ToModel() => new ContentModel
        {
            Id = Id, Name = Name, TrainingId = TrainingId,
            ContentRaw = ContentBase == null ? null : JsonConvert.SerializeObject(ContentBase),
            ExamRaw = Exam == null ? null : JsonConvert.SerializeObject(Exam)
        };
    }

    public class BonusPoint
    {
        public string Username { get; set; }

        public int Points { get; set; }

        public DateTime CreatedOn { get; set; }

        public BonusPointsReasonEnum Reason { get; set; }
    }

    public class Product : TransactionPointTypeModel
    {
        public RegionEnum Region { get; set; }
    }

    public class EmployeeSkill
    {
        public string Username { get; set; }

        public string SkillName { get; set; }
    }

    public class EmployeeExperience : ExperienceModel
    {
        public string Username { get; set; }
    }
}
