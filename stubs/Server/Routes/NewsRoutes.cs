// Stand-in du backend, domaine news : les routes que DranoLixApiClient appelle pour ce domaine (fil de nouvelles, anniversaires,
// mentions « j'aime » et commentaires, événements, sondages et formulaires, centre de notifications, messages).
using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.NotificationCenter;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Server
{
    public static class NewsRoutes
    {
        // Les modèles de l'app calculent certaines propriétés depuis la page (ImageLayoutHeight...) : seules les propriétés
        // qu'on peut écrire voyagent, comme le backend les envoie.
        private static readonly JsonSerializerSettings Wire = new JsonSerializerSettings { ContractResolver = new WritableOnly() };

        public static void Map(WebApplication app, ServerState state)
        {
            NewsData News() => state.Area<NewsData>("news");

            // ---- Fil de nouvelles ----
            app.MapPost("mobile-elearning/newsfeed/take-skip/{skip:int}/{take:int}/birthday-week", (HttpContext context, int skip, int take) =>
            {
                var caller = context.Caller();
                bool preview = context.Body<GetNewsFeedRequest>()?.DataWithPreview == true;
                var feed = News().Posts.Where(p => p.IsActive && (preview || p.ReleaseDate <= DateTime.Now)).Select(p => ToModel(state, context, p, caller)).ToList();
                var birthday = BirthdayPost(state, context, WeekStart(DateTime.Today), caller);
                if (birthday != null)
                {
                    feed.Add(birthday);
                }

                return Many(feed.OrderByDescending(p => p.ReleaseDate).Skip(skip).Take(take));
            });

            app.MapGet("newsfeed/{id:int}", (HttpContext context, int id) => One(ToModel(state, context, Post(state, id), context.Caller())));

            app.MapGet("newsfeed/birthday/{dateKey:int}", (HttpContext context, int dateKey)
                => One(BirthdayPost(state, context, WeekStart(FromKey(dateKey)), context.Caller()) ?? throw new KeyNotFoundException("No birthday this week")));

            app.MapPut("mobile-elearning/newsfeed/{id:int}/views-count", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var post = Post(state, id);
                post.Views++;
                Seen(state, caller, n => n.Type == NotificationCenterEnum.NewsFeed && (int)n.Raw["Id"] == id);
                return One(post.Views);
            });

            app.MapPut("mobile-elearning/newsfeed/birthday/{dateKey:int}/views-count", (HttpContext context, int dateKey) =>
            {
                context.Caller();
                var week = Week(state, WeekStart(FromKey(dateKey)));
                week.Views++;
                return One(week.Views);
            });

            app.MapGet("mobile-elearning/newsfeed/week-birthday/{dateKey:int}/users", (HttpContext context, int dateKey) =>
            {
                context.Caller();
                return Many(Celebrants(state, WeekStart(FromKey(dateKey))).Select(c => new BirthdayModel { Username = c.Username, CompleteName = c.CompleteName }));
            });

            app.MapPost("mobile-elearning/newsfeed/{id:int}/like", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var post = Post(state, id);
                Like(post.Likes, caller, context.Body<NewsFeedLikeRequest>().Liked);
                return One(new LikeModel { LikeCount = post.Likes.Count });
            });

            app.MapPost("mobile-elearning/newsfeed/{dateKey:int}/birthday-like", (HttpContext context, int dateKey) =>
            {
                var caller = context.Caller();
                var week = Week(state, WeekStart(FromKey(dateKey)));
                Like(week.Likes, caller, context.Body<NewsFeedLikeRequest>().Liked);
                return One(new LikeModel { LikeCount = week.Likes.Count });
            });

            app.MapGet("newsfeed/{id:int}/like", (HttpContext context, int id) =>
            {
                context.Caller();
                return Many(Post(state, id).Likes.Select(l => LikeDto(state, l, id, default)));
            });

            app.MapGet("newsfeed/{dateKey:int}/birthday-like", (HttpContext context, int dateKey) =>
            {
                context.Caller();
                var start = WeekStart(FromKey(dateKey));
                return Many(Week(state, start).Likes.Select(l => LikeDto(state, l, 0, start)));
            });

            // Recherche : les publications visibles dont le titre ou le texte (dans la langue de l'appelant) contient chaque mot.
            app.MapPost("mobile-elearning/news-feed/search", (HttpContext context) =>
            {
                context.Caller();
                var words = Plain(context.Body<NewsFeedSearchRequest>()?.SearchQuery ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                return Many(News().Posts
                    .Where(p => p.IsActive && p.ReleaseDate <= DateTime.Now)
                    .Where(p => words.Length > 0 && words.All(w => Plain(Loc(context, p.Title) + " " + Loc(context, p.Text)).Contains(w)))
                    .OrderByDescending(p => p.ReleaseDate)
                    .Select(p => new NewsFeedSearchResultModel { Id = p.Id, Name = Loc(context, p.Title) }));
            });

            app.MapPost("usernewsfeed", (HttpContext context) =>
            {
                var caller = context.Caller();
                var request = context.Body<UserNewsFeedModel>();
                var post = Post(state, request.NewsFeedId);
                if (!post.OpenedBy.Contains(caller.Username))
                {
                    post.OpenedBy.Add(caller.Username);
                }

                return One(true);
            });

            app.MapPost("usernewsfeedvideoSlocalized/upsert", (HttpContext context) =>
            {
                var caller = context.Caller();
                var log = context.Body<UserNewsFeedVideoLocalizedModel>();
                Post(state, log.NewsFeedId);
                log.Username = caller.Username;
                News().NewsFeedVideoLogs.RemoveAll(l => l.NewsFeedId == log.NewsFeedId && l.Username == log.Username && l.ContextId == log.ContextId);
                News().NewsFeedVideoLogs.Add(log);
                return One(true);
            });

            // ---- Commentaires (publications, anniversaires, contenus : par type et id lié) ----
            app.MapPost("mobile-elearning/comments", (HttpContext context) =>
            {
                var caller = context.Caller();
                var request = context.Body<CreateCommentRequest>();
                if (string.IsNullOrWhiteSpace(request?.Comment))
                {
                    return Api.Fail<int>(context.Say("Le commentaire est vide.", "The comment is empty.", "El comentario está vacío."));
                }

                var comment = new NewsComment { Id = state.NextId(), Type = request.CommentType, RelatedId = request.RelatedId, Username = caller.Username, Text = request.Comment, CreatedOn = DateTime.Now, IsActive = true };
                News().Comments.Add(comment);
                var kind = comment.Type == CommentTypeEnum.Content ? NotificationCenterEnum.CommentContent
                    : comment.Type == CommentTypeEnum.NewsFeed ? NotificationCenterEnum.CommentNewsFeed : NotificationCenterEnum.CommentAnniversary;
                foreach (var tagged in Details(state, comment.Text).Where(d => d.Username != null && d.Username != caller.Username).Select(d => d.Username).Distinct())
                {
                    News().Notifications.Add(new NewsNotification { Id = state.NextId(), Username = tagged, Type = kind, CreatedOn = DateTime.Now, Raw = new JObject { ["Id"] = comment.Id } });
                }

                return One(comment.Id);
            });

            app.MapGet("mobile-elearning/comments/{commentType}/{relatedId:int}", (HttpContext context, string commentType, int relatedId) =>
            {
                context.Caller();
                var type = Enum.Parse<CommentTypeEnum>(commentType);
                return Many(News().Comments.Where(c => c.IsActive && c.Type == type && Related(c.Type, c.RelatedId) == Related(type, relatedId)).OrderBy(c => c.CreatedOn).Select(c => ToModel(state, c)));
            });

            app.MapGet("mobile-elearning/comments/{id:int}", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var comment = Comment(state, id);
                Seen(state, caller, n => n.Raw["Id"] != null && (int)n.Raw["Id"] == id && n.Type >= NotificationCenterEnum.CommentContent && n.Type <= NotificationCenterEnum.CommentAnniversary);
                return One(ToModel(state, comment));
            });

            app.MapGet("mobile-elearning/comments/{id:int}/related-id", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                Seen(state, caller, n => n.Raw["Id"] != null && (int)n.Raw["Id"] == id && n.Type >= NotificationCenterEnum.CommentContent && n.Type <= NotificationCenterEnum.CommentAnniversary);
                return One(Comment(state, id).RelatedId);
            });

            app.MapGet("mobile-elearning/comments/{id:int}/is-active", (HttpContext context, int id) =>
            {
                context.Caller();
                return One(News().Comments.Any(c => c.Id == id && c.IsActive));
            });

            // ---- Employés (mentions, formulaires) et groupes de contacts ----
            app.MapGet("mobile-elearning/employees", (HttpContext context) =>
            {
                context.Caller();
                return Many(Directory(state));
            });

            app.MapGet("mobile-elearning/dynamic-forms/employees", (HttpContext context) =>
            {
                context.Caller();
                return Many(Directory(state));
            });

            app.MapGet("mobile-elearning/contact-groups", (HttpContext context) =>
            {
                context.Caller();
                return Many(News().ContactGroups.OrderBy(g => g.Name));
            });

            // ---- Événements ----
            app.MapPost("mobile-elearning/events", (HttpContext context) =>
            {
                context.Caller();
                bool preview = context.Body<GetEventsRequest>()?.DataWithPreview == true;
                return Many(News().Events.Where(e => preview || !e.Preview).OrderByDescending(e => e.EventDate).Select(e => ToModel(context, e)));
            });

            app.MapGet("events/{id:int}", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                Seen(state, caller, n => n.Type == NotificationCenterEnum.Event && (int)n.Raw["Id"] == id);
                return One(ToModel(context, Event(state, id)));
            });

            app.MapPost("userevents", (HttpContext context) =>
            {
                var caller = context.Caller();
                var evt = Event(state, context.Body<UserEventModel>().EventId);
                if (!evt.OpenedBy.Contains(caller.Username))
                {
                    evt.OpenedBy.Add(caller.Username);
                }

                return One(true);
            });

            app.MapPost("user-event-video-log/upsert", (HttpContext context) =>
            {
                var caller = context.Caller();
                var log = context.Body<UserEventVideoLogModel>();
                Event(state, log.EventId);
                log.Username = caller.Username;
                News().EventVideoLogs.RemoveAll(l => l.EventId == log.EventId && l.Username == log.Username && l.ContextId == log.ContextId);
                News().EventVideoLogs.Add(log);
                return One(true);
            });

            app.MapPost("mobile-elearning/events/confirmation", (HttpContext context) =>
            {
                var caller = context.Caller();
                var answer = context.Body<EventAttendanceConfirmationModel>();
                var evt = Event(state, answer.EventId);
                if (!evt.WithAttendanceConfirmation || answer.Username != caller.Username)
                {
                    return Api.Fail<bool>(context.Say("Cet événement ne demande pas de confirmation.", "This event asks for no confirmation.", "Este evento no pide confirmación."));
                }

                var kept = News().Attendances.FirstOrDefault(a => a.EventId == evt.Id && a.Username == caller.Username);
                if (kept == null)
                {
                    kept = new EventAttendanceConfirmationModel { Id = state.NextId(), EventId = evt.Id, Username = caller.Username };
                    News().Attendances.Add(kept);
                }

                kept.Answer = answer.Answer;
                kept.ChangedOn = DateTime.Now;
                return One(true);
            });

            app.MapGet("mobile-elearning/events/{eventId:int}/confirmation/{username}", (HttpContext context, int eventId, string username)
                => One(News().Attendances.FirstOrDefault(a => a.EventId == eventId && a.Username == ShellRoutes.Self(context, username).Username)));

            // ---- Sondages et formulaires dynamiques ----
            app.MapGet("mobile-elearning/surveys/{id:int}", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var survey = News().Surveys.FirstOrDefault(s => s.Id == id) ?? throw new KeyNotFoundException("Unknown survey " + id);
                Seen(state, caller, n => n.Type == NotificationCenterEnum.Survey && (int)n.Raw["Id"] == id);
                return One(new SurveyModel
                {
                    Name = Loc(context, survey.Names), Description = Loc(context, survey.Descriptions), DynamicFormId = survey.DynamicFormId,
                    ImageUrl = survey.ImageUrl, ImageRatio = survey.ImageRatio, Points = survey.Points, ReleaseDate = survey.ReleaseDate,
                    ResponseDeadline = survey.ResponseDeadline, HasAlreadyResponded = Answer(state, survey.DynamicFormId, caller.Username) != null
                });
            });

            app.MapGet("mobile-elearning/dynamic-forms/{id:int}", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var form = Form(state, id);
                var questions = form.Questions.Select(q => new JObject
                {
                    ["Id"] = q["Id"], ["TypeId"] = q["TypeId"], ["AnswerIsMandatory"] = q["AnswerIsMandatory"],
                    ["LabelToDisplay"] = Loc(context, q["Label"].ToObject<Dictionary<string, string>>()),
                    ["ElementRaw"] = q["Element"]?.ToString(Formatting.None)
                });
                return One(new DynamicFormLocalizedModel { QuestionsRaw = new JArray(questions).ToString(Formatting.None), AnswerRaw = Answer(state, id, caller.Username)?.AnswerRaw });
            });

            app.MapPost("mobile-elearning/dynamic-forms/{id:int}/answer", (HttpContext context, int id) =>
            {
                var caller = context.Caller();
                var form = Form(state, id);
                var body = context.Body<JObject>();
                var answers = JsonConvert.DeserializeObject<List<DynamicFormAnswerModel>>((string)body.GetValue("AnswerRaw", StringComparison.OrdinalIgnoreCase) ?? "[]");
                var missing = form.Questions.Where(q => (bool?)q["AnswerIsMandatory"] == true && !Answered(q, answers.FirstOrDefault(a => a.QuestionId == (Guid)q["Id"])));
                if (missing.Any() || Deadline(state, id) < DateTime.Now)
                {
                    return Api.Fail<bool>(context.Say("Le formulaire est incomplet ou fermé.", "The form is incomplete or closed.", "El formulario está incompleto o cerrado."));
                }

                News().Answers.RemoveAll(a => a.DynamicFormId == id && a.Username == caller.Username);
                News().Answers.Add(new FormAnswer { DynamicFormId = id, Username = caller.Username, AnswerRaw = JsonConvert.SerializeObject(answers), ChangedOn = DateTime.Now });
                return One(true);
            });

            // Points boni d'un sondage : une fois par sondage, après y avoir répondu, au nombre de points du sondage.
            app.MapPost("mobile/bonus-points", (HttpContext context) =>
            {
                var caller = context.Caller();
                var request = context.Body<BonusPointsModel>();
                var survey = News().Surveys.FirstOrDefault(s => s.Id == request.SurveyId);
                if (request.Reason != BonusPointsReasonEnum.Survey || survey == null || request.Points != survey.Points
                    || Answer(state, survey.DynamicFormId, caller.Username) == null || News().BonusPoints.Any(b => b.SurveyId == survey.Id && b.Username == caller.Username))
                {
                    return Api.Fail<int>(context.Say("Points refusés.", "Points refused.", "Puntos rechazados."));
                }

                request.Username = caller.Username;
                News().BonusPoints.Add(request);
                state.Area<TrainingData>("training").BonusPoints.Add(new BonusPoint { Username = caller.Username, Points = request.Points, CreatedOn = DateTime.Now, Reason = request.Reason });
                return One(News().BonusPoints.Where(b => b.Username == caller.Username).Sum(b => b.Points));
            });

            // ---- Centre de notifications ----
            app.MapGet("mobile-elearning/notification-center/{username}", (HttpContext context, string username) =>
            {
                var caller = ShellRoutes.Self(context, username);
                return Many(News().Notifications.Where(n => n.Username == caller.Username).OrderByDescending(n => n.CreatedOn)
                    .Select(n => new NotificationCenterModel { Id = n.Id, Type = n.Type, CreatedOn = n.CreatedOn, IsView = n.IsView, NotificationRaw = n.Raw.ToString(Formatting.None) }));
            });

            app.MapGet("mobile-elearning/notification-center/{username}/not-view-count", (HttpContext context, string username)
                => One(News().Notifications.Count(n => n.Username == ShellRoutes.Self(context, username).Username && !n.IsView)));

            app.MapDelete("mobile-elearning/notification-center/{id:int}", (HttpContext context, int id)
                => One(News().Notifications.RemoveAll(n => n.Id == id && n.Username == context.Caller().Username) == 1));

            // ---- Messages ----
            app.MapGet("messages/{username}", (HttpContext context, string username) =>
            {
                var caller = ShellRoutes.Self(context, username);
                return Many(News().Messages.SelectMany(m => m.Recipients.Where(r => r.Username == caller.Username && r.IsActive).Select(r => ToModel(state, m, r)))
                    .OrderByDescending(m => m.CreatedOn));
            });

            app.MapGet("messages/users/{messageUserId:int}", (HttpContext context, int messageUserId) =>
            {
                var caller = context.Caller();
                var message = News().Messages.FirstOrDefault(m => m.Recipients.Any(r => r.Id == messageUserId && r.Username == caller.Username && r.IsActive))
                    ?? throw new KeyNotFoundException("Unknown message " + messageUserId);
                Seen(state, caller, n => n.Type == NotificationCenterEnum.Message && (int)n.Raw["Id"] == messageUserId);
                return One(ToModel(state, message, message.Recipients.First(r => r.Id == messageUserId)));
            });

            // Le fil d'un message : l'original puis les réponses, ceux que l'appelant a reçus ou écrits.
            app.MapGet("messages/{messageId:int}/details", (HttpContext context, int messageId) =>
            {
                var caller = context.Caller();
                var thread = Message(state, messageId).ThreadId;
                return Many(News().Messages.Where(m => m.ThreadId == thread).OrderBy(m => m.CreatedOn)
                    .Select(m => (m, r: m.Recipients.FirstOrDefault(r => r.Username == caller.Username && r.IsActive)))
                    .Where(x => x.r != null || x.m.From == caller.Username)
                    .Select(x => ToModel(state, x.m, x.r)));
            });

            app.MapPost("messages", (HttpContext context) =>
            {
                var caller = context.Caller();
                var message = Compose(state, context, caller, context.Body<MessageModel>(), null);
                return message == null ? Api.Fail<bool>(context.Say("Le sujet et le message sont requis.", "Subject and message are required.", "Se requieren el asunto y el mensaje.")) : One(true);
            });

            app.MapPost("messages/{originalMessageId:int}/reply", (HttpContext context, int originalMessageId) =>
            {
                var caller = context.Caller();
                var original = Message(state, originalMessageId);
                if (!original.CanReply || !original.Recipients.Any(r => r.Username == caller.Username))
                {
                    return Api.Fail<bool>(context.Say("On ne peut pas répondre à ce message.", "This message cannot be answered.", "No se puede responder a este mensaje."));
                }

                return Compose(state, context, caller, context.Body<MessageModel>(), original) == null
                    ? Api.Fail<bool>(context.Say("Le message est vide.", "The message is empty.", "El mensaje está vacío.")) : One(true);
            });

            app.MapPut("messages/read", (HttpContext context) =>
            {
                var caller = context.Caller();
                int id = context.Body<UpdateMessageToReadRequest>().Id;
                var row = News().Messages.SelectMany(m => m.Recipients).FirstOrDefault(r => r.Id == id && r.Username == caller.Username && r.IsActive && r.ReadOn == null);
                if (row == null)
                {
                    return One(0);
                }

                row.ReadOn = DateTime.Now;
                Seen(state, caller, n => n.Type == NotificationCenterEnum.Message && (int)n.Raw["Id"] == id);
                return One(1);
            });

            app.MapDelete("messages/{messageUserId:int}", (HttpContext context, int messageUserId) =>
            {
                var caller = context.Caller();
                var row = News().Messages.SelectMany(m => m.Recipients).FirstOrDefault(r => r.Id == messageUserId && r.Username == caller.Username && r.IsActive);
                if (row != null)
                {
                    row.IsActive = false;
                }

                return One(row != null);
            });

            // Question ou commentaire au bureau : gardé et envoyé par courriel au support.
            app.MapPost("messages/question-comment", (HttpContext context) =>
            {
                var caller = context.Caller();
                var question = context.Body<QuestionCommentMessageModel>();
                if (string.IsNullOrWhiteSpace(question?.Message))
                {
                    return Api.Fail<bool>(context.Say("Le message est vide.", "The message is empty.", "El mensaje está vacío."));
                }

                question.Username = caller.Username;
                News().QuestionComments.Add(question);
                state.Outbox.Add($"question-comment {caller.Username}: {question.Message}");
                return One(true);
            });
        }

        private static IResult One<T>(T data) => Results.Text(JsonConvert.SerializeObject(new ResultData<T>(data), Wire), "application/json");

        private static IResult Many<T>(IEnumerable<T> data) => Results.Text(JsonConvert.SerializeObject(new MultipleResultData<T>(data.ToArray()), Wire), "application/json");

        private static string Loc(HttpContext context, Dictionary<string, string> texts)
        {
            if (texts == null || texts.Count == 0)
            {
                return null;
            }

            string text = context.Say(Get(texts, "fr"), Get(texts, "en"), Get(texts, "es"));
            return text ?? Get(texts, "fr");
        }

        private static string Get(Dictionary<string, string> texts, string key) => texts.TryGetValue(key, out string value) ? value : null;

        // Sans accents ni majuscules, pour chercher.
        private static string Plain(string text)
        {
            var decomposed = (text ?? string.Empty).ToLowerInvariant().Normalize(NormalizationForm.FormD);
            return new string(decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
        }

        private static DateTime FromKey(int dateKey) => DateTime.ParseExact(dateKey.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

        private static DateTime WeekStart(DateTime date) => date.Date.AddDays(-(int)date.DayOfWeek);

        // Les commentaires d'anniversaire portent la clé d'un jour de la semaine : celle de son dimanche les regroupe.
        private static int Related(CommentTypeEnum type, int relatedId)
            => type == CommentTypeEnum.Anniversary ? int.Parse(WeekStart(FromKey(relatedId)).ToString("yyyyMMdd")) : relatedId;

        private static NewsPost Post(ServerState state, int id)
            => state.Area<NewsData>("news").Posts.FirstOrDefault(p => p.Id == id && p.IsActive) ?? throw new KeyNotFoundException("Unknown news feed " + id);

        private static NewsEvent Event(ServerState state, int id)
            => state.Area<NewsData>("news").Events.FirstOrDefault(e => e.Id == id) ?? throw new KeyNotFoundException("Unknown event " + id);

        private static NewsComment Comment(ServerState state, int id)
            => state.Area<NewsData>("news").Comments.FirstOrDefault(c => c.Id == id) ?? throw new KeyNotFoundException("Unknown comment " + id);

        private static NewsMessage Message(ServerState state, int id)
            => state.Area<NewsData>("news").Messages.FirstOrDefault(m => m.Id == id) ?? throw new KeyNotFoundException("Unknown message " + id);

        private static DynamicForm Form(ServerState state, int id)
            => state.Area<NewsData>("news").Forms.FirstOrDefault(f => f.Id == id) ?? throw new KeyNotFoundException("Unknown form " + id);

        private static FormAnswer Answer(ServerState state, int formId, string username)
            => state.Area<NewsData>("news").Answers.FirstOrDefault(a => a.DynamicFormId == formId && a.Username == username);

        // La date limite du sondage ou de l'événement qui porte ce formulaire (aucune : ouvert).
        private static DateTime Deadline(ServerState state, int formId)
        {
            var news = state.Area<NewsData>("news");
            return news.Surveys.FirstOrDefault(s => s.DynamicFormId == formId)?.ResponseDeadline
                ?? news.Events.FirstOrDefault(e => e.DynamicFormId == formId)?.ResponseDeadline ?? DateTime.MaxValue;
        }

        private static bool Answered(JObject question, DynamicFormAnswerModel answer)
        {
            switch (question["TypeId"].ToObject<DynamicFormQuestionTypeEnum>())
            {
                case DynamicFormQuestionTypeEnum.Text: return !string.IsNullOrEmpty(answer?.AnswerText);
                case DynamicFormQuestionTypeEnum.YesNo: return answer?.AnswerYesOrNo?.Answer != null;
                case DynamicFormQuestionTypeEnum.List: return answer?.AnswerList?.Ids?.Count > 0;
                case DynamicFormQuestionTypeEnum.Scale: return answer?.AnswerScale != null;
                default: return answer?.AnswerEmployeeTop?.EmployeeTops?.Any(t => !string.IsNullOrEmpty(t.Username)) == true;
            }
        }

        private static void Like(List<NewsLike> likes, Employee caller, bool liked)
        {
            likes.RemoveAll(l => l.Username == caller.Username);
            if (liked)
            {
                likes.Add(new NewsLike { Username = caller.Username, ChangedOn = DateTime.Now });
            }
        }

        private static NewsFeedGeneralLikeDto LikeDto(ServerState state, NewsLike like, int newsFeedId, DateTime birthdayDate)
        {
            var employee = state.Employees.FirstOrDefault(e => e.Username == like.Username);
            return new NewsFeedGeneralLikeDto { Username = like.Username, CompleteName = employee?.FirstName + " " + employee?.LastName, ChangedOn = like.ChangedOn, NewsFeedId = newsFeedId, BirthdayDate = birthdayDate };
        }

        // Une notification est vue quand l'employé ouvre ce qu'elle annonce.
        private static void Seen(ServerState state, Employee caller, Func<NewsNotification, bool> target)
        {
            foreach (var notification in state.Area<NewsData>("news").Notifications.Where(n => n.Username == caller.Username && n.Raw?["Id"] != null).Where(target))
            {
                notification.IsView = true;
            }
        }

        private static List<MobileEmployeeModel> Directory(ServerState state)
            => state.Employees.OrderBy(e => e.LastName).Select(e => new MobileEmployeeModel { Username = e.Username, FirstName = e.FirstName, CompleteName = e.FirstName + " " + e.LastName }).ToList();

        // Les fêtés d'une semaine (dimanche au samedi) : les employés qui y consentent et les autres personnes du seed.
        private static List<BirthdayModel> Celebrants(ServerState state, DateTime weekStart)
        {
            bool InWeek(DateTime birthDay) => Enumerable.Range(0, 7).Select(d => weekStart.AddDays(d)).Any(d => d.Month == birthDay.Month && d.Day == birthDay.Day);
            return state.Employees.Where(e => e.NewsFeedBirthdayConsent && InWeek(e.BirthDay))
                .Select(e => new BirthdayModel { Username = e.Username, CompleteName = e.FirstName + " " + e.LastName })
                .Concat(state.Area<NewsData>("news").BirthdayPeople.Where(p => InWeek(p.BirthDay)).Select(p => new BirthdayModel { Username = p.Username, CompleteName = p.CompleteName }))
                .OrderBy(b => b.CompleteName).ToList();
        }

        private static BirthdayWeek Week(ServerState state, DateTime weekStart)
        {
            var weeks = state.Area<NewsData>("news").BirthdayWeeks;
            var week = weeks.FirstOrDefault(w => w.WeekStart == weekStart);
            if (week == null)
            {
                week = new BirthdayWeek { WeekStart = weekStart };
                weeks.Add(week);
            }

            return week;
        }

        private static NewsFeedInformationModel BirthdayPost(ServerState state, HttpContext context, DateTime weekStart, Employee caller)
        {
            var users = Celebrants(state, weekStart);
            if (users.Count == 0)
            {
                return null;
            }

            var week = Week(state, weekStart);
            int key = int.Parse(weekStart.ToString("yyyyMMdd"));
            return new NewsFeedInformationModel
            {
                Type = NewsFeedType.Anniversary, ReleaseDate = weekStart, IsActive = true, ImageUrl = "https://pelberia.example/newsfeed/birthday.png", ImageRatio = 0.5,
                Title = context.Say("Bonne fête!", "Happy birthday!", "¡Feliz cumpleaños!"),
                Text = context.Say("Les anniversaires de la semaine : ", "This week's birthdays: ", "Los cumpleaños de la semana: ") + string.Join(", ", users.Select(u => u.CompleteName)),
                LikeCount = week.Likes.Count, Liked = week.Likes.Any(l => l.Username == caller.Username), ViewCount = week.Views,
                CommentCount = state.Area<NewsData>("news").Comments.Count(c => c.IsActive && c.Type == CommentTypeEnum.Anniversary && Related(c.Type, c.RelatedId) == key)
            };
        }

        private static NewsFeedInformationModel ToModel(ServerState state, HttpContext context, NewsPost post, Employee caller) => new NewsFeedInformationModel
        {
            Id = post.Id, Type = post.Type, Priority = post.Priority, ReleaseDate = post.ReleaseDate, IsActive = post.IsActive,
            Title = Loc(context, post.Title), Text = Loc(context, post.Text), ImageUrl = post.ImageUrls?.FirstOrDefault(), ImageUrls = post.ImageUrls, ImageRatio = post.ImageRatio,
            VideoUrl = post.VideoUrl, EventId = post.EventId, ContentId = post.ContentId, TrainingId = post.TrainingId, SurveyId = post.SurveyId,
            ViewCount = post.Views, LikeCount = post.Likes.Count, Liked = post.Likes.Any(l => l.Username == caller.Username),
            CommentCount = state.Area<NewsData>("news").Comments.Count(c => c.IsActive && c.Type == CommentTypeEnum.NewsFeed && c.RelatedId == post.Id)
        };

        private static EventModel ToModel(HttpContext context, NewsEvent evt)
        {
            var model = JObject.FromObject(evt, JsonSerializer.Create(Wire)).ToObject<EventModel>();
            model.Name = Loc(context, evt.Names);
            model.Description = Loc(context, evt.Descriptions);
            return model;
        }

        private static CommentModel ToModel(ServerState state, NewsComment comment)
        {
            var author = state.Employees.FirstOrDefault(e => e.Username == comment.Username);
            return new CommentModel
            {
                Id = comment.Id, IsActive = comment.IsActive, CommentType = comment.Type, RelatedId = comment.RelatedId, CreatedOn = comment.CreatedOn,
                CompleteName = author?.FirstName + " " + author?.LastName, Details = Details(state, comment.Text)
            };
        }

        // Un commentaire découpé en texte et mentions : « @prénom + code » (ce que SocialMediaViewModel insère) nomme l'employé.
        private static List<CommentDetailModel> Details(ServerState state, string text)
        {
            var details = new List<CommentDetailModel>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '@')
                {
                    continue;
                }

                var tagged = state.Employees.FirstOrDefault(e => string.Compare(text, i + 1, Tag(e), 0, Tag(e).Length, StringComparison.Ordinal) == 0);
                if (tagged == null)
                {
                    continue;
                }

                if (i > start)
                {
                    details.Add(new CommentDetailModel { Detail = text.Substring(start, i - start) });
                }

                details.Add(new CommentDetailModel { Detail = "@" + tagged.FirstName + " " + tagged.LastName, Username = tagged.Username });
                start = i + 1 + Tag(tagged).Length;
                i = start - 1;
            }

            if (start < text.Length)
            {
                details.Add(new CommentDetailModel { Detail = text.Substring(start) });
            }

            return details;
        }

        private static string Tag(Employee employee) => employee.FirstName.Replace(" ", "").ToLower() + employee.Username;

        private static ReadMessageModel ToModel(ServerState state, NewsMessage message, MessageRecipient row)
        {
            var sender = message.From == null ? null : state.Employees.FirstOrDefault(e => e.Username == message.From);
            return new ReadMessageModel
            {
                Id = message.Id, MessageUserId = row?.Id ?? 0, ReadOn = row?.ReadOn, Subject = message.Subject, Message = message.Text, CreatedOn = message.CreatedOn,
                CreatedByFirstName = sender?.FirstName ?? message.FromFirstName, CreatedByLastName = sender?.LastName ?? message.FromLastName,
                IsFirst = message.Id == message.ThreadId, CanReply = message.CanReply && row != null, ShowReply = message.CanReply && row != null, ShowDelete = row != null,
                Link = message.Link, ContentId = message.ContentId, TrainingContentName = message.TrainingContentName,
                ProjectNumber = message.ProjectNumber, ProjectDate = message.ProjectDate, ProjectTime = message.ProjectTime
            };
        }

        // Un message écrit dans l'app va au bureau; une réponse va à qui a écrit l'original (un employé) ou au bureau.
        private static NewsMessage Compose(ServerState state, HttpContext context, Employee caller, MessageModel body, NewsMessage original)
        {
            if (body == null || string.IsNullOrWhiteSpace(body.Message) || (original == null && string.IsNullOrWhiteSpace(body.Subject)))
            {
                return null;
            }

            int id = state.NextId();
            var message = new NewsMessage
            {
                Id = id, ThreadId = original?.ThreadId ?? id, From = caller.Username, Subject = original?.Subject ?? body.Subject, Text = body.Message,
                CreatedOn = DateTime.Now, DispatchId = body.DispatchId, CanReply = true
            };
            // Un message d'un bon de travail va à ses ouvriers.
            var dispatch = original == null ? state.Area<TimeData>("time").Dispatches.FirstOrDefault(d => d.Id == body.DispatchId) : null;
            if (original?.From != null)
            {
                message.Recipients.Add(new MessageRecipient { Id = state.NextId(), Username = original.From, IsActive = true });
            }
            else if (dispatch != null)
            {
                message.Recipients.AddRange(dispatch.Workers.Select(worker => new MessageRecipient { Id = state.NextId(), Username = worker, IsActive = true }));
            }
            else
            {
                state.Outbox.Add($"message to office from {caller.Username}: {message.Subject} - {message.Text}");
            }

            state.Area<NewsData>("news").Messages.Add(message);
            return message;
        }

        private sealed class WritableOnly : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is System.Reflection.PropertyInfo info && !info.CanWrite)
                {
                    property.ShouldSerialize = _ => false;
                }

                return property;
            }
        }
    }

    // L'état du domaine news, lu du seed (section "news").
    public class NewsData
    {
        public List<NewsPost> Posts { get; set; } = new List<NewsPost>();
        public List<BirthdayPerson> BirthdayPeople { get; set; } = new List<BirthdayPerson>();
        public List<BirthdayWeek> BirthdayWeeks { get; set; } = new List<BirthdayWeek>();
        public List<NewsComment> Comments { get; set; } = new List<NewsComment>();
        public List<NewsEvent> Events { get; set; } = new List<NewsEvent>();
        public List<EventAttendanceConfirmationModel> Attendances { get; set; } = new List<EventAttendanceConfirmationModel>();
        public List<NewsSurvey> Surveys { get; set; } = new List<NewsSurvey>();
        public List<DynamicForm> Forms { get; set; } = new List<DynamicForm>();
        public List<FormAnswer> Answers { get; set; } = new List<FormAnswer>();
        public List<BonusPointsModel> BonusPoints { get; set; } = new List<BonusPointsModel>();
        public List<NewsNotification> Notifications { get; set; } = new List<NewsNotification>();
        public List<NewsMessage> Messages { get; set; } = new List<NewsMessage>();
        public List<ContactGroupModel> ContactGroups { get; set; } = new List<ContactGroupModel>();
        public List<QuestionCommentMessageModel> QuestionComments { get; set; } = new List<QuestionCommentMessageModel>();
        public List<UserNewsFeedVideoLocalizedModel> NewsFeedVideoLogs { get; set; } = new List<UserNewsFeedVideoLocalizedModel>();
        public List<UserEventVideoLogModel> EventVideoLogs { get; set; } = new List<UserEventVideoLogModel>();
    }

    // Une publication : ses textes par langue (fr, en, es), qui l'aime, combien l'ont vue.
    public class NewsPost
    {
        public int Id { get; set; }
        public NewsFeedType Type { get; set; }
        public NewsFeedPriority Priority { get; set; }
        public DateTime ReleaseDate { get; set; }
        public bool IsActive { get; set; } = true;
        public Dictionary<string, string> Title { get; set; }
        public Dictionary<string, string> Text { get; set; }
        public List<string> ImageUrls { get; set; }
        public double ImageRatio { get; set; }
        public string VideoUrl { get; set; }
        public int? EventId { get; set; }
        public int? ContentId { get; set; }
        public int? TrainingId { get; set; }
        public int? SurveyId { get; set; }
        public int Views { get; set; }
        public List<NewsLike> Likes { get; set; } = new List<NewsLike>();
        public List<string> OpenedBy { get; set; } = new List<string>();
    }

    public class NewsLike
    {
        public string Username { get; set; }
        public DateTime ChangedOn { get; set; }
    }

    public class BirthdayPerson
    {
        public string Username { get; set; }
        public string CompleteName { get; set; }
        public DateTime BirthDay { get; set; }
    }

    // La publication d'anniversaires d'une semaine : ses mentions « j'aime » et ses vues.
    public class BirthdayWeek
    {
        public DateTime WeekStart { get; set; }
        public int Views { get; set; }
        public List<NewsLike> Likes { get; set; } = new List<NewsLike>();
    }

    public class NewsComment
    {
        public int Id { get; set; }
        public CommentTypeEnum Type { get; set; }
        public int RelatedId { get; set; }
        public string Username { get; set; }
        public string Text { get; set; }
        public DateTime CreatedOn { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class NewsEvent : EventModel
    {
        public bool Preview { get; set; }
        public Dictionary<string, string> Names { get; set; }
        public Dictionary<string, string> Descriptions { get; set; }
        public List<string> OpenedBy { get; set; } = new List<string>();
    }

    public class NewsSurvey
    {
        public int Id { get; set; }
        public Dictionary<string, string> Names { get; set; }
        public Dictionary<string, string> Descriptions { get; set; }
        public int DynamicFormId { get; set; }
        public string ImageUrl { get; set; }
        public double ImageRatio { get; set; }
        public int? Points { get; set; }
        public DateTime ReleaseDate { get; set; }
        public DateTime ResponseDeadline { get; set; }
    }

    // Un formulaire : ses questions (Id, TypeId, AnswerIsMandatory, Label par langue, Element = ce que l'app lit de ElementRaw).
    public class DynamicForm
    {
        public int Id { get; set; }
        public List<JObject> Questions { get; set; } = new List<JObject>();
    }

    public class FormAnswer
    {
        public int DynamicFormId { get; set; }
        public string Username { get; set; }
        public string AnswerRaw { get; set; }
        public DateTime ChangedOn { get; set; }
    }

    // Une notification d'un employé; Raw est le NotificationRaw que l'app lit selon le type.
    public class NewsNotification
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public NotificationCenterEnum Type { get; set; }
        public DateTime CreatedOn { get; set; }
        public bool IsView { get; set; }
        public JObject Raw { get; set; }
    }

    // Un message et ses destinataires (une ligne par destinataire : son MessageUserId, lu, supprimé).
    public class NewsMessage
    {
        public int Id { get; set; }
        public int ThreadId { get; set; }
        public string From { get; set; }
        public string FromFirstName { get; set; }
        public string FromLastName { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public DateTime CreatedOn { get; set; }
        public bool CanReply { get; set; }
        public int? DispatchId { get; set; }
        public string ProjectNumber { get; set; }
        public DateTime? ProjectDate { get; set; }
        public string ProjectTime { get; set; }
        public string Link { get; set; }
        public int? ContentId { get; set; }
        public string TrainingContentName { get; set; }
        public List<MessageRecipient> Recipients { get; set; } = new List<MessageRecipient>();
    }

    public class MessageRecipient
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public DateTime? ReadOn { get; set; }
        public bool IsActive { get; set; } = true;
    }
}
