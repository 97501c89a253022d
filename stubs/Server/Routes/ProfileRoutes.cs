// Stand-in du backend, domaine profile : les routes que DranoLixApiClient appelle pour ce domaine (cartes, données
// personnelles, contacts d'urgence, talons de paie, documents, FAQ, couvre-feu, contacts du bureau, supérieur immédiat).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelberia.Mobile;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Requests;

namespace Pelberia.Server
{
    public static class ProfileRoutes
    {
        public static void Map(WebApplication app, ServerState state)
        {
            ProfileData Data() => state.Area<ProfileData>("profile");

            // Cartes et certificats : l'alerte d'une carte se calcule d'aujourd'hui (échue ou bientôt échue) ou de son refus.
            app.MapGet("mobile-elearning/cards/{username}/with-alert", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().Cards.Where(c => c.Username == username).OrderBy(c => c.CardType)
                    .Select(c => new CardWithAlertModel { CardType = c.CardType, HasAlert = Data().HasAlert(c) }));
            });

            app.MapGet("mobile-elearning/cards/{cardType}/{username}", (HttpContext context, string cardType, string username) =>
            {
                ShellRoutes.Self(context, username);
                var type = Enum.Parse<CardTypeEnum>(cardType);
                var card = Data().Cards.FirstOrDefault(c => c.Username == username && c.CardType == type);
                var model = new CardModel { CardType = type, DayCountWarning = Data().DayCountWarning(type) };
                if (card != null)
                {
                    model.IssueDateKey = card.IssueDateKey;
                    model.ExpirationDateKey = card.ExpirationDateKey;
                    model.Status = card.Status;
                    model.RejectReason = card.RejectReason;
                    model.FrontCardImage = card.FrontCardImage;
                    model.BackCardImage = card.BackCardImage;
                }

                return Api.One(model);
            });

            app.MapPost("mobile-elearning/cards", (HttpContext context) =>
            {
                var request = context.Body<PostCardRequest>();
                var entity = request.CardEntity;
                ShellRoutes.Self(context, entity.Username);
                var card = Data().Cards.FirstOrDefault(c => c.Username == entity.Username && c.CardType == entity.CardType);
                if (card == null)
                {
                    card = new StoredCard { Username = entity.Username, CardType = entity.CardType };
                    Data().Cards.Add(card);
                }

                card.IssueDateKey = entity.IssueDateKey;
                card.ExpirationDateKey = entity.ExpirationDateKey;
                card.Status = entity.Status;
                card.RejectReason = entity.RejectReason;
                card.OcrFrontText = entity.OcrFrontText;
                card.OcrExpirationDateKey = entity.OcrExpirationDateKey;
                card.FrontCardImage = request.FrontCardImage ?? card.FrontCardImage;
                card.BackCardImage = request.BackCardImage ?? card.BackCardImage;
                return Api.One(true);
            });

