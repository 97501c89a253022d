#pragma warning disable 1591

namespace Pelberia.Mobile.Properties {
    using System.Reflection;

    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelberia.Mobile.Properties.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string ChoseYourLanguage {
            get {
                return ResourceManager.GetString("ChoseYourLanguage", resourceCulture);
            }
        }
        
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        internal static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", resourceCulture);
            }
        }

        internal static string SaturdayAvailabilityMessage {
            get {
                return ResourceManager.GetString("SaturdayAvailabilityMessage", resourceCulture);
            }
        }
        
        internal static string DoYouWantCloseYourSession {
            get {
                return ResourceManager.GetString("DoYouWantCloseYourSession", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EmailToCommunicateWithYou {
            get {
                return ResourceManager.GetString("EmailToCommunicateWithYou", resourceCulture);
            }
        }
        
        internal static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ErrorWhileScanningContactSupport {
            get {
                return ResourceManager.GetString("ErrorWhileScanningContactSupport", resourceCulture);
            }
        }
        
        internal static string French {
            get {
                return ResourceManager.GetString("French", resourceCulture);
            }
        }
        
        internal static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string Listing {
            get {
                return ResourceManager.GetString("Listing", resourceCulture);
            }
        }
        
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        internal static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        internal static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        internal static string MessageToSupportTeam {
            get {
                return ResourceManager.GetString("MessageToSupportTeam", resourceCulture);
            }
        }
        
        internal static string MySettings {
            get {
                return ResourceManager.GetString("MySettings", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NotDefined {
            get {
                return ResourceManager.GetString("NotDefined", resourceCulture);
            }
        }
        
        internal static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        internal static string SearchAnyDesiredText {
            get {
                return ResourceManager.GetString("SearchAnyDesiredText", resourceCulture);
            }
        }
        
        internal static string SearchByEmployee {
            get {
                return ResourceManager.GetString("SearchByEmployee", resourceCulture);
            }
        }
        
        internal static string SendMessage {
            get {
                return ResourceManager.GetString("SendMessage", resourceCulture);
            }
        }
        
        internal static string Sorry {
            get {
                return ResourceManager.GetString("Sorry", resourceCulture);
            }
        }
        
        internal static string SorryUnableToSendYourMessage {
            get {
                return ResourceManager.GetString("SorryUnableToSendYourMessage", resourceCulture);
            }
        }
        
        internal static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        internal static string SupportOptions {
            get {
                return ResourceManager.GetString("SupportOptions", resourceCulture);
            }
        }
        
        internal static string SupportRequest {
            get {
                return ResourceManager.GetString("SupportRequest", resourceCulture);
            }
        }
        
        internal static string Take {
            get {
                return ResourceManager.GetString("Take", resourceCulture);
            }
        }
        
        internal static string MessageSent {
            get {
                return ResourceManager.GetString("MessageSent", resourceCulture);
            }
        }
        
        internal static string TheCredentialsSuppliedIncorrect {
            get {
                return ResourceManager.GetString("TheCredentialsSuppliedIncorrect", resourceCulture);
            }
        }
        
        internal static string ThisWillBeEffectiveTheNextTimeTheApplicationStarts {
            get {
                return ResourceManager.GetString("ThisWillBeEffectiveTheNextTimeTheApplicationStarts", resourceCulture);
            }
        }
        
        internal static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }
        
        internal static string CreatePassword {
            get {
                return ResourceManager.GetString("CreatePassword", resourceCulture);
            }
        }
        
        internal static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        internal static string YourCompanyNameIfRelevant {
            get {
                return ResourceManager.GetString("YourCompanyNameIfRelevant", resourceCulture);
            }
        }
        
        internal static string YourFullNameWouldBeAppreciated {
            get {
                return ResourceManager.GetString("YourFullNameWouldBeAppreciated", resourceCulture);
            }
        }
        
        internal static string YourMessageHasBeenSentSuccessfully {
            get {
                return ResourceManager.GetString("YourMessageHasBeenSentSuccessfully", resourceCulture);
            }
        }
        
        internal static string AllFieldRequired {
            get {
                return ResourceManager.GetString("AllFieldRequired", resourceCulture);
            }
        }
        
        internal static string EmpCode {
            get {
                return ResourceManager.GetString("EmpCode", resourceCulture);
            }
        }
        
        internal static string YourLastName {
            get {
                return ResourceManager.GetString("YourLastName", resourceCulture);
            }
        }
        
        internal static string YourBirthDay {
            get {
                return ResourceManager.GetString("YourBirthDay", resourceCulture);
            }
        }
        
        internal static string CreateAccount {
            get {
                return ResourceManager.GetString("CreateAccount", resourceCulture);
            }
        }
        
        internal static string ScheduleCouldNotBeThere {
            get {
                return ResourceManager.GetString("ScheduleCouldNotBeThere", resourceCulture);
            }
        }
        
        internal static string ScheduleMandatory {
            get {
                return ResourceManager.GetString("ScheduleMandatory", resourceCulture);
            }
        }
        
        internal static string ScheduleMandatoryText {
            get {
                return ResourceManager.GetString("ScheduleMandatoryText", resourceCulture);
            }
        }
        
        internal static string ScheduleMessageText {
            get {
                return ResourceManager.GetString("ScheduleMessageText", resourceCulture);
            }
        }
        
        internal static string CharactersLeft {
            get {
                return ResourceManager.GetString("CharactersLeft", resourceCulture);
            }
        }
        
        internal static string ImportantNoteMessage {
            get {
                return ResourceManager.GetString("ImportantNoteMessage", resourceCulture);
            }
        }
        
        internal static string AnniversarayTitle {
            get {
                return ResourceManager.GetString("AnniversarayTitle", resourceCulture);
            }
        }
        
        internal static string CustomTitle {
            get {
                return ResourceManager.GetString("CustomTitle", resourceCulture);
            }
        }
        
        internal static string HiringTitle {
            get {
                return ResourceManager.GetString("HiringTitle", resourceCulture);
            }
        }
        
        internal static string MenuTitle {
            get {
                return ResourceManager.GetString("MenuTitle", resourceCulture);
            }
        }
        
        internal static string NewbornTitle {
            get {
                return ResourceManager.GetString("NewbornTitle", resourceCulture);
            }
        }
        
        internal static string NewProjectTitle {
            get {
                return ResourceManager.GetString("NewProjectTitle", resourceCulture);
            }
        }
        
        internal static string NominationTitle {
            get {
                return ResourceManager.GetString("NominationTitle", resourceCulture);
            }
        }
        
        internal static string TimeFromNow {
            get {
                return ResourceManager.GetString("TimeFromNow", resourceCulture);
            }
        }
        
        internal static string TimeFromHour {
            get {
                return ResourceManager.GetString("TimeFromHour", resourceCulture);
            }
        }
        
        internal static string TimeFromHours {
            get {
                return ResourceManager.GetString("TimeFromHours", resourceCulture);
            }
        }
        
        internal static string TimeFromMinute {
            get {
                return ResourceManager.GetString("TimeFromMinute", resourceCulture);
            }
        }
        
        internal static string TimeFromYesterday {
            get {
                return ResourceManager.GetString("TimeFromYesterday", resourceCulture);
            }
        }
        
        internal static string TimeFromDate {
            get {
                return ResourceManager.GetString("TimeFromDate", resourceCulture);
            }
        }
        
        internal static string CantDeleteMessage {
            get {
                return ResourceManager.GetString("CantDeleteMessage", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteMessage {
            get {
                return ResourceManager.GetString("ConfirmDeleteMessage", resourceCulture);
            }
        }

        internal static string ProjectTimeLabel {
            get {
                return ResourceManager.GetString("ProjectTimeLabel", resourceCulture);
            }
        }

        internal static string ProjectNumberLabel {
            get {
                return ResourceManager.GetString("ProjectNumberLabel", resourceCulture);
            }
        }

        internal static string ProjectDateLabel {
            get {
                return ResourceManager.GetString("ProjectDateLabel", resourceCulture);
            }
        }
        
        internal static string AreYouSureToChangeLanguage {
            get {
                return ResourceManager.GetString("AreYouSureToChangeLanguage", resourceCulture);
            }
        }
        
        internal static string AreYouSureToChangeDataWithPreview {
            get {
                return ResourceManager.GetString("AreYouSureToChangeDataWithPreview", resourceCulture);
            }
        }
        
        internal static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        internal static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        internal static string Tomorrow {
            get {
                return ResourceManager.GetString("Tomorrow", resourceCulture);
            }
        }
        
        internal static string AnswerButton {
            get {
                return ResourceManager.GetString("AnswerButton", resourceCulture);
            }
        }
        
        internal static string ModifyMyAnswerButton {
            get {
                return ResourceManager.GetString("ModifyMyAnswerButton", resourceCulture);
            }
        }
        
        internal static string YourPersonalDataHasBeenSentSuccessfully {
            get {
                return ResourceManager.GetString("YourPersonalDataHasBeenSentSuccessfully", resourceCulture);
            }
        }
        
        internal static string SorryUnableToSendYourPersonalData {
            get {
                return ResourceManager.GetString("SorryUnableToSendYourPersonalData", resourceCulture);
            }
        }
        
        internal static string AreYouSureToSendPersonal {
            get {
                return ResourceManager.GetString("AreYouSureToSendPersonal", resourceCulture);
            }
        }
        
        internal static string Extension {
            get {
                return ResourceManager.GetString("Extension", resourceCulture);
            }
        }
        
        internal static string NoAssignmentToday {
            get {
                return ResourceManager.GetString("NoAssignmentToday", resourceCulture);
            }
        }
        
        internal static string NoAssignmentForThisDay {
            get {
                return ResourceManager.GetString("NoAssignmentForThisDay", resourceCulture);
            }
        }
        
        internal static string AreYouSureToLeaveQuiz {
            get {
                return ResourceManager.GetString("AreYouSureToLeaveQuiz", resourceCulture);
            }
        }
        
        internal static string CantViewVideoPreviousNotComplete {
            get {
                return ResourceManager.GetString("CantViewVideoPreviousNotComplete", resourceCulture);
            }
        }
        
        internal static string AllRegion {
            get {
                return ResourceManager.GetString("AllRegion", resourceCulture);
            }
        }
        
        internal static string SendErrorMessage {
            get {
                return ResourceManager.GetString("SendErrorMessage", resourceCulture);
            }
        }
        
        internal static string PresenceConfirm {
            get {
                return ResourceManager.GetString("PresenceConfirm", resourceCulture);
            }
        }
        
        internal static string AreYouSure {
            get {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }
        
        internal static string NoRole {
            get {
                return ResourceManager.GetString("NoRole", resourceCulture);
            }
        }
        
        internal static string ImpossibleToSeeVersion {
            get {
                return ResourceManager.GetString("ImpossibleToSeeVersion", resourceCulture);
            }
        }
        
        internal static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        internal static string YouDontHavePersonnalEmail {
            get {
                return ResourceManager.GetString("YouDontHavePersonnalEmail", resourceCulture);
            }
        }
        
        internal static string PayStubSent {
            get {
                return ResourceManager.GetString("PayStubSent", resourceCulture);
            }
        }
        
        internal static string YourPayStubHasBeenSentSuccessfully {
            get {
                return ResourceManager.GetString("YourPayStubHasBeenSentSuccessfully", resourceCulture);
            }
        }
        
        internal static string SorryUnableToSendYourPayStub {
            get {
                return ResourceManager.GetString("SorryUnableToSendYourPayStub", resourceCulture);
            }
        }
        
        internal static string NoQuantityChosen {
            get {
                return ResourceManager.GetString("NoQuantityChosen", resourceCulture);
            }
        }
        
        internal static string InsufficientPoints {
            get {
                return ResourceManager.GetString("InsufficientPoints", resourceCulture);
            }
        }
        
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        internal static string SorryUnableToCreateAComment {
            get {
                return ResourceManager.GetString("SorryUnableToCreateAComment", resourceCulture);
            }
        }
        
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        internal static string CommentCreatedWithSuccess {
            get {
                return ResourceManager.GetString("CommentCreatedWithSuccess", resourceCulture);
            }
        }
        
        internal static string InvalidEmployeeCode {
            get {
                return ResourceManager.GetString("InvalidEmployeeCode", resourceCulture);
            }
        }
        
        internal static string ApprobationNotAvailable {
            get {
                return ResourceManager.GetString("ApprobationNotAvailable", resourceCulture);
            }
        }
        
        internal static string NoHoursToApproveAtThisTime {
            get {
                return ResourceManager.GetString("NoHoursToApproveAtThisTime", resourceCulture);
            }
        }
        
        internal static string NoActivity {
            get {
                return ResourceManager.GetString("NoActivity", resourceCulture);
            }
        }
        
        internal static string CantSaveInformation {
            get {
                return ResourceManager.GetString("CantSaveInformation", resourceCulture);
            }
        }
        
        internal static string InvalidEmailFormat {
            get {
                return ResourceManager.GetString("InvalidEmailFormat", resourceCulture);
            }
        }
        
        internal static string SavedSuccessfully {
            get {
                return ResourceManager.GetString("SavedSuccessfully", resourceCulture);
            }
        }
        
        internal static string StoreEmailNotConfigured {
            get {
                return ResourceManager.GetString("StoreEmailNotConfigured", resourceCulture);
            }
        }
        
        internal static string AnErrorHasOccurred {
            get {
                return ResourceManager.GetString("AnErrorHasOccurred", resourceCulture);
            }
        }
        
        internal static string PointsTransferSuccessfullyCompleted {
            get {
                return ResourceManager.GetString("PointsTransferSuccessfullyCompleted", resourceCulture);
            }
        }
        
        internal static string DoYouReallyWantTransferPoints {
            get {
                return ResourceManager.GetString("DoYouReallyWantTransferPoints", resourceCulture);
            }
        }
        
        internal static string ConfirmedPasswordNotSameNewPassword {
            get {
                return ResourceManager.GetString("ConfirmedPasswordNotSameNewPassword", resourceCulture);
            }
        }
        
        internal static string InvalidCode {
            get {
                return ResourceManager.GetString("InvalidCode", resourceCulture);
            }
        }
        
        internal static string CantSendNewPassword {
            get {
                return ResourceManager.GetString("CantSendNewPassword", resourceCulture);
            }
        }
        
        internal static string NewPasswordSent {
            get {
                return ResourceManager.GetString("NewPasswordSent", resourceCulture);
            }
        }
        
        internal static string Contract {
            get {
                return ResourceManager.GetString("Contract", resourceCulture);
            }
        }
        
        internal static string FullTime {
            get {
                return ResourceManager.GetString("FullTime", resourceCulture);
            }
        }
        
        internal static string PartTime {
            get {
                return ResourceManager.GetString("PartTime", resourceCulture);
            }
        }
        
        internal static string Permanent {
            get {
                return ResourceManager.GetString("Permanent", resourceCulture);
            }
        }
        
        internal static string ValidationCodeSent {
            get {
                return ResourceManager.GetString("ValidationCodeSent", resourceCulture);
            }
        }
        
        internal static string UserAlreadyExist {
            get {
                return ResourceManager.GetString("UserAlreadyExist", resourceCulture);
            }
        }
        
        internal static string YourAccountWasNotValidateSendAgainCode {
            get {
                return ResourceManager.GetString("YourAccountWasNotValidateSendAgainCode", resourceCulture);
            }
        }
        
        internal static string UnableToSendValidationCode {
            get {
                return ResourceManager.GetString("UnableToSendValidationCode", resourceCulture);
            }
        }
        
        internal static string TransactionCompleted {
            get {
                return ResourceManager.GetString("TransactionCompleted", resourceCulture);
            }
        }
        
        internal static string PendingTransaction {
            get {
                return ResourceManager.GetString("PendingTransaction", resourceCulture);
            }
        }
        
        internal static string MessageSentWhenTransactionCompleted {
            get {
                return ResourceManager.GetString("MessageSentWhenTransactionCompleted", resourceCulture);
            }
        }
        
        internal static string TimeMustBeLessStartTimePM {
            get {
                return ResourceManager.GetString("TimeMustBeLessStartTimePM", resourceCulture);
            }
        }
        
        internal static string TimeMustBeLessEndTimeAM {
            get {
                return ResourceManager.GetString("TimeMustBeLessEndTimeAM", resourceCulture);
            }
        }
        
        internal static string TimeMustBeLessEndTimePM {
            get {
                return ResourceManager.GetString("TimeMustBeLessEndTimePM", resourceCulture);
            }
        }
        
        internal static string TimeMustBeGreaterStartTimeAM {
            get {
                return ResourceManager.GetString("TimeMustBeGreaterStartTimeAM", resourceCulture);
            }
        }
        
        internal static string TimeMustBeGreaterStartTimePM {
            get {
                return ResourceManager.GetString("TimeMustBeGreaterStartTimePM", resourceCulture);
            }
        }
        
        internal static string TimeMustBeGreaterEndTimeAM {
            get {
                return ResourceManager.GetString("TimeMustBeGreaterEndTimeAM", resourceCulture);
            }
        }
        
        internal static string TimeEntryError {
            get {
                return ResourceManager.GetString("TimeEntryError", resourceCulture);
            }
        }
        
        internal static string AbsenceNotDefined {
            get {
                return ResourceManager.GetString("AbsenceNotDefined", resourceCulture);
            }
        }
        
        internal static string ChooseReasonAbsence {
            get {
                return ResourceManager.GetString("ChooseReasonAbsence", resourceCulture);
            }
        }
        
        internal static string InvalidPassword {
            get {
                return ResourceManager.GetString("InvalidPassword", resourceCulture);
            }
        }
        
        internal static string WorkOrderSentTo {
            get {
                return ResourceManager.GetString("WorkOrderSentTo", resourceCulture);
            }
        }
        
        internal static string CantSentWorkOrder {
            get {
                return ResourceManager.GetString("CantSentWorkOrder", resourceCulture);
            }
        }
        
        internal static string NoResponseSelected {
            get {
                return ResourceManager.GetString("NoResponseSelected", resourceCulture);
            }
        }
        
        internal static string ExpirationDateNotFound {
            get {
                return ResourceManager.GetString("ExpirationDateNotFound", resourceCulture);
            }
        }
        
        internal static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteNotification {
            get {
                return ResourceManager.GetString("ConfirmDeleteNotification", resourceCulture);
            }
        }
        
        internal static string CantDeleteNotification {
            get {
                return ResourceManager.GetString("CantDeleteNotification", resourceCulture);
            }
        }
        
        internal static string UpdateDoYouWantToContinue {
            get {
                return ResourceManager.GetString("UpdateDoYouWantToContinue", resourceCulture);
            }
        }
        
        internal static string FAQ {
            get {
                return ResourceManager.GetString("FAQ", resourceCulture);
            }
        }
        
        internal static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        internal static string AllTime {
            get {
                return ResourceManager.GetString("AllTime", resourceCulture);
            }
        }
        
        internal static string ErrorAnswered {
            get {
                return ResourceManager.GetString("ErrorAnswered", resourceCulture);
            }
        }
        
        internal static string WellAnswered {
            get {
                return ResourceManager.GetString("WellAnswered", resourceCulture);
            }
        }
        
        internal static string CameraNotAvailable {
            get {
                return ResourceManager.GetString("CameraNotAvailable", resourceCulture);
            }
        }
        
        internal static string MoreThan8WorkingHours {
            get {
                return ResourceManager.GetString("MoreThan8WorkingHours", resourceCulture);
            }
        }
        
        internal static string RecentAbsence {
            get {
                return ResourceManager.GetString("RecentAbsence", resourceCulture);
            }
        }
        
        internal static string IssueDateNotFound {
            get {
                return ResourceManager.GetString("IssueDateNotFound", resourceCulture);
            }
        }
        
        internal static string RejectPictureMessage {
            get {
                return ResourceManager.GetString("RejectPictureMessage", resourceCulture);
            }
        }
        
        internal static string RejectCardPictureMessage {
            get {
                return ResourceManager.GetString("RejectCardPictureMessage", resourceCulture);
            }
        }
        
        internal static string EntryInIsGreaterOrEqualToOutMessage {
            get {
                return ResourceManager.GetString("EntryInIsGreaterOrEqualToOutMessage", resourceCulture);
            }
        }
        
        internal static string SendApprovalMessage {
            get {
                return ResourceManager.GetString("SendApprovalMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetInApproval {
            get {
                return ResourceManager.GetString("TimesheetInApproval", resourceCulture);
            }
        }
        
        internal static string TimesshetApproved {
            get {
                return ResourceManager.GetString("TimesshetApproved", resourceCulture);
            }
        }
        
        internal static string YourTimesheetIsSentForApproval {
            get {
                return ResourceManager.GetString("YourTimesheetIsSentForApproval", resourceCulture);
            }
        }
        
        internal static string OverlapTimesheet {
            get {
                return ResourceManager.GetString("OverlapTimesheet", resourceCulture);
            }
        }
        
        internal static string MissingEntries {
            get {
                return ResourceManager.GetString("MissingEntries", resourceCulture);
            }
        }
        
        internal static string RejectPictureProfileMessage {
            get {
                return ResourceManager.GetString("RejectPictureProfileMessage", resourceCulture);
            }
        }

        internal static string PleaseChooseAProject {
            get {
                return ResourceManager.GetString("PleaseChooseAProject", resourceCulture);
            }
        }

        internal static string CantDeleteTimeSlots {
            get {
                return ResourceManager.GetString("CantDeleteTimeSlots", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteTimeSlots {
            get {
                return ResourceManager.GetString("ConfirmDeleteTimeSlots", resourceCulture);
            }
        }

        internal static string TotalPayableIsZero {
            get {
                return ResourceManager.GetString("TotalPayableIsZero", resourceCulture);
            }
        }
        
        internal static string InvalidTime {
            get {
                return ResourceManager.GetString("InvalidTime", resourceCulture);
            }
        }
        
        internal static string Parking {
            get {
                return ResourceManager.GetString("Parking", resourceCulture);
            }
        }
        
        internal static string ChiefNote {
            get {
                return ResourceManager.GetString("ChiefNote", resourceCulture);
            }
        }
        
        internal static string ImportantNote {
            get {
                return ResourceManager.GetString("ImportantNote", resourceCulture);
            }
        }
        
        internal static string WithoutSector {
            get {
                return ResourceManager.GetString("WithoutSector", resourceCulture);
            }
        }
        
        internal static string SuperiorNotFound {
            get {
                return ResourceManager.GetString("SuperiorNotFound", resourceCulture);
            }
        }

        internal static string HolidayPayableMessage {
            get {
                return ResourceManager.GetString("HolidayPayableMessage", resourceCulture);
            }
        }

        internal static string TimesheetSendMessage {
            get {
                return ResourceManager.GetString("TimesheetSendMessage", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        internal static string AreYouSureToDeleteThisContact {
            get {
                return ResourceManager.GetString("AreYouSureToDeleteThisContact", resourceCulture);
            }
        }
        
        internal static string AtLeastOnePhoneNumberMustBeFilled {
            get {
                return ResourceManager.GetString("AtLeastOnePhoneNumberMustBeFilled", resourceCulture);
            }
        }
        
        internal static string YourEmergencyContactsHasBeenSentSuccessfully {
            get {
                return ResourceManager.GetString("YourEmergencyContactsHasBeenSentSuccessfully", resourceCulture);
            }
        }
        
        internal static string SorryUnableToSendYourEmergencyContacts {
            get {
                return ResourceManager.GetString("SorryUnableToSendYourEmergencyContacts", resourceCulture);
            }
        }
        
        internal static string YouMustHaveAtLeastOneEmergencyContact {
            get {
                return ResourceManager.GetString("YouMustHaveAtLeastOneEmergencyContact", resourceCulture);
            }
        }

        internal static string BankedTimeError {
            get {
                return ResourceManager.GetString("BankedTimeError", resourceCulture);
            }
        }

        internal static string BankedTimeHelp {
            get {
                return ResourceManager.GetString("BankedTimeHelp", resourceCulture);
            }
        }

        internal static string TotalHoursPayableHelp {
            get {
                return ResourceManager.GetString("TotalHoursPayableHelp", resourceCulture);
            }
        }
        
        internal static string LeavingTimesheetWithoutSending {
            get {
                return ResourceManager.GetString("LeavingTimesheetWithoutSending", resourceCulture);
            }
        }
        
        internal static string CommentNotFound {
            get {
                return ResourceManager.GetString("CommentNotFound", resourceCulture);
            }
        }
        
        internal static string YourNameWasTaggedInAComment {
            get {
                return ResourceManager.GetString("YourNameWasTaggedInAComment", resourceCulture);
            }
        }
        
        internal static string SmsSentTo {
            get {
                return ResourceManager.GetString("SmsSentTo", resourceCulture);
            }
        }
        
        internal static string EmailSentTo {
            get {
                return ResourceManager.GetString("EmailSentTo", resourceCulture);
            }
        }
        
        internal static string PasswordNotIdentical {
            get {
                return ResourceManager.GetString("PasswordNotIdentical", resourceCulture);
            }
        }
        
        internal static string PasswordAtLeast1Uppercase {
            get {
                return ResourceManager.GetString("PasswordAtLeast1Uppercase", resourceCulture);
            }
        }
        
        internal static string PasswordAtLeast1Lowercase {
            get {
                return ResourceManager.GetString("PasswordAtLeast1Lowercase", resourceCulture);
            }
        }
        
        internal static string PasswordAtLeast1Number {
            get {
                return ResourceManager.GetString("PasswordAtLeast1Number", resourceCulture);
            }
        }
        
        internal static string PasswordAtLeast8Characters {
            get {
                return ResourceManager.GetString("PasswordAtLeast8Characters", resourceCulture);
            }
        }
        
        public static string PasswordPolicies {
            get {
                return ResourceManager.GetString("PasswordPolicies", resourceCulture);
            }
        }
        
        public static string NewPasswordProblem {
            get {
                return ResourceManager.GetString("NewPasswordProblem", resourceCulture);
            }
        }
        
        public static string NewsFeedAssociatedNotFound {
            get {
                return ResourceManager.GetString("NewsFeedAssociatedNotFound", resourceCulture);
            }
        }
        
        public static string ContentAssociatedNotFound {
            get {
                return ResourceManager.GetString("ContentAssociatedNotFound", resourceCulture);
            }
        }
        
        public static string LastExamProblemQuestion {
            get {
                return ResourceManager.GetString("LastExamProblemQuestion", resourceCulture);
            }
        }
        
        public static string CantContinueExam {
            get {
                return ResourceManager.GetString("CantContinueExam", resourceCulture);
            }
        }
        
        public static string News {
            get {
                return ResourceManager.GetString("News", resourceCulture);
            }
        }
        
        public static string Fixes {
            get {
                return ResourceManager.GetString("Fixes", resourceCulture);
            }
        }
        
        public static string DynamicFormMissingMandatory {
            get {
                return ResourceManager.GetString("DynamicFormMissingMandatory", resourceCulture);
            }
        }
        
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        public static string CameraPermissionDenied {
            get {
                return ResourceManager.GetString("CameraPermissionDenied", resourceCulture);
            }
        }
        
        public static string SurveyBonusPoints {
            get {
                return ResourceManager.GetString("SurveyBonusPoints", resourceCulture);
            }
        }
        
        public static string CameraAndroidHowTo {
            get {
                return ResourceManager.GetString("CameraAndroidHowTo", resourceCulture);
            }
        }
        
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        public static string InvalidDate {
            get {
                return ResourceManager.GetString("InvalidDate", resourceCulture);
            }
        }
        
        public static string PunchInternalError {
            get {
                return ResourceManager.GetString("PunchInternalError", resourceCulture);
            }
        }
        
        public static string PunchMinimumInterval {
            get {
                return ResourceManager.GetString("PunchMinimumInterval", resourceCulture);
            }
        }
        
        public static string PunchInvalidData {
            get {
                return ResourceManager.GetString("PunchInvalidData", resourceCulture);
            }
        }
        
        public static string InfoInternalError {
            get {
                return ResourceManager.GetString("InfoInternalError", resourceCulture);
            }
        }
        
        public static string MissingProject {
            get {
                return ResourceManager.GetString("MissingProject", resourceCulture);
            }
        }
        
        public static string ChooseProject {
            get {
                return ResourceManager.GetString("ChooseProject", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string MediaAndroidHowTo {
            get {
                return ResourceManager.GetString("MediaAndroidHowTo", resourceCulture);
            }
        }
        
        public static string MediaPermissionDenied {
            get {
                return ResourceManager.GetString("MediaPermissionDenied", resourceCulture);
            }
        }

        internal static string AvailabilitySaturday {
            get {
                return ResourceManager.GetString("AvailabilitySaturday", resourceCulture);
            }
        }

        internal static string HoursWorkedConfirmation {
            get {
                return ResourceManager.GetString("HoursWorkedConfirmation", resourceCulture);
            }
        }

        internal static string PayStub {
            get {
                return ResourceManager.GetString("PayStub", resourceCulture);
            }
        }

        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }

        internal static string Timesheet {
            get {
                return ResourceManager.GetString("Timesheet", resourceCulture);
            }
        }
    }
}