            app.MapPut("mobile-elearining/employees/{username}/picture-profile", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var picture = context.Body<PutPictureProfileRequest>().Picture;
                if (picture == null || picture.Length == 0)
                {
                    return Api.Fail<bool>(context.Say("Aucune image reçue.", "No picture received.", "No se recibió ninguna imagen."));
                }

                Data().ProfilePictures[username] = picture;
                employee.HasProfilePicture = true;
                return Api.One(true);
            });

            // Données personnelles : tailles de chandail, demande de modification (courriel aux RH), courriel du magasin.
            app.MapGet("mobile/sweater-sizes", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Data().SweaterSizes);
            });

            app.MapPut("mobile/employees/{username}/personal-informations", (HttpContext context, string username) =>
            {
                var employee = ShellRoutes.Self(context, username);
                int sizeId = context.Body<ChangePersonalInformationsRequest>().SweaterSizeId;
                if (Data().SweaterSizes.All(s => s.Id != sizeId))
                {
                    return Api.Fail<bool>(context.Say("Taille inconnue.", "Unknown size.", "Talla desconocida."));
                }

                employee.SweaterSizeId = sizeId;
                return Api.One(true);
            });

            app.MapPost("employees/personal-data-modification", (HttpContext context) =>
            {
                var message = context.Body<PersonalDataModificationMessageModel>();
                ShellRoutes.Self(context, message.Username);
                Data().PersonalDataRequests.Add(message);
                state.Outbox.Add($"personal-data {message.Username}: {message.Message}");
                return Api.One(true);
            });

            // Contacts d'urgence : la liste de l'employé; l'app envoie ses changements en un message aux RH.
            app.MapGet("employees/{username}/emergency-contacts", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().EmergencyContacts.TryGetValue(username, out var contacts) ? contacts : new List<EmergencyContactModel>());
            });

            app.MapPut("employees/emergency-contacts", (HttpContext context) =>
            {
                var employee = context.Caller();
                var message = context.Body<EmergencyContactMessageModel>().Message;
                Data().EmergencyContactRequests.Add(new PersonalDataModificationMessageModel { Username = employee.Username, Message = message });
                state.Outbox.Add($"emergency-contacts {employee.Username}: {message}");
                return Api.One(true);
            });

            // Talons de paie : ceux d'un jour, les jours de la semaine qui en ont, l'envoi par courriel.
            app.MapGet("mobile/employees/{username}/paystub/calendar/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                ShellRoutes.Self(context, username);
                var first = DateTimeHelper.ConvertFromDateKey(dateKey);
                var keys = Data().PayStubs.Where(p => p.Username == username).Select(p => p.DateKey).ToList();
                return Api.Many(Enumerable.Range(0, 7).Select(i => first.AddDays(i))
                    .Select(d => new DayModel { Date = d, HasData = keys.Contains(DateTimeHelper.ConvertToDateKey(d)) }));
            });

            app.MapGet("mobile/employees/{username}/paystub/{dateKey:int}", (HttpContext context, string username, int dateKey) =>
            {
                ShellRoutes.Self(context, username);
                return Api.Many(Data().PayStubs.Where(p => p.Username == username && p.DateKey == dateKey)
                    .Select(p => new PayStubModel { Id = p.Id, DateKey = p.DateKey, StubFile = p.StubFile }));
            });

            app.MapGet("mobile/employees/{username}/paystub/{id:int}/email", (HttpContext context, string username, int id) =>
            {
                var employee = ShellRoutes.Self(context, username);
                var stub = Data().PayStubs.FirstOrDefault(p => p.Username == username && p.Id == id);
                if (stub == null || string.IsNullOrEmpty(employee.PersonelEmail))
                {
                    return Api.Fail<bool>(context.Say("Talon de paie introuvable.", "Pay stub not found.", "Talón de pago no encontrado."));
                }

                state.Outbox.Add($"paystub {stub.Id} ({stub.DateKey}) to {employee.PersonelEmail}");
                return Api.One(true);
            });

            app.MapGet("mobile-support/mobile-settings", (HttpContext context) =>
            {
                context.Caller();
                return Api.One(new MobileSettingsModel());
            });

            // Documents SharePoint : emplacements, documents d'un emplacement, lien d'un document (servi ici), journal d'ouverture.
            app.MapGet("mobile-elearning/sharepoint-documents/locations", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Data().Locations);
            });

            app.MapGet("mobile-elearning/sharepoint-documents/by-location/{locationId:int}", (HttpContext context, int locationId) =>
            {
                context.Caller();
                return Api.Many(Data().Documents.Where(d => d.Locations.Any(l => l.Id == locationId)).Select(d => d.ToModel()));
            });

            app.MapGet("mobile-elearning/sharepoint-documents/{uniqueId}", (HttpContext context, string uniqueId) =>
            {
                context.Caller();
                var document = Data().Documents.FirstOrDefault(d => d.UniqueId == uniqueId);
                return document == null
                    ? Api.Fail<string>(context.Say("Document introuvable.", "Document not found.", "Documento no encontrado."))
                    : Api.One($"{context.Request.Scheme}://{context.Request.Host}/sharepoint-files/{uniqueId}");
            });

            app.MapGet("sharepoint-files/{uniqueId}", (string uniqueId) =>
            {
                var document = Data().Documents.FirstOrDefault(d => d.UniqueId == uniqueId) ?? throw new KeyNotFoundException(uniqueId);
                return Results.Bytes(Convert.FromBase64String(document.File), "application/pdf");
            });

            app.MapPost("mobile-elearning/sharepoint-document-logs", (HttpContext context) =>
            {
                var log = context.Body<SharePointDocumentLogModel>();
                ShellRoutes.Self(context, log.Username);
                Data().DocumentLogs.Add(log);
                return Api.One(true);
            });

            // FAQ, lettre de couvre-feu, contacts du bureau, supérieur immédiat.
            app.MapGet("faq", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Data().Faq);
            });

            app.MapGet("mobile-elearning/curfew/curfew-letter", (HttpContext context) =>
            {
                context.Caller();
                return Api.One(new CurfewModel { CurfewLetter = Data().CurfewLetter });
            });

            app.MapGet("contacts", (HttpContext context) =>
            {
                context.Caller();
                return Api.Many(Data().Contacts.OrderBy(c => c.LastName).ThenBy(c => c.FirstName));
            });

            app.MapGet("mobile/employees/{username}/immediate-superior", (HttpContext context, string username) =>
            {
                ShellRoutes.Self(context, username);
                var superior = Data().Superiors.TryGetValue(username, out string id) ? state.Find(id) : null;
                return Api.One(new ImmediateSuperiorModel { ImmediateSuperior = superior == null ? null : superior.FirstName + " " + superior.LastName });
            });

            VisionRoutes.Map(app, state);
        }
    }

    public class ProfileData
    {
        public List<StoredCard> Cards { get; set; } = new List<StoredCard>();

        // Jours d'avertissement avant l'échéance, par type de carte (défaut : Default).
        public Dictionary<string, int> Warnings { get; set; } = new Dictionary<string, int>();


        public List<SweaterSizeModel> SweaterSizes { get; set; } = new List<SweaterSizeModel>();

        public Dictionary<string, List<EmergencyContactModel>> EmergencyContacts { get; set; } = new Dictionary<string, List<EmergencyContactModel>>();

        public List<StoredPayStub> PayStubs { get; set; } = new List<StoredPayStub>();

        public List<SharePointLocationModel> Locations { get; set; } = new List<SharePointLocationModel>();

        public List<StoredDocument> Documents { get; set; } = new List<StoredDocument>();

        public List<FaqCategoryModel> Faq { get; set; } = new List<FaqCategoryModel>();

        public string CurfewLetter { get; set; }

        public List<ContactModel> Contacts { get; set; } = new List<ContactModel>();

        // Employé (code) → code de son supérieur immédiat.
        public Dictionary<string, string> Superiors { get; set; } = new Dictionary<string, string>();

        // Ce que le serveur reçoit et garde.
        public List<PersonalDataModificationMessageModel> PersonalDataRequests { get; } = new List<PersonalDataModificationMessageModel>();

        public List<PersonalDataModificationMessageModel> EmergencyContactRequests { get; } = new List<PersonalDataModificationMessageModel>();

        public List<SharePointDocumentLogModel> DocumentLogs { get; } = new List<SharePointDocumentLogModel>();

        public Dictionary<string, byte[]> ProfilePictures { get; } = new Dictionary<string, byte[]>();

        public int DayCountWarning(CardTypeEnum type)
            => Warnings.TryGetValue(type.ToString(), out int days) ? days : Warnings.GetValueOrDefault("Default");

        // Alerte : carte refusée, ou échéance passée ou dans les jours d'avertissement de son type.
        public bool HasAlert(StoredCard card)
            => card.Status == CardStatusEnum.Reject || (card.ExpirationDateKey.HasValue
                && (DateTimeHelper.ConvertFromDateKey(card.ExpirationDateKey.Value) - DateTime.Today).TotalDays <= DayCountWarning(card.CardType));
    }

    public class StoredCard : CardEntity
    {
        public byte[] FrontCardImage { get; set; }

        public byte[] BackCardImage { get; set; }
    }

    public class StoredPayStub : PayStubModel
    {
        public string Username { get; set; }
    }

    // Un document et son fichier (PDF en base64), que le lien du document sert.
    public class StoredDocument : SharePointDocumentModel
    {
        public string File { get; set; }

        public SharePointDocumentModel ToModel()
            => new SharePointDocumentModel { FileName = FileName, Locations = Locations, Tags = Tags, UniqueId = UniqueId };
    }
}
