/*
 * Wraps the mobile app's REST endpoints in synchronous methods that build a relative URL, often
 * from App.CurrentUser's Username or Id, sometimes wrap the arguments in a request object, and
 * pass both to the inherited RestClient helpers. Before most calls, EnsureValidToken checks the
 * stored bearer token's signature, issuer, audience and lifetime. If that check throws, it logs in
 * again with the last saved credentials and falls back to the login page when that fails. Login
 * stores the Token that EnsureValidToken checks, and the user-scoped URLs read App.CurrentUser, so
 * both must be populated before those methods run. Request methods catch exceptions, e-mail them
 * through the private SendLog, and return a failed ResultData or MultipleResultData that carries
 * the exception message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Diagnostics;
using Xamarin.Forms;
using Pelberia.Mobile.Enums;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Requests;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models.Statistics;
using Pelberia.Mobile.Models.NotificationCenter;
using Pelberia.Mobile.Models;
using System.Threading;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;

namespace Pelberia.Mobile
{
    /// <summary>
    /// Builds on RestClient and uses its request helpers (GetDataRequest, GetMultipleDataRequest,
    /// PostRequest, PutRequest, DeleteRequest and the FromBody variants) and its Token and User
    /// properties. The only state this class adds is the lock that EnsureValidToken takes.
    /// </summary>
    public class DranoLixApiClient : RestClient
    {
        /// <summary>
        /// Forwards the base address to RestClient and selects the Bearer token type there; the
        /// constructor does no network work, so the client exists without a token until Login runs.
        /// </summary>
        public DranoLixApiClient(string baseAddress) : base(baseAddress, string.Empty, Enums.TokenType.Bearer) { }

        /// <summary>
        /// Taken by EnsureValidToken around validation and re-login. This class only ever takes the
        /// read side, so concurrent EnsureValidToken calls do not exclude one another.
        /// </summary>
        readonly ReaderWriterLockSlim tokenLock = new ReaderWriterLockSlim();

        #region Authentification

        /// <summary>
        /// Posts the credentials to user/login through LoginPostRequest rather than PostRequest and
        /// does not call EnsureValidToken, because this method is what obtains the token.
        /// EnsureValidToken calls it again with saved credentials when the current token fails
        /// validation.
        /// </summary>
        public ResultData<LoginResult> Login(User user)
        {
            try
            {
                var response = LoginPostRequest<User, LoginResult>("user/login", user);

                // A null response becomes a failed result with a fixed message instead of an
                // exception, so callers only ever inspect Result.
                if (response == null)
                {
                    return new ResultData<LoginResult>("response is null");
                }

                // Any result other than Success is returned unchanged. Apart from the
                // unconfirmed-account case below, a failed login leaves Token and User untouched.
                if (response.Result != Result.Success)
                {
                    // An unconfirmed account still comes with an access token. Storing it lets
                    // later requests carry it, but User is not replaced and the non-success result
                    // still goes back to the caller.
                    if (response.Result == Result.AccountNotConfirmed)
                    {
                        Token = response.Data.AccessToken;
                    }

                    return response;
                }

                // On success both the token and the user object are replaced before the preview
                // check, which reads App.CurrentUser right after User has been set.
                Token = response.Data.AccessToken;
                User = response.Data.User;

                // When the logged-in user's DataWithPreview flag is false, the app-wide option is
                // forced off and saved. A true flag leaves the saved option as it was, so this
                // step can only turn preview off and never on.
                if (App.CurrentUser.DataWithPreview == false)
                {
                    App.GlobalOptions.DataWithPreview = false;
                    App.SaveGlobalOptions();
                }

                return response;
            }
            catch (Exception ex)
            {
                // The exception is e-mailed first. The returned message is the exception message,
                // followed on a new line by the inner exception's message when there is one,
                // giving a two-line error such as an outer request failure above its underlying
                // cause.
                SendLog("Login", ex);
                var innerMessage = string.Empty;

                if(ex.InnerException != null)
                {
                    innerMessage = Environment.NewLine + ex.InnerException.Message;
                }

                return new ResultData<LoginResult>(ex.Message + innerMessage);
            }
        }

        /// <summary>
        /// Posts the link DTO without a token check. On success it replaces User with the returned
        /// user-with-settings; any other result goes back unchanged. A null result throws when
        /// result.Result is read and ends in the catch block as a failed ResultData.
        /// </summary>
        public ResultData<UserWithSettings> LinkAccount(UserLinkDto userLinkDto)
        {
            try
            {
                var result = PostRequest<UserLinkDto, ResultData<UserWithSettings>>("account/link", userLinkDto);

                if (result.Result == Result.Success)
                {
                    User = result.Data;


                    // Applies the same preview rule as Login: only a false DataWithPreview on
                    // App.CurrentUser forces the global option off and saves it.
                    if (App.CurrentUser.DataWithPreview == false)
                    {
                        App.GlobalOptions.DataWithPreview = false;
                        App.SaveGlobalOptions();
                    }

                }

                return result;
            }
            catch (Exception ex)
            {
                SendLog("Unable to link account", ex);
                return new ResultData<UserWithSettings>(ex.Message);
            }
        }

        /// <summary>
        /// Builds the path from the current username. For example, username abc gives
        /// mobile-elearning/transaction-points/abc/remaining-points. The server's integer comes
        /// back wrapped in ResultData&lt;int&gt;.
        /// </summary>
        public ResultData<int> GetRemainingPointsFromCurrentUser()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>("mobile-elearning/transaction-points/" + App.CurrentUser.Username + "/remaining-points");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get remaining points from user '" + App.CurrentUser.Username + "'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// The new password travels in the PUT body, never in the URL. The username in the path
        /// selects which employee's password changes.
        /// </summary>
        public ResultData<bool> ChangePassword(string password)
        {
            try
            {
                EnsureValidToken();

                var request = new ChangePasswordRequest
                {
                    Password = password
                };

                return PutRequest<ChangePasswordRequest, ResultData<bool>>("mobile-global/employees/" + App.CurrentUser.Username + "/change-password", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert user newsFeedVideoLocalized", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Always sends IsT4Read as true, with the user's Id in the body and the Username in the
        /// path, so this method cannot clear the flag.
        /// </summary>
        public ResultData<bool> ConfirmT4Read()
        {
            try
            {
                EnsureValidToken();

                var request = new UserSettingsRequest
                {
                    IsT4Read = true,
                    UserId = App.CurrentUser.Id,
                };

                return PutRequest<UserSettingsRequest, ResultData<bool>>("mobile-global/employees/" + App.CurrentUser.Username + "/settings/t4-read", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to confirm T4 Read", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Account

        /// <summary>
        /// A null or empty employee code returns a ResultData built from false without contacting
        /// the server. Otherwise the raw string itself is posted as the body, and no token check is
        /// made before the call.
        /// </summary>
        public ResultData<bool> IsAccountLinked(string employeeCode)
        {
            try
            {
                if (string.IsNullOrEmpty(employeeCode))
                {
                    return new ResultData<bool>(false);
                }

                return PostRequest<string, ResultData<bool>>("account/islink", employeeCode);
            }
            catch (Exception ex)
            {
                SendLog("Unable to validate with server", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Sweater Size

        /// <summary>
        /// Fetches the complete sweater size list, with no user segment in the path. A failure
        /// comes back as a MultipleResultData that holds only the message.
        /// </summary>
        public MultipleResultData<SweaterSizeModel> GetAllSweaterSizes()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SweaterSizeModel>("mobile/sweater-sizes");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get All Sweater Sizes", ex);
                return new MultipleResultData<SweaterSizeModel>(ex.Message);
            }
        }

        /// <summary>
        /// Only the sweater size id is placed in the request. The generic argument is object, so
        /// whatever the request type's properties are is what gets serialised, and the employee is
        /// chosen by the username in the path.
        /// </summary>
        public ResultData<bool> ChangePersonalInformations(int sweaterSizeId)
        {
            try
            {
                EnsureValidToken();

                var request = new ChangePersonalInformationsRequest
                {
                    SweaterSizeId = sweaterSizeId,
                };

                return PutRequest<object, ResultData<bool>>("mobile/employees/" + App.CurrentUser.Username + "/personal-informations", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to change personal informations", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region PersonalDataModification


        /// <summary>
        /// Posts the caller's model unchanged. Unlike most employee endpoints here, the URL carries
        /// no username.
        /// </summary>
        public ResultData<bool> SendPersonalDataModificationMessage(PersonalDataModificationMessageModel message)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<PersonalDataModificationMessageModel, ResultData<bool>>("employees/personal-data-modification", message);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send personal data modification", ex);
                return new ResultData<bool>(ex.Message);
            }
        }
        #endregion

        #region Emergency Contact

        /// <summary>
        /// Wraps the free-text message in a model and sends it with PUT. No username is added to
        /// the path or the body by this method.
        /// </summary>
        public ResultData<bool> SendEmergencyContactMessage(string message)
        {


            try
            {
                EnsureValidToken();

                var request = new EmergencyContactMessageModel
                {
                    Message = message,
                };


                return PutRequest<EmergencyContactMessageModel, ResultData<bool>>("employees/emergency-contacts", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send personal data modification", ex);
                return new ResultData<bool>(ex.Message);
            }
        }
        #endregion

        #region CCQ

        /// <summary>
        /// Upserts general card information through the cards endpoint. CCQ cards use a separate
        /// request type and endpoint in the method below.
        /// </summary>
        public ResultData<bool> UpsertCardInfo(PostCardRequest request)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<PostCardRequest, ResultData<bool>>("mobile-elearning/cards", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert Card", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the CCQ-specific request to its own ccq-card endpoint; apart from the type and
        /// path it follows the same pattern as UpsertCardInfo.
        /// </summary>
        public ResultData<bool> UpsertCCQCardInfo(PostCCQCardRequest request)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<PostCCQCardRequest, ResultData<bool>>("mobile-elearning/ccq-card", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert CCQ Card", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The enum is interpolated through its ToString, so the path contains the member's name
        /// rather than its number. Renaming a CardTypeEnum member therefore changes the requested
        /// URL.
        /// </summary>
        public ResultData<CardModel> GetCardInfo(CardTypeEnum cardType)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<CardModel>($"mobile-elearning/cards/{cardType}/{ App.CurrentUser.Username}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Card - CardType: {cardType}", ex);
                return new ResultData<CardModel>(ex.Message);
            }
        }

        /// <summary>
        /// Requests the with-alert card list for the current username; the path has the username
        /// before the with-alert segment.
        /// </summary>
        public MultipleResultData<CardWithAlertModel> GetAllCardsWithAlert()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<CardWithAlertModel>($"mobile-elearning/cards/{ App.CurrentUser.Username}/with-alert");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get All Cards With Alert", ex);
                return new MultipleResultData<CardWithAlertModel>(ex.Message);
            }
        }

        /// <summary>
        /// The picture bytes are sent as the Picture property of the PUT body, and the target
        /// employee comes from the current username in the path.
        /// </summary>
        public ResultData<bool> UpdatePictureProfile(byte[] picture)
        {
            try
            {
                EnsureValidToken();

                var request = new PutPictureProfileRequest
                {
                    Picture = picture
                };

                return PutRequest<PutPictureProfileRequest, ResultData<bool>>($"mobile-elearining/employees/{ App.CurrentUser.Username}/picture-profile", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert Card", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region NotifyMessage

        /// <summary>
        /// Unlike most methods here, the username comes from the caller rather than
        /// App.CurrentUser, so any user's notify messages can be requested.
        /// </summary>
        public MultipleResultData<MessagesUsersModel> GetNotifyMessagesUser(string username)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<MessagesUsersModel>("messages/notify/" + username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get notify message", ex);
                return new MultipleResultData<MessagesUsersModel>(ex.Message);
            }
        }

        /// <summary>
        /// Builds a MessagesUsersModel holding only the Id. Every other property keeps its default
        /// value in the PUT body.
        /// </summary>
        public ResultData<bool> SetNotifyMessageReceive(int id)
        {
            try
            {
                EnsureValidToken();

                var model = new MessagesUsersModel
                {
                    Id = id
                };

                return PutRequest<MessagesUsersModel, ResultData<bool>>("messages/notify", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to set notify message", ex);
                return new ResultData<bool>(ex.Message);
            }
        }
        #endregion

        #region Emails

        /// <summary>
        /// Posts a subject and body to the API's send-log endpoint without a token check. Its catch
        /// passes an Exception, so overload resolution picks the private SendLog that e-mails
        /// through EmailHelper; a failure here does not re-enter this method.
        /// </summary>
        public ResultData<bool> SendLog(string subject, string body)
        {
            try
            {
                var request = new SendLogRequest
                {
                    Subject = subject,
                    Body = body
                };

                return PostRequest<SendLogRequest, ResultData<bool>>("mobile-general/send-log", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send Log", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Runs without EnsureValidToken. The username comes from the caller and goes into the
        /// path, and SendingBy is the only body field; the server's string reply is returned as is.
        /// </summary>
        public ResultData<string> SendNewPassword(string username, SendNewPasswordEnum sendingBy)
        {
            try
            {

                var request = new SendNewPasswordRequest
                {
                    SendingBy = sendingBy
                };

                return PostRequest<SendNewPasswordRequest, ResultData<string>>("mobile-global/employees/" + username + "/new-password", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send a new password", ex);
                return new ResultData<string>(ex.Message);
            }
        }

        /// <summary>
        /// Triggers the e-mail with a GET whose path is built from the current username and the pay
        /// stub id; the boolean reply is returned.
        /// </summary>
        public ResultData<bool> SendPayStubEmail(int payStubId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>($"mobile/employees/{App.CurrentUser.Username}/paystub/{payStubId}/email");
            }
            catch (Exception ex)
            {
                SendLog("Unable to send pay stub", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the caller's question or comment model unchanged to the messages endpoint.
        /// </summary>
        public ResultData<bool> SendQuestionCommentMessage(QuestionCommentMessageModel message)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<QuestionCommentMessageModel, ResultData<bool>>("messages/question-comment", message);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send question/comment", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Reuses GetWorkerRequest as the body, holding the project number and date, while the
        /// current username goes at the end of the path.
        /// </summary>
        public ResultData<bool> SendWorkOrderByEmail(string projectNumber, DateTime projectDate)
        {
            try
            {
                EnsureValidToken();

                var request = new GetWorkerRequest
                {
                    ProjectNumber = projectNumber,
                    ProjectDate = projectDate,
                };
                return PostRequest<GetWorkerRequest, ResultData<bool>>("dispatches/work-order/email/" + App.CurrentUser.Username, request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to send WorkOrder by Email", ex);
                return new ResultData<bool>(ex.Message);
            }
        }
        #endregion

        #region PayStub

        /// <summary>
        /// Looks up pay stubs by a single date key placed after the username in the path.
        /// </summary>
        public MultipleResultData<PayStubModel> GetPayStubs(int dateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<PayStubModel>($"mobile/employees/{App.CurrentUser.Username}/paystub/{dateKey}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to getPayStubs by DateKey {dateKey}", ex);
                return new MultipleResultData<PayStubModel>(ex.Message);
            }
        }

        /// <summary>
        /// Year and week number become two path segments, so year Y and week W request paystub/Y/W
        /// under the current username.
        /// </summary>
        public MultipleResultData<PayStubModel> GetPayStubs(int year, int weekInYear)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<PayStubModel>($"mobile/employees/{App.CurrentUser.Username}/paystub/{year}/{weekInYear}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to GetPayStubs By year {year} and weekInYear {weekInYear}", ex);
                return new MultipleResultData<PayStubModel>(ex.Message);
            }
        }

        #endregion

        #region Work Order

        /// <summary>
        /// The dispatch number is appended to the path exactly as given.
        /// </summary>
        public ResultData<DispatchModel> GetDispatch(string dispatchNumber)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<DispatchModel>("dispatches/" + dispatchNumber);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get dispatch by id", ex);
                return new ResultData<DispatchModel>(ex.Message);
            }
        }

        /// <summary>
        /// Queries the workers of a project on a date with POST, sending both values in the body,
        /// and receives a list rather than a single result.
        /// </summary>
        public MultipleResultData<WorkerModel> GetWorkerList(string projectNumber, DateTime projectDate)
        {
            try
            {
                EnsureValidToken();

                var request = new GetWorkerRequest
                {
                    ProjectNumber = projectNumber,
                    ProjectDate = projectDate,
                };
                return PostRequest<GetWorkerRequest, MultipleResultData<WorkerModel>>("mobile-dispatch/dispatches/workers", request);
            }
            catch (Exception ex)
            {
                // The log formats the date as yyyy-MM-dd so that the e-mail shows only the day
                // part.
                SendLog($"Unable to get Worker list from dispatch project - ProjectNumber: '{projectNumber}' - ProjectDate: {projectDate:yyyy-MM-dd}", ex);
                return new MultipleResultData<WorkerModel>(ex.Message);
            }
        }

        /// <summary>
        /// Sends the same body as GetWorkerList but to the persons-in-charge endpoint, returning
        /// WorkerModel entries for that role.
        /// </summary>
        public MultipleResultData<WorkerModel> GetPersonInChargeList(string projectNumber, DateTime projectDate)
        {
            try
            {
                EnsureValidToken();

                var request = new GetWorkerRequest
                {
                    ProjectNumber = projectNumber,
                    ProjectDate = projectDate,
                };
                return PostRequest<GetWorkerRequest, MultipleResultData<WorkerModel>>("mobile-dispatch/dispatches/persons-in-charge", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Worker list from dispatch project - ProjectNumber: '{projectNumber}' - ProjectDate: {projectDate:yyyy-MM-dd}", ex);
                return new MultipleResultData<WorkerModel>(ex.Message);
            }
        }

        /// <summary>
        /// Puts the date key first and the project code second in the path, which is the reverse of
        /// the argument names' usual order in other satisfaction endpoints.
        /// </summary>
        public MultipleResultData<CompareExpectedAndAssignedModel> CompareExpectedAndAssigned(int projectDateKey, string projectCode)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<CompareExpectedAndAssignedModel>($"mobile-dispatch/dispatches/compare/{projectDateKey}/{projectCode}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get Compare Expected And Assigned - projectDateKey:{projectDateKey}; projectCode:{projectCode}", ex);
                return new MultipleResultData<CompareExpectedAndAssignedModel>(ex.Message);
            }
        }

        /// <summary>
        /// Counts dispatches the current user has not viewed, within a window computed from the
        /// device's local date.
        /// </summary>
        public ResultData<int> GetDispatchNotViewCount()
        {
            try
            {
                EnsureValidToken();

                // The window runs from today at midnight to seven days later at midnight. If today
                // is the 10th, the range is the 10th 00:00 to the 17th 00:00; whether the end day
                // counts is decided by the server.
                var request = new GetDispatchesDateRangeRequest
                {
                    StartDate = DateTime.Now.Date,
                    EndDate = DateTime.Now.Date.AddDays(7)
                };

                return PostRequest<GetDispatchesDateRangeRequest, ResultData<int>>("mobile-dispatch/dispatches/" + App.CurrentUser.Username + "/daterange/not-view-count", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Dispatch Not View Count for user id '" + App.CurrentUser.Id + "'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        #endregion

        #region WorkerActivityList

        /// <summary>
        /// Fetches the worker activity list, which has no user segment in the path.
        /// </summary>
        public MultipleResultData<WorkerActivityModel> GetWorkerActivitiesList()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<WorkerActivityModel>($"mobile-elearning/dispatches/worker-activities");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Worker activities list", ex);
                return new MultipleResultData<WorkerActivityModel>(ex.Message);
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Fetches one message by the messageUserId passed in, appended to messages/users.
        /// </summary>
        public ResultData<ReadMessageModel> GetMessage(int messageUserId)
        {
            try
            {
                EnsureValidToken();

                EnsureValidToken();
                return GetDataRequest<ReadMessageModel>($"messages/users/{messageUserId}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get message by id", ex);
                SendLog($"Unable to get message by id: messageUserId: {messageUserId}", ex);
                return new ResultData<ReadMessageModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists mobile employees from the general employees endpoint;
        /// GetAllEmployeesForDynamicForm returns the same model from a dynamic-forms endpoint.
        /// </summary>
        public MultipleResultData<MobileEmployeeModel> GetAllEmployee()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<MobileEmployeeModel>("mobile-elearning/employees");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all mobile employees", ex);
                return new MultipleResultData<MobileEmployeeModel>(ex.Message);
            }
        }

        /// <summary>
        /// Same model as GetAllEmployee, but read from the dynamic-forms employees endpoint.
        /// </summary>
        public MultipleResultData<MobileEmployeeModel> GetAllEmployeesForDynamicForm()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<MobileEmployeeModel>("mobile-elearning/dynamic-forms/employees");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all mobile employees for dynamic form", ex);
                return new MultipleResultData<MobileEmployeeModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the employees of one dispatch as User objects rather than MobileEmployeeModel.
        /// </summary>
        public MultipleResultData<User> GetAllEmployeesFromDispatchId(int dispatchId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<User>($"mobile-dispatch/dispatches/{dispatchId}/employee-list");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get all employees from dispatch Id {dispatchId}", ex);
                return new MultipleResultData<User>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches contact groups, with no user segment in the path.
        /// </summary>
        public MultipleResultData<ContactGroupModel> GetContactGroups()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ContactGroupModel>("mobile-elearning/contact-groups");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get contact groups", ex);
                return new MultipleResultData<ContactGroupModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists every message for the username the caller passes, which is not taken from
        /// App.CurrentUser.
        /// </summary>
        public MultipleResultData<ReadMessageModel> GetAllMessages(string username)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ReadMessageModel>("messages/" + username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all messages for user '" + username + "'", ex);
                return new MultipleResultData<ReadMessageModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns a list of ReadMessageModel for one message id, so the details come back as a
        /// collection.
        /// </summary>
        public MultipleResultData<ReadMessageModel> GetMessageDetails(int messageId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ReadMessageModel>($"messages/{messageId}/details");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get message Details {messageId}", ex);
                return new MultipleResultData<ReadMessageModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts a new message model to the messages root path.
        /// </summary>
        public ResultData<bool> WriteMessage(MessageModel message)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<MessageModel, ResultData<bool>>("messages", message);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create a message", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The original message id goes in the path and the reply content goes in the body.
        /// </summary>
        public ResultData<bool> ReplyMessage(int originalMessageId, MessageModel message)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<MessageModel, ResultData<bool>>($"messages/{originalMessageId}/reply", message);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to reply to a message - originalMessageId {originalMessageId}", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Marks a message as read by putting its id in the body; the server answers with an
        /// integer.
        /// </summary>
        public ResultData<int> UpdateMessageToRead(int id)
        {
            try
            {
                EnsureValidToken();

                var request = new UpdateMessageToReadRequest
                {
                    Id = id
                };

                return PutRequest<UpdateMessageToReadRequest, ResultData<int>>("messages/read", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to update message to read : {id}", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Passes the base path and the id to DeleteRequest, which combines them into the final
        /// request.
        /// </summary>
        public ResultData<bool> DeleteMessage(int id)
        {
            try
            {
                EnsureValidToken();
                return DeleteRequest<ResultData<bool>>("messages", id);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to delete the message '{id}'", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Last Punch

        /// <summary>
        /// Reads the current user's punch state from mobile/punches/{username}.
        /// </summary>
        public ResultData<PunchModel> GetPunchInfo()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<PunchModel>("mobile/punches/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Punch Info", ex);
                return new ResultData<PunchModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the punch request and returns the punch model that the server sends back.
        /// </summary>
        public ResultData<PunchModel> Punch(PunchRequest request)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<PunchRequest, ResultData<PunchModel>>("mobile/punches", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Punch", ex);
                return new ResultData<PunchModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the projects the current user can punch on, keyed by username.
        /// </summary>
        public MultipleResultData<SolvafenProjectInfosModel> GetUserSolvafenProjects()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SolvafenProjectInfosModel>("mobile/punches/projects/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get user projects", ex);
                return new MultipleResultData<SolvafenProjectInfosModel>(ex.Message);
            }
        }

        /// <summary>
        /// Reads the after-punch-out information for the given solvafenId.
        /// </summary>
        public ResultData<InfoAfterPunchOutModel> GetInfoAfterPunch(int solvafenId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<InfoAfterPunchOutModel>($"mobile/punches/info-after-punch-out/{solvafenId}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Parking Info", ex);
                return new ResultData<InfoAfterPunchOutModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the model to create the after-punch-out record. UpdateInfoAfterPunchOut puts the
        /// same model to the same path, so only the HTTP verb differs.
        /// </summary>
        public ResultData<bool> AddInfoAfterPunchOut(InfoAfterPunchOutModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<InfoAfterPunchOutModel, ResultData<bool>>("mobile/punches/info-after-punch-out", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Save info after punch out", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Puts the model to the same path as AddInfoAfterPunchOut; this is the update counterpart.
        /// </summary>
        public ResultData<bool> UpdateInfoAfterPunchOut(InfoAfterPunchOutModel model)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<InfoAfterPunchOutModel, ResultData<bool>>("mobile/punches/info-after-punch-out", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Save info after punch out", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Statistic

        /// <summary>
        /// The path has no user segment. On failure the exception message itself is used as the log
        /// title.
        /// </summary>
        public ResultData<TotalPointsModel> GetTotalPointsActive()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<TotalPointsModel>("usercontent/totalpointactive");
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new ResultData<TotalPointsModel>(ex.Message);
            }
        }

        /// <summary>
        /// Uses the numeric user Id in the path, unlike GetRemainingPointsFromCurrentUser, which
        /// uses the username.
        /// </summary>
        public ResultData<int> GetTotalPointsFromCurrentUser()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>("employees/" + App.CurrentUser.Id + "/points");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get total points from user id '" + App.CurrentUser.Id + "'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches training-completion statistics from the mobilebi endpoint; the exception message
        /// also serves as the log title.
        /// </summary>
        public MultipleResultData<PercentTrainingCompletedViewModel> GetStatsCompletedView()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<PercentTrainingCompletedViewModel>("mobilebi/completedview");
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new MultipleResultData<PercentTrainingCompletedViewModel>(ex.Message);
            }
        }

        #endregion

        #region Axis

        /// <summary>
        /// Axis progression is keyed by the current user's numeric Id.
        /// </summary>
        public MultipleResultData<AxeProgressModel> GetAxisProgression()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<AxeProgressModel>("training/axisprogession/" + App.CurrentUser.Id);
            }
            catch (Exception ex)
            {
                SendLog("Unable to GetAxisProgression for userId '" + App.CurrentUser.Id + "'", ex);
                return new MultipleResultData<AxeProgressModel>(ex.Message);
            }
        }

        /// <summary>
        /// The category id comes before the user Id in the path, e.g. category 4 for user 9 gives
        /// .../4/9.
        /// </summary>
        public MultipleResultData<SubAxeProgressModel> GetSubAxisProgression(int categoryId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SubAxeProgressModel>($"training/subaxisprogession/{categoryId}/{App.CurrentUser.Id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to GetSubAxisProgression for userId '{App.CurrentUser.Id}' and categoryId '{categoryId}'", ex);
                return new MultipleResultData<SubAxeProgressModel>(ex.Message);
            }
        }

        /// <summary>
        /// The training id and the user Id sit on either side of a progression segment.
        /// </summary>
        public MultipleResultData<SubAxeProgressModel> GetTrainingProgression(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SubAxeProgressModel>($"training/{trainingId}/progression/{App.CurrentUser.Id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to GetTrainingProgression for userId '{App.CurrentUser.Id}' and trainingIf '{trainingId}'", ex);
                return new MultipleResultData<SubAxeProgressModel>(ex.Message);
            }
        }

        /// <summary>
        /// Same shape as GetSubAxisProgression, but keyed by subCategoryId on a separate path.
        /// </summary>
        public MultipleResultData<SubAxeProgressModel> GetSubAxeProgression(int subCategoryId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SubAxeProgressModel>($"training/subaxeprogession/{subCategoryId}/{App.CurrentUser.Id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to GetSubAxeProgression for userId '{App.CurrentUser.Id}' and subCategoryId '{subCategoryId}'", ex);
                return new MultipleResultData<SubAxeProgressModel>(ex.Message);
            }
        }

        /// <summary>
        /// Contents progression puts the training id first and the current user's Id second.
        /// </summary>
        public MultipleResultData<ContentProgressModel> GetContentsProgression(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ContentProgressModel>($"training/contentsprogression/{trainingId}/{App.CurrentUser.Id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get contents progression for userId '{App.CurrentUser.Id}' and trainingId '{trainingId}'", ex);
                return new MultipleResultData<ContentProgressModel>(ex.Message);
            }
        }

        #endregion

        #region Ranking

        /// <summary>
        /// Fetches the all-time ranking; the path has no user segment.
        /// </summary>
        public MultipleResultData<RankingModel> GetRankingAllTime()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<RankingModel>("trainings/ranking/alltime");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Ranking All Time", ex);
                return new MultipleResultData<RankingModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the ranking for the current month as the server defines it; no date is sent from
        /// the device.
        /// </summary>
        public MultipleResultData<RankingModel> GetRankingCurrentMonth()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<RankingModel>("trainings/ranking/current-month");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Ranking Current Month", ex);
                return new MultipleResultData<RankingModel>(ex.Message);
            }
        }

        #endregion

        #region Category

        /// <summary>
        /// Lists the child categories of the given category id.
        /// </summary>
        public MultipleResultData<CategoryModel> GetSubCategory(int categoryId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<CategoryModel>($"subcategory/{categoryId}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get sub cateogry", ex);
                return new MultipleResultData<CategoryModel>(ex.Message);
            }
        }

        #endregion

        #region Training

        /// <summary>
        /// Fetches a single training by id.
        /// </summary>
        public ResultData<TrainingModel> GetTrainingById(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<TrainingModel>($"trainings/{trainingId}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get training by Id '{trainingId}'", ex);
                return new ResultData<TrainingModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the trainings of a category through the categories/{id}/list path.
        /// </summary>
        public MultipleResultData<TrainingModel> GetTrainingsByCategoryId(int categoryId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<TrainingModel>($"trainings/categories/{categoryId}/list");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get training", ex);
                return new MultipleResultData<TrainingModel>(ex.Message);
            }
        }

        /// <summary>
        /// Asks the server for a single content id belonging to the training and returns it as an
        /// integer.
        /// </summary>
        public ResultData<int> GetOnlyOneContentIdByTrainingId(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>($"trainings/{trainingId}/onlyonecontentid");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to GetOnlyOneContentIdByTrainingId for trainingId '{trainingId}'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Reads the next sequence number for the current user's Id and the given content id.
        /// </summary>
        public ResultData<int> GetNextSequence(int contentId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>($"usercontent/{App.CurrentUser.Id}/{contentId}/nextsequence");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get next Sequence for UserId '{App.CurrentUser.Id}' and ContentId '{contentId}'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches content through the training-scoped path. GetContentById uses content/{id}
        /// instead, so the meaning of id differs between the two.
        /// </summary>
        public ResultData<ContentModel> GetContentByTrainingId(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<ContentModel>($"content/training/{id}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get content training", ex);
                return new ResultData<ContentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Here id is a content id, whereas in GetContentByTrainingId it is a training id.
        /// </summary>
        public ResultData<ContentModel> GetContentById(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<ContentModel>($"content/{id}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get content training", ex);
                return new ResultData<ContentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the parent category id of the training as an integer.
        /// </summary>
        public ResultData<int> GetParentCategoryIdFromTrainingId(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>($"trainings/{trainingId}/parentcategoryid");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get parent category Id From TRaining Id '{trainingId}'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the contents of a training under the singular training/ prefix.
        /// </summary>
        public MultipleResultData<ContentModel> GetContentListByTrainingId(int trainingId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ContentModel>($"training/{trainingId}/contents");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get content training", ex);
                return new MultipleResultData<ContentModel>(ex.Message);
            }
        }

        /// <summary>
        /// The username is supplied by the caller, and the rating is returned as a double.
        /// </summary>
        public ResultData<double> GetContentRating(int contentId, string username)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<double>($"content/{contentId}/rating/{username}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Content Rating", ex);
                return new ResultData<double>(ex.Message);
            }
        }

        /// <summary>
        /// The content id appears both in the path and in the body, and the current username is
        /// added to the body.
        /// </summary>
        public ResultData<bool> UpsertContentRating(int contentId, double rating)
        {
            try
            {
                EnsureValidToken();

                var request = new CreateContentRatingRequest
                {
                    Username = App.CurrentUser.Username,
                    ContentId = contentId,
                    Rating = rating,
                };

                return PutRequest<CreateContentRatingRequest, ResultData<bool>>($"content/{contentId}/rating", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create content Rating", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the comment count for one content.
        /// </summary>
        public ResultData<int> GetContentCommentsCount(int contentId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>($"mobile-elearning/contents/{contentId}/comments/count");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get content comments count for contentId '{contentId}'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the current user's mandatory contents together with their training data.
        /// </summary>
        public MultipleResultData<ContentWithTrainingModel> GetMandatoryContents()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ContentWithTrainingModel>($"mobile-elearning/contents/mandatory/{App.CurrentUser.Username}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Mandatory Contents", ex);
                return new MultipleResultData<ContentWithTrainingModel>(ex.Message);
            }
        }

        /// <summary>
        /// Sends the search text in the POST body and returns the content search results.
        /// </summary>
        public async Task<MultipleResultData<Pelberia.Mobile.ViewModels.ContentSearchResultModel>> SearchContents(string searchQuery)
        {
            try
            {
                EnsureValidToken();

                var request = new ContentSearchRequest
                {
                    SearchQuery = searchQuery
                };

                return PostRequest<ContentSearchRequest, MultipleResultData<Pelberia.Mobile.ViewModels.ContentSearchResultModel>>("mobile-elearning/contents/search", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to search Trainings - SearchQuery : " + searchQuery, ex);
                return new MultipleResultData<Pelberia.Mobile.ViewModels.ContentSearchResultModel>(ex.Message);
            }
        }

        #endregion

        #region UserContent

        /// <summary>
        /// Posts the user content model and returns the integer the server replies with.
        /// </summary>
        public ResultData<int> UpsertUserContent(UserContentModel userContent)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<UserContentModel, ResultData<int>>("usercontent/upsert", userContent);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert user content", ex);
                return new ResultData<int>(ex.Message);
            }
        }
        /// <summary>
        /// Both ids come from the caller, with the user id as a string; the current user is not
        /// used.
        /// </summary>
        public MultipleResultData<UserContentModel> GetUserContentLog(string userId, int contentId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<UserContentModel>($"usercontent/{userId}/{contentId}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get user content", ex);
                return new MultipleResultData<UserContentModel>(ex.Message);
            }
        }

        /// <summary>
        /// The current user's Id and the content id form the path. The remaining arguments,
        /// including the contextId Guid and the question group, go in the body.
        /// </summary>
        public ResultData<UpdateAnsweredQuestionResponseModel> UpdateAnsweredQuestion(int contentId, Guid contextId, int questionNumber, bool questionSuccess, bool isMandatoryContent, ExamQuestionGroupModel examQuestionGroup)
        {
            try
            {
                EnsureValidToken();

                var request = new UpdateAnsweredQuestionResponseRequest
                {
                    ContextId = contextId,
                    QuestionNumber = questionNumber,
                    QuestionSuccess = questionSuccess,
                    IsMandatoryContent = isMandatoryContent,
                    ExamQuestionGroup = examQuestionGroup
                };

                return PutRequest<UpdateAnsweredQuestionResponseRequest, ResultData<UpdateAnsweredQuestionResponseModel>>($"usercontent/{App.CurrentUser.Id}/{contentId}/answered-question", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable UpdateAnsweredQuestion", ex);
                return new ResultData<UpdateAnsweredQuestionResponseModel>(ex.Message);
            }
        }

        /// <summary>
        /// A PUT with a null body, identified only by the userContentId in the path.
        /// </summary>
        public ResultData<bool> LeftContinueExamen(int userContentId)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<bool>>($"usercontent/{userContentId}/left-continue-exam", null);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Left Continue exam userContentId '{userContentId}'", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The Guid is interpolated in its default hyphenated form, so the path ends
        /// .../{userId}/{contentId}/xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx/leave-before-finishing.
        /// The PUT carries no body.
        /// </summary>
        public ResultData<bool> LeaveBeforeFinishing(int contentId, Guid contextId)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<bool>>($"usercontent/{App.CurrentUser.Id}/{contentId}/{contextId}/leave-before-finishing", null);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert user content", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Asks whether the current user has an unfinished exam for this content and returns the
        /// matching user content model.
        /// </summary>
        public ResultData<UserContentModel> CheckExamIsNotCompleteAfterCrash(int contentId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<UserContentModel>($"usercontent/{App.CurrentUser.Id}/{contentId}/exam-crashed");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Check Exam Is Not Complete After Crash for userId '{App.CurrentUser.Id}' and contentId '{contentId}'", ex);
                return new ResultData<UserContentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the current user's historic scores, keyed by numeric Id.
        /// </summary>
        public MultipleResultData<HistoricScoreModel> GetHistoricScore()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<HistoricScoreModel>($"usercontent/{App.CurrentUser.Id}/historic-score");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Historic Score - employee '{username}'", ex);
                return new MultipleResultData<HistoricScoreModel>(ex.Message);
            }
        }

        #endregion

        #region Timesheet

        /// <summary>
        /// Puts one timesheet detail under the current username's timesheets path.
        /// </summary>
        public ResultData<bool> SaveTimesheet(TimesheetDetailModel detail)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<TimesheetDetailModel, ResultData<bool>>($"mobile-payroll/timesheets/{App.CurrentUser.Username}", detail);
            }
            catch (Exception ex)
            {
                SendLog("Unable to save timesheet", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The timesheet id chooses the target, and the notes are wrapped in a one-property request
        /// body.
        /// </summary>
        public ResultData<bool> SavePayrollNotes(int timesheetId, string payrollNotes)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<SavePayrollNotesRequest, ResultData<bool>>($"mobile-payroll/timesheets/{timesheetId}/payroll-notes", new SavePayrollNotesRequest { PayrollNotes = payrollNotes });
            }
            catch (Exception ex)
            {
                SendLog("Unable to save Payroll Notes", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The date key comes after the username here. The week endpoint below puts it before the
        /// username, so the two paths are not interchangeable.
        /// </summary>
        public ResultData<TimesheetModel> GetTimesheetFromDate(int selectedDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<TimesheetModel>($"mobile-payroll/timesheets/{App.CurrentUser.Username}/{selectedDateKey}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Timesheet from date", ex);
                return new ResultData<TimesheetModel>(ex.Message);
            }
        }

        /// <summary>
        /// The week variant places the date key before the username and returns one entry per item
        /// of the week.
        /// </summary>
        public MultipleResultData<TimesheetWeekModel> GetTimesheetWeekFromDate(int selectedDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<TimesheetWeekModel>($"mobile-payroll/timesheets/week/{selectedDateKey}/{App.CurrentUser.Username}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Timesheet week from date", ex);
                return new MultipleResultData<TimesheetWeekModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists all timesheet projects, with no user segment in the path.
        /// </summary>
        public MultipleResultData<ProjectModel> GetAllProjectsTimesheet()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ProjectModel>("mobile-payroll/timesheets/all-projects");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all projects timesheet", ex);
                return new MultipleResultData<ProjectModel>(ex.Message);
            }
        }

        /// <summary>
        /// The date key selects the timesheet in the path, and the banked time and total payable
        /// values travel in the body.
        /// </summary>
        public ResultData<bool> SendTimesheetToPayroll(int dateKey, double bankedTime, double totalPayable)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<bool>>($"mobile-payroll/timesheets/{App.CurrentUser.Username}/{dateKey}/send", new PayrollTimesheetSendRequest { BankedTime = bankedTime, TotalPayable = totalPayable });
            }
            catch (Exception ex)
            {
                SendLog("Unable send timesheet for approval", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a timesheet detail by id through DeleteRequest.
        /// </summary>
        public ResultData<bool> DeleteTimesheetDetail(int id)
        {
            try
            {
                EnsureValidToken();
                return DeleteRequest<ResultData<bool>>("mobile-payroll/timesheets/details", id);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to delete Timesheet Detail - {id}", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the current user's total banked time as a double.
        /// </summary>
        public ResultData<double> GetTotalBankedTime()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<double>($"mobile-payroll/timesheets/banked-time/{App.CurrentUser.Username}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Total Banked Time", ex);
                return new ResultData<double>(ex.Message);
            }
        }

        /// <summary>
        /// The id list is the whole PUT body, so ids 3, 7 and 9 go out as a JSON array [3, 7, 9].
        /// An empty list sends an empty array.
        /// </summary>
        public ResultData<bool> ApproveAllHoursWorked(List<int> approvedHoursWorkedApprobationIds)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<List<int>, ResultData<bool>>($"mobile-dispatch/hours-worked-approbation/approve", approvedHoursWorkedApprobationIds);
            }
            catch (Exception ex)
            {
                SendLog("Unable to approve all hours worked approbation", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the timesheet details of the current user on the selected date key.
        /// </summary>
        public MultipleResultData<TimesheetDetailModel> GetTimesheetDetailFromDate(int selectedDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<TimesheetDetailModel>($"mobile-payroll/timesheets/details/{App.CurrentUser.Username}/{selectedDateKey}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Timesheet Detail from date", ex);
                return new MultipleResultData<TimesheetDetailModel>(ex.Message);
            }
        }
        #endregion

        #region CurfewLetter

        /// <summary>
        /// Fetches the curfew letter, which has no user segment in the path.
        /// </summary>
        public ResultData<CurfewModel> GetCurfewLetter()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<CurfewModel>("mobile-elearning/curfew/curfew-letter");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get curfew Model", ex);
                return new ResultData<CurfewModel>(ex.Message);
            }
        }

        #endregion

        #region NewsFeed

        /// <summary>
        /// Skip is placed before take even though the segment reads take-skip. For example, skip 20
        /// and take 10 give take-skip/20/10/birthday-week. The body carries the global
        /// DataWithPreview option, which Login may have forced off.
        /// </summary>
        public MultipleResultData<NewsFeedInformationModel> GetNewsFeedFiltered(int skip, int take)
        {
            try
            {
                EnsureValidToken();

                var request = new GetNewsFeedRequest
                {
                    DataWithPreview = App.GlobalOptions.DataWithPreview
                };

                return PostRequest<GetNewsFeedRequest, MultipleResultData<NewsFeedInformationModel>>($"mobile-elearning/newsfeed/take-skip/{skip}/{take}/birthday-week", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get news feed", ex);
                return new MultipleResultData<NewsFeedInformationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one news feed entry by id.
        /// </summary>
        public ResultData<NewsFeedInformationModel> GetNewsFeedById(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<NewsFeedInformationModel>($"newsfeed/{id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get news feed by id '{id}'", ex);
                return new ResultData<NewsFeedInformationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the birthday news feed entry for a date key.
        /// </summary>
        public ResultData<NewsFeedInformationModel> GetNewsFeedBirthdayLocalizedByDate(int dateKey)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<NewsFeedInformationModel>($"newsfeed/birthday/{dateKey}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get News Feed Birthday By Date'{dateKey}'", ex);
                return new ResultData<NewsFeedInformationModel>(ex.Message);
            }
        }
        /// <summary>
        /// Reads the current user's birthday consent flag.
        /// </summary>
        public ResultData<bool> GetNewsFeedBirthdayConsent()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>("mobile/employees/" + App.CurrentUser.Username + "/newsfeed-birthday-consent");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get newsFeed birthday consent for username: " + App.CurrentUser.Username, ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Writes the consent flag in the PUT body under the current username's path.
        /// </summary>
        public ResultData<bool> UpdateNewsFeedBirthdayConsent(bool consent)
        {
            try
            {
                EnsureValidToken();

                var request = new UpdateNewsFeedBirthdayConsentRequest
                {
                    Consent = consent,
                };

                return PutRequest<UpdateNewsFeedBirthdayConsentRequest, ResultData<bool>>("mobile/employees/" + App.CurrentUser.Username + "/newsfeed-birthday-consent", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to update newsFeed birthday consent for username: " + App.CurrentUser.Username, ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the user news feed model to the usernewsfeed path.
        /// </summary>
        public ResultData<bool> CreateUserNewsFeed(UserNewsFeedModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<UserNewsFeedModel, ResultData<bool>>("usernewsfeed", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create user newsFeed", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// A PUT with a null body that increments the view count; the new count is presumably the
        /// integer returned.
        /// </summary>
        public ResultData<int> AddNewsFeedViewCount(int newsFeedId)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<int>>($"mobile-elearning/newsfeed/{newsFeedId}/views-count", null);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Add NewsFeedViewCount", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the like entries of a news feed item.
        /// </summary>
        public MultipleResultData<NewsFeedGeneralLikeDto> GetLikeFromNewsFeedId(int newsFeedId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<NewsFeedGeneralLikeDto>($"newsfeed/{newsFeedId}/like");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Like From NewsFeedId: {newsFeedId}", ex);
                return new MultipleResultData<NewsFeedGeneralLikeDto>(ex.Message);
            }
        }

        /// <summary>
        /// Birthday likes are keyed by a date key in the position that a news feed id takes in
        /// GetLikeFromNewsFeedId.
        /// </summary>
        public MultipleResultData<NewsFeedGeneralLikeDto> GetLikeFromNewsFeedBirthdayDate(int birthdayDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<NewsFeedGeneralLikeDto>($"newsfeed/{birthdayDateKey}/birthday-like");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Like From NewsFeed birhdayDate : {birthdayDateKey}", ex);
                return new MultipleResultData<NewsFeedGeneralLikeDto>(ex.Message);
            }
        }

        /// <summary>
        /// Sends the search text in the POST body and returns the news feed search results.
        /// </summary>
        public async Task<MultipleResultData<Pelberia.Mobile.ViewModels.NewsFeedSearchResultModel>> SearchNewsFeed(string searchQuery)
        {
            try
            {
                EnsureValidToken();

                var request = new NewsFeedSearchRequest
                {
                    SearchQuery = searchQuery
                };

                return PostRequest<NewsFeedSearchRequest, MultipleResultData<Pelberia.Mobile.ViewModels.NewsFeedSearchResultModel>>("mobile-elearning/news-feed/search", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to search newsFeed - SearchQuery : " + searchQuery, ex);
                return new MultipleResultData<Pelberia.Mobile.ViewModels.NewsFeedSearchResultModel>(ex.Message);
            }
        }


        #endregion

        #region Users bonus points

        /// <summary>
        /// Lists the current user's bonus point history, keyed by username.
        /// </summary>
        public MultipleResultData<HistoricBonusPointsModel> GetHistoricBonusPoints()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<HistoricBonusPointsModel>("mobile/bonus-points/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get Historic Bonus Points - employee '{{username}}'", ex);
                return new MultipleResultData<HistoricBonusPointsModel>(ex.Message);
            }
        }

        #endregion

        #region Transaction Points

        /// <summary>
        /// The user's region code is converted to an enum by RegionHelper before it is sent. If
        /// that conversion throws, the catch returns a failed result.
        /// </summary>
        public MultipleResultData<TransactionPointTypeModel> GetItemProducts()
        {
            try
            {
                EnsureValidToken();

                var request = new TransactionPointTypesFilteredRequest
                {
                    Region = RegionHelper.GetEnumFromCode(App.CurrentUser.Region)
                };

                return PostRequest<TransactionPointTypesFilteredRequest, MultipleResultData<TransactionPointTypeModel>>("mobile/transaction-points/types", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Item Products", ex);
                return new MultipleResultData<TransactionPointTypeModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the current user's transaction point history, keyed by username.
        /// </summary>
        public MultipleResultData<TransactionPointsModel> GetHistoricTransactionPoints()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<TransactionPointsModel>($"mobile-elearning/transaction-points/historic/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get Historic Transaction Points - employee '{{username}}'", ex);
                return new MultipleResultData<TransactionPointsModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the transaction model to the transaction-points root; the path ends with a slash.
        /// </summary>
        public ResultData<bool> CreateTransactionPoints(TransactionPointsModel transactionPoints)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<TransactionPointsModel, ResultData<bool>>("mobile-elearning/transaction-points/", transactionPoints);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Create Transaction Points", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Hour worked Approbation

        /// <summary>
        /// The project id and work order travel in the request passed to GetFromBodyDataRequest
        /// instead of in the URL, and the count comes back as an integer.
        /// </summary>
        public ResultData<int> GetHoursWorkedApprobationCount(int projectId, string workOrder)
        {
            try
            {
                EnsureValidToken();

                var request = new GetHoursWorkedApprobationRequest
                {
                    ProjectId = projectId,
                    WorkOrder = workOrder
                };

                return GetFromBodyDataRequest<GetHoursWorkedApprobationRequest, int>($"mobile-dispatch/hours-worked-approbation/count", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get SOLVAFEN", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// The username goes in the request object rather than in the path.
        /// </summary>
        public MultipleResultData<HoursWorkedApprobationProjectModel> GetHoursWorkedApprobationProjects()
        {
            try
            {
                EnsureValidToken();

                var request = new GetHoursWorkedApprobationProjectRequest
                {
                    Username = App.CurrentUser.Username,
                };

                return GetMultipleFromBodyDataRequest<GetHoursWorkedApprobationProjectRequest, HoursWorkedApprobationProjectModel>("mobile-dispatch/hours-worked-approbation/projects", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get hours worked approbation projects for user '{App.CurrentUser.Username}'", ex);
                return new MultipleResultData<HoursWorkedApprobationProjectModel>(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same request shape as the count method, but returns the full approbation list.
        /// </summary>
        public MultipleResultData<HoursWorkedApprobationModel> GetHoursWorkedApprobation(int projectId, string workOrder)
        {
            try
            {
                EnsureValidToken();

                var request = new GetHoursWorkedApprobationRequest
                {
                    ProjectId = projectId,
                    WorkOrder = workOrder
                };

                return GetMultipleFromBodyDataRequest<GetHoursWorkedApprobationRequest, HoursWorkedApprobationModel>("mobile-dispatch/hours-worked-approbation", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get hours worked approbation for projectId '{projectId}'", ex);
                return new MultipleResultData<HoursWorkedApprobationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one approbation by id.
        /// </summary>
        public ResultData<HoursWorkedApprobationModel> GetHoursWorkedApprobationById(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<HoursWorkedApprobationModel>($"mobile-dispatch/hours-worked-approbation/{id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get hours worked approbation by Id '{id}'", ex);
                return new ResultData<HoursWorkedApprobationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Does not call EnsureValidToken, so it sends whatever token is currently stored.
        /// </summary>
        public ResultData<int> GetHoursWorkedApprobationAlertCount()
        {
            try
            {
                return GetDataRequest<int>($"mobile-dispatch/hours-worked-approbation/{App.CurrentUser.Username}/alert-count");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get SOLVAFEN Alert Count", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// The week is identified by its Sunday date key, placed after the current username.
        /// </summary>
        public MultipleResultData<HoursWorkedConfirmationFactoryModel> GetFactoryHoursWorkedForEmployeeWeek(int sundayDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<HoursWorkedConfirmationFactoryModel>($"mobile/timesheet-site/hours-worked/factory/employee/{App.CurrentUser.Username}/week/{sundayDateKey}");
            }
            catch (Exception ex)
            {
                SendLog("Unable To Get Factory Hours Worked For Employee Week", ex);
                return new MultipleResultData<HoursWorkedConfirmationFactoryModel>(ex.Message);
            }
        }

        /// <summary>
        /// The entity's Id selects the path and the whole entity is sent as the body.
        /// </summary>
        public ResultData<bool> UpdateHoursWorkedApprobation(HoursWorkedApprobationEntity entity)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<HoursWorkedApprobationEntity, ResultData<bool>>($"mobile-dispatch/hours-worked-approbation/{entity.Id}", entity);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to update hours worked approbation for Id '{entity.Id}'", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The reason code is the entire body, serialised as a bare number, while the approbation
        /// id is in the path.
        /// </summary>
        public ResultData<bool> ChangeAbsenceReasonHoursWorkedApprobation(int hoursWorkedApprobationId, int reasonCode)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<bool>>($"mobile-dispatch/hours-worked-approbation/{hoursWorkedApprobationId}/absence-reason", reasonCode);
            }
            catch (Exception ex)
            {
                SendLog("Unable to approve all hours worked approbation", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the caller's filter under the current username's hours-worked path.
        /// </summary>
        public MultipleResultData<Pelberia.Mobile.Models.HoursWorkConfirmation.HoursWorkedModel> GetHoursWorkedFromDate(FilterRequest request)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<FilterRequest, MultipleResultData<Pelberia.Mobile.Models.HoursWorkConfirmation.HoursWorkedModel>>("mobile-dispatch/hours-worked/" + App.CurrentUser.Username + "/filter", request);
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new MultipleResultData<Pelberia.Mobile.Models.HoursWorkConfirmation.HoursWorkedModel>(ex.Message);
            }
        }

        #endregion

        #region Absence

        /// <summary>
        /// The username comes from the caller and the date key selects the day.
        /// </summary>
        public ResultData<AbsenceModel> GetAbsence(string username, int dateKey)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<AbsenceModel>($"mobile-elearning/employees/{username}/absence/{dateKey}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Absence - username:{username}, dateKey:{dateKey}", ex);
                return new ResultData<AbsenceModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists every absence reason, with no user segment in the path.
        /// </summary>
        public MultipleResultData<ReasonAbsenceModel> GetAllReasonAbsence()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ReasonAbsenceModel>("mobile-elearning/absence-reasons");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all reason absence", ex);
                return new MultipleResultData<ReasonAbsenceModel>(ex.Message);
            }
        }

        #endregion

        #region Status Availability Saturday

        /// <summary>
        /// Reads the Saturday availability status for the username the caller passes.
        /// </summary>
        public ResultData<StatusAvailabilitySaturdayModel> GetStatusAvailabilitySaturday(string username)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<StatusAvailabilitySaturdayModel>("employees/" + username + "/saturday");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get Status Availability Saturday - employee '{username}'", ex);
                return new ResultData<StatusAvailabilitySaturdayModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the availability flag and the Saturday date. The DateTime is sent with whatever
        /// time part it carries.
        /// </summary>
        public ResultData<bool> SetAvailabilitySaturday(string username, bool isAvailable, DateTime saturdayDate)
        {
            try
            {
                EnsureValidToken();
                var model = new AvailabilitySaturdayModel
                {
                    Available = isAvailable,
                    SaturdayDate = saturdayDate
                };
                return PostRequest<AvailabilitySaturdayModel, ResultData<bool>>("employees/" + username + "/saturday", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to set Availability Saturday", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Asks whether the given user has answered the Saturday-availability notification.
        /// </summary>
        public ResultData<bool> GetIfHasAnsweredAfterNotificationAvailabilitySaturday(string username)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>("employees/" + username + "/status-notification-saturday");
            }
            catch (Exception ex)
            {
                SendLog("Unable to Get If Has Answered After Notification Availability Saturday - employee '{username}'", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the answer, username and event id as one confirmation model.
        /// </summary>
        public ResultData<bool> SetAttendanceConfirmation(string username, bool answer, int eventId)
        {
            try
            {
                EnsureValidToken();

                var model = new EventAttendanceConfirmationModel
                {
                    Answer = answer,
                    Username = username,
                    EventId = eventId
                };

                return PostRequest<EventAttendanceConfirmationModel, ResultData<bool>>("mobile-elearning/events/confirmation", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to set presence to event", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region MessagesCenter

        /// <summary>
        /// Lists the notification center entries for the current username.
        /// </summary>
        public MultipleResultData<NotificationCenterModel> GetAllNotifications()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<NotificationCenterModel>("mobile-elearning/notification-center/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all notifications", ex);
                return new MultipleResultData<NotificationCenterModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the number of notifications the current user has not viewed.
        /// </summary>
        public ResultData<int> GetNotificationNotViewCount()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>("mobile-elearning/notification-center/" + App.CurrentUser.Username + "/not-view-count");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Notification not View Count", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a notification by id through DeleteRequest.
        /// </summary>
        public ResultData<bool> DeleteNotification(int id)
        {
            try
            {
                EnsureValidToken();
                return DeleteRequest<ResultData<bool>>("mobile-elearning/notification-center", id);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to delete Notification - {id}", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region OfficeContacts

        /// <summary>
        /// Fetches the office contacts from the contacts root path.
        /// </summary>
        public MultipleResultData<ContactModel> GetOfficeContacts()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ContactModel>("contacts");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get all contacts", ex);
                return new MultipleResultData<ContactModel>(ex.Message);
            }
        }

        #endregion

        #region ImmediateSuperior

        /// <summary>
        /// Reads the current user's immediate superior.
        /// </summary>
        public ResultData<ImmediateSuperiorModel> GetImmediateSuperior()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<ImmediateSuperiorModel>("mobile/employees/" + App.CurrentUser.Username + "/immediate-superior");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get immediate superior", ex);
                return new ResultData<ImmediateSuperiorModel>(ex.Message);
            }
        }

        #endregion

        #region ScheduleCalendar

        /// <summary>
        /// The selected date is turned into a date key by DateTimeHelper before it goes in the
        /// path, after the username.
        /// </summary>
        public MultipleResultData<DayModel> GetScheduleCalendarFromDate(DateTime selectedDate)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<DayModel>($"mobile-dispatch/schedule/{App.CurrentUser.Username}/calendar/{DateTimeHelper.ConvertToDateKey(selectedDate)}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Schedule Calendar", ex);
                return new MultipleResultData<DayModel>(ex.Message);
            }
        }

        /// <summary>
        /// Same shape as the schedule calendar, but under the employees availability-saturday path.
        /// </summary>
        public MultipleResultData<DayModel> GetAvailabilitySaturdayCalendarFromDate(DateTime selectedDate)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<DayModel>($"employees/{App.CurrentUser.Username}/availability-saturday/calendar/{DateTimeHelper.ConvertToDateKey(selectedDate)}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Availability Saturday Calendar", ex);
                return new MultipleResultData<DayModel>(ex.Message);
            }
        }

        /// <summary>
        /// The hours-worked calendar uses the same date-key conversion and username placement.
        /// </summary>
        public MultipleResultData<DayModel> GetHoursWorkedCalendarFromDate(DateTime selectedDate)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<DayModel>($"mobile-dispatch/hours-worked/{App.CurrentUser.Username}/calendar/{DateTimeHelper.ConvertToDateKey(selectedDate)}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get HoursWorked Calendar", ex);
                return new MultipleResultData<DayModel>(ex.Message);
            }
        }

        /// <summary>
        /// The pay stub calendar reuses the DayModel result type and the date-key conversion.
        /// </summary>
        public MultipleResultData<DayModel> GetPaystubCalendarFromDate(DateTime selectedDate)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<DayModel>($"mobile/employees/{App.CurrentUser.Username}/paystub/calendar/{DateTimeHelper.ConvertToDateKey(selectedDate)}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get HoursWorked Calendar", ex);
                return new MultipleResultData<DayModel>(ex.Message);
            }
        }

        /// <summary>
        /// The role, the Sunday date key and the username travel in the request object rather than
        /// in the URL. The Sunday key is stored as SelectedDateKey.
        /// </summary>
        public MultipleResultData<DayModel> GetScheduleCalendarFromEmployeeRoleAndDate(EmployeeRoleEnum employeeRole, int sundayDateKey)
        {
            try
            {
                EnsureValidToken();

                var request = new DispatchScheduleFromEmployeeRoleRequest
                {
                    EmployeeRole = employeeRole,
                    SelectedDateKey = sundayDateKey,
                    Username = App.CurrentUser.Username
                };

                return GetMultipleFromBodyDataRequest<DispatchScheduleFromEmployeeRoleRequest, DayModel>($"mobile-dispatch/schedule-employee-role/calendar", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Schedule Calendar", ex);
                return new MultipleResultData<DayModel>(ex.Message);
            }
        }

        /// <summary>
        /// The date is formatted inline as yyyyMMdd rather than through DateTimeHelper, so month 3,
        /// day 5 ends in 0305 after the four-digit year. The log shows the same date as yyyy-MM-dd.
        /// </summary>
        public MultipleResultData<DispatchModel> GetDispatchesFromDate(DateTime date)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<DispatchModel>($"mobile-dispatch/dispatches/{App.CurrentUser.Username}/{date:yyyyMMdd}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get dispatches from date: user '{App.CurrentUser.Username}' - date: {date:yyyy-MM-dd}", ex);
                return new MultipleResultData<DispatchModel>(ex.Message);
            }
        }

        /// <summary>
        /// Sends the same request type as the role calendar but returns dispatches for the selected
        /// date key.
        /// </summary>
        public MultipleResultData<DispatchModel> GetDispatchesFromEmployeeRoleAndDate(EmployeeRoleEnum employeeRole, int selectedDateKey)
        {
            try
            {
                EnsureValidToken();

                var request = new DispatchScheduleFromEmployeeRoleRequest
                {
                    EmployeeRole = employeeRole,
                    Username = App.CurrentUser.Username,
                    SelectedDateKey = selectedDateKey
                };

                return GetMultipleFromBodyDataRequest<DispatchScheduleFromEmployeeRoleRequest, DispatchModel>("mobile-dispatch/dispatch-employee-role", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get dispatches from date: user '{App.CurrentUser.Username}' - date: {selectedDateKey}", ex);
                return new MultipleResultData<DispatchModel>(ex.Message);
            }
        }
        #endregion

        #region Users Birthday

        /// <summary>
        /// The week is chosen by a yyyyMMdd date in the path.
        /// </summary>
        public MultipleResultData<BirthdayModel> GetUsersBirthday(DateTime date)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<BirthdayModel>($"mobile-elearning/newsfeed/week-birthday/{date:yyyyMMdd}/users");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get Users Week Birthday - date: {date:yyyyMMdd}", ex);
                return new MultipleResultData<BirthdayModel>(ex.Message);
            }
        }
        #endregion

        #region Content comments

        /// <summary>
        /// Posts the comment and returns the integer the server replies with.
        /// </summary>
        public ResultData<int> CreateComment(CreateCommentRequest comment)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<CreateCommentRequest, ResultData<int>>("mobile-elearning/comments/", comment);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Create Comment", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// The comment type enum is interpolated by name, followed by the related id.
        /// </summary>
        public MultipleResultData<CommentModel> GetComments(CommentTypeEnum commentType, int relatedId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<CommentModel>($"mobile-elearning/comments/{commentType}/{relatedId}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Comments - CommentType:{commentType}, RelatedId:{relatedId}'", ex);
                return new MultipleResultData<CommentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one comment by id.
        /// </summary>
        public ResultData<CommentModel> GetCommentById(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<CommentModel>($"mobile-elearning/comments/{id}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Comment By Id '{id}'", ex);
                return new ResultData<CommentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns the related id that a comment belongs to.
        /// </summary>
        public ResultData<int> GetRelatedIdFromCommentId(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>($"mobile-elearning/comments/{id}/related-id");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get RelatedId From CommentId '{id}'", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Returns whether the comment is active as the server reports it.
        /// </summary>
        public ResultData<bool> GetCommentIsActive(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>($"mobile-elearning/comments/{id}/is-active");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get IsActive From CommentId '{id}'", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Survey

        /// <summary>
        /// Builds a bonus points model with the Survey reason and today's date key, taken from the
        /// local clock at call time, and posts it.
        /// </summary>
        public ResultData<int> CreateBonusPointsFromSurvey(int surveyId, int points)
        {
            try
            {
                EnsureValidToken();

                var model = new BonusPointsModel
                {
                    Username = App.CurrentUser.Username,
                    Reason = BonusPointsReasonEnum.Survey,
                    DateKeyReason = DateTimeHelper.ConvertToDateKey(DateTime.Now),
                    SurveyId = surveyId,
                    Points = points
                };

                return PostRequest<BonusPointsModel, ResultData<int>>("mobile/bonus-points", model);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Create Bonus Points from Survey", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the dispatch log request and returns the integer the server replies with.
        /// </summary>
        public ResultData<int> CreateDispatchLog(DispatchLogRequest request)
        {
            try
            {
                EnsureValidToken();

                return PostRequest<DispatchLogRequest, ResultData<int>>($"dispatches/log", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to create dispatchlog", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one survey by id.
        /// </summary>
        public ResultData<SurveyModel> GetSurveyById(int surveyId) {
            try
            {
                EnsureValidToken();

                return GetDataRequest<SurveyModel>($"mobile-elearning/surveys/{surveyId}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Survey By Id {surveyId}", ex);
                return new ResultData<SurveyModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one localised dynamic form by id.
        /// </summary>
        public ResultData<DynamicFormLocalizedModel> GetDynamicForm(int dynamicFormId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<DynamicFormLocalizedModel>($"mobile-elearning/dynamic-forms/{dynamicFormId}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get DynamicFormLocalized: dynamicFormId:{dynamicFormId}", ex);
                return new ResultData<DynamicFormLocalizedModel>(ex.Message);
            }
        }

        /// <summary>
        /// The body is an anonymous object whose JSON field names come from its members, Username
        /// (inferred from the member access) and AnswerRaw. Renaming CurrentUser's Username
        /// property would therefore rename the sent field.
        /// </summary>
        public ResultData<bool> AnswerSurvey(int dynamicFormId, string answerRaw)
        {
            try
            {
                EnsureValidToken();

                var request = new
                {
                    App.CurrentUser.Username,
                    AnswerRaw = answerRaw
                };

                return PostRequest<object, ResultData<bool>>($"mobile-elearning/dynamic-forms/{dynamicFormId}/answer", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to answer to Survey: dynamicFormId:{dynamicFormId}", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Satisfaction

        /// <summary>
        /// Asks whether a satisfaction answer already exists for the project and date key.
        /// </summary>
        public ResultData<bool> CheckSatisfactionAlreadyExist(int projectDateKey, string projectNumber)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>($"mobile-elearning/satisfactions/exist/{projectDateKey}/{projectNumber}");
            }
            catch (Exception ex)
            {
                SendLog($"Check Satisfaction Already Exist - projectDateKey:{projectDateKey}, projectNumber:{projectNumber}", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// Combines the answer, comment, project and current username into one posted model.
        /// </summary>
        public ResultData<bool> CreateSatisfactionDay(int projectDatekey, string projectNumber, SatisfactionDayAnswerEnum answer, string comment)
        {
            try
            {
                EnsureValidToken();

                var model = new SatisfactionDayModel
                {
                    Comment = comment,
                    Username = App.CurrentUser.Username,
                    ProjectDateKey = projectDatekey,
                    ProjectNumber = projectNumber,
                    Answer = answer
                };

                return PostRequest<SatisfactionDayModel, ResultData<bool>>("mobile-elearning/satisfactions", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create a satisfaction day", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region ActivityLog

        /// <summary>
        /// Posts the activity model typed as object.
        /// </summary>
        public ResultData<bool> CreateActivityLog(ActivityLogModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<object, ResultData<bool>>("mobile/activity-logs", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Create Activity Log", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region EmergencyContacts

        /// <summary>
        /// Lists the current user's emergency contacts.
        /// </summary>
        public MultipleResultData<EmergencyContactModel> GetEmergencyContacts()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<EmergencyContactModel>("employees/" + App.CurrentUser.Username + "/emergency-contacts");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get EmergencyContacts: " + App.CurrentUser.Username, ex);
                return new MultipleResultData<EmergencyContactModel>(ex.Message);
            }
        }

        #endregion

        #region sharePointDocument
        /// <summary>
        /// Lists the SharePoint locations, with no user segment in the path.
        /// </summary>
        public MultipleResultData<SharePointLocationModel> GetSharePointLocations()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SharePointLocationModel>("mobile-elearning/sharepoint-documents/locations");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get sharePoint Locations", ex);
                return new MultipleResultData<SharePointLocationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the documents of one location id.
        /// </summary>
        public MultipleResultData<SharePointDocumentModel> GetSharePointDocuments(int locationId)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SharePointDocumentModel>($"mobile-elearning/sharepoint-documents/by-location/{locationId}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get sharePoint documents - locationId:{locationId}", ex);
                return new MultipleResultData<SharePointDocumentModel>(ex.Message);
            }
        }

        /// <summary>
        /// Records that the current user opened a document, sending its unique id and name.
        /// </summary>
        public ResultData<bool> CreateSharePointDocumentLog(string uniqueId, string documentName)
        {
            try
            {
                EnsureValidToken();
                var model = new SharePointDocumentLogModel
                {
                    DocumentName = documentName,
                    DocumentUniqueId = uniqueId,
                    Username = App.CurrentUser.Username
                };

                return PostRequest<SharePointDocumentLogModel, ResultData<bool>>("mobile-elearning/sharepoint-document-logs", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get sharPpoint document link " + uniqueId, ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The unique id is appended to the path as given, and the link comes back as a string.
        /// </summary>
        public ResultData<string> GetSharePointDocumentLink(string uniqueId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<string>("mobile-elearning/sharepoint-documents/" + uniqueId);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get sharPpoint document link " + uniqueId, ex);
                return new ResultData<string>(ex.Message);
            }
        }
        #endregion

        #region Worksite

        /// <summary>
        /// Puts the open-Saturday answer along with the project code, date and region as one model.
        /// </summary>
        public ResultData<bool> UpsertSiteOpenSaturday(bool answer, string projectCode, DateTime saturdayDate, string region)
        {
            try
            {
                EnsureValidToken();

                var request = new SiteOpenAnswertModel
                {
                    IsOpen = answer,
                    ProjectCode = projectCode,
                    SaturdayDate = saturdayDate,
                    Region = region
                };

                return PutRequest<SiteOpenAnswertModel, ResultData<bool>>($"mobile-dispatch/projects/open-saturday/upsert", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create user newsFeed", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The username and project date go in the POST body.
        /// </summary>
        public MultipleResultData<SiteOpenSaturdayModel> GetAllProjectsFromSurintendant(string username, DateTime projectDate)
        {
            try
            {
                EnsureValidToken();

                var request = new ProjectFromSurintendantRequest
                {
                    ProjectDate = projectDate,
                    Username = username
                };

                return PostRequest<ProjectFromSurintendantRequest, MultipleResultData<SiteOpenSaturdayModel>>($"mobile-dispatch/project/surintendant", request);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get All Project From Surintendant '{App.CurrentUser.Username}'", ex);
                return new MultipleResultData<SiteOpenSaturdayModel>(ex.Message);
            }
        }
        #endregion
        

        #region Concrete pouring

        /// <summary>
        /// The date-key range and region travel in the request object passed to
        /// GetMultipleFromBodyDataRequest.
        /// </summary>
        public MultipleResultData<ConcretePouringModel> GetConcretePouring(int startDateKey, int endDateKey, string region)
        {
            try
            {
                EnsureValidToken();

                var request = new GetConcretePouringRequest
                {
                    StartDateKey = startDateKey,
                    EndDateKey = endDateKey,
                    Region = region
                };

                return GetMultipleFromBodyDataRequest<GetConcretePouringRequest, ConcretePouringModel>($"mobile/concrete-pouring", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get Concrete Pouring From Week", ex);
                return new MultipleResultData<ConcretePouringModel>(ex.Message);
            }
        }

        /// <summary>
        /// Lists the users of one concrete pouring.
        /// </summary>
        public MultipleResultData<ConcretePouringUserModel> GetConcretePouringUsers(int concretePouringId)
        {
            try
            {
                EnsureValidToken();

                return GetMultipleDataRequest<ConcretePouringUserModel>($"mobile-elearning/concrete-pouring/{concretePouringId}/users");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to Get Concrete Pouring Users - concretePouringId: {concretePouringId}", ex);
                return new MultipleResultData<ConcretePouringUserModel>(ex.Message);
            }
        }

        #endregion

        #region Curfew

        /// <summary>
        /// Fetches the mobile settings model from the support endpoint.
        /// </summary>
        public ResultData<MobileSettingsModel> GetMobileSettings()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<MobileSettingsModel>("mobile-support/mobile-settings");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get MobileSettings", ex);
                return new ResultData<MobileSettingsModel>(ex.Message);
            }
        }

        #endregion

        #region Support

        /// <summary>
        /// Reads a single feature flag from the support endpoint.
        /// </summary>
        public ResultData<bool> IsApprobationSolvafenActive()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<bool>("mobile-support/mobile-features/is-approbation-solvafen-active");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Is Approbation Solvafen Active", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        /// <summary>
        /// The app version is read from the platform IAppVersionProvider registered with
        /// DependencyService and posted for the server to classify.
        /// </summary>
        public ResultData<bool> IsBetaVersion()
        {
            try
            {
                EnsureValidToken();

                var currentIsBetaVersionRequest = new SupportIsBetaVersionRequest
                {
                    Version = DependencyService.Get<IAppVersionProvider>().AppVersion,
                };

                return PostRequest<SupportIsBetaVersionRequest, ResultData<bool>>("mobile-support/versions/is-beta", currentIsBetaVersionRequest);
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get if version isBeta", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        public ResultData<VersionModel> GetLatestRecentMobileVersion()
        {
            try
            {
                EnsureValidToken();

                // IncludeBeta is true only on iOS for a user marked as a beta iOS tester, so on
                // any other platform it is always false.
                var currentIncludeBetaRequest = new SupportVersionCurrentRequest
                {
                    IncludeBeta = Device.RuntimePlatform == Device.iOS && App.CurrentUser.BetaIOSTester
                };

                return PostRequest<SupportVersionCurrentRequest, ResultData<VersionModel>>("mobile-support/versions/current", currentIncludeBetaRequest);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get current version mobile", ex);
                return new ResultData<VersionModel>(ex.Message);
            }
        }

        /// <summary>
        /// Uses GetRequest, which deserialises the whole ResultData, and makes no token check, so
        /// it can run before any login.
        /// </summary>
        public ResultData<VersionModel> GetLatestRecentMobileVersionAnonymous()
        {
            try
            {
                return GetRequest<ResultData<VersionModel>>("mobile-support/versions/current/anonymous");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get current version mobile anonymous", ex);
                return new ResultData<VersionModel>(ex.Message);
            }
        }

        #endregion

        #region HolidaysPayable

        /// <summary>
        /// Fetches the payable holiday for one date key, using the fully qualified model type.
        /// </summary>
        public ResultData<Pelberia.Mobile.Models.HolidayPayableModel> GetHolidayLocalizedFromDateKey(int dateKey)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<Pelberia.Mobile.Models.HolidayPayableModel>($"mobile-elearning/holidays-payable/{dateKey}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Holiday Localized From Date Key '{dateKey}'", ex);
                return new ResultData<Pelberia.Mobile.Models.HolidayPayableModel>(ex.Message);
            }
        }

        /// <summary>
        /// The week is identified by its Sunday date key, and one holiday model is returned per
        /// entry.
        /// </summary>
        public MultipleResultData<Pelberia.Mobile.Models.HolidayPayableModel> GetWeeklyHolidayLocalizedFromDateKey(int sundayDateKey)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<Pelberia.Mobile.Models.HolidayPayableModel>($"mobile-elearning/holidays-payable/weekly/{sundayDateKey}");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Weekly Holiday Localized From Sunday Date Key '{sundayDateKey}'", ex);
                return new MultipleResultData<Pelberia.Mobile.Models.HolidayPayableModel>(ex.Message);
            }
        }

        #endregion

        #region FAQ

        /// <summary>
        /// Fetches the FAQ categories from the faq root path.
        /// </summary>
        public MultipleResultData<FaqCategoryModel> GetFaq()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<FaqCategoryModel>("faq");
            }
            catch (Exception ex)
            {
                SendLog("Unable to get faq", ex);
                return new MultipleResultData<FaqCategoryModel>(ex.Message);
            }
        }

        #endregion

        #region Skill

        /// <summary>
        /// Lists the current user's skills.
        /// </summary>
        public MultipleResultData<SkillModel> GetMySkills()
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<SkillModel>("mobile/skills/" + App.CurrentUser.Username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get All Skills", ex);
                return new MultipleResultData<SkillModel>(ex.Message);
            }
        }

        #endregion

        #region UserEventVideoLog

        /// <summary>
        /// Posts the event video log model to its upsert path.
        /// </summary>
        public ResultData<bool> UpsertUserEventVideoLog(UserEventVideoLogModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<UserEventVideoLogModel, ResultData<bool>>("user-event-video-log/upsert", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert user newsFeedVideoLocalized", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region UserNewsFeedVideo

        /// <summary>
        /// Posts the news feed video model to its upsert path.
        /// </summary>
        public ResultData<bool> UpsertUserNewsFeedVideoLocalized(UserNewsFeedVideoLocalizedModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<UserNewsFeedVideoLocalizedModel, ResultData<bool>>("usernewsfeedvideoSlocalized/upsert", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to upsert user newsFeedVideoLocalized", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Stores

        /// <summary>
        /// Wraps the store e-mail in a request and puts it under the current username.
        /// </summary>
        public ResultData<bool> UpdateStoreEmail(string storeEmail)
        {
            try
            {
                EnsureValidToken();

                var request = new StoreEmailPutRequest
                {
                    StoreEmail = storeEmail
                };

                return PutRequest<StoreEmailPutRequest, ResultData<bool>>("mobile-elearning/users/" + App.CurrentUser.Username + "/store-email", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable Update Store Email", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region Training

        /// <summary>
        /// Returns the percentage of linked employees as an integer; the exception message doubles
        /// as the log title.
        /// </summary>
        public ResultData<int> GetPercentEmployeesLinked()
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<int>("employees/percentlinked");
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new ResultData<int>(ex.Message);
            }
        }
        #endregion Training

        #region Newsfeed

        /// <summary>
        /// A PUT with a null body that increments the birthday view count for a date key.
        /// </summary>
        public ResultData<int> AddNewsFeedBirthdayViewCount(int dateTimeKey)
        {
            try
            {
                EnsureValidToken();
                return PutRequest<object, ResultData<int>>($"mobile-elearning/newsfeed/birthday/{dateTimeKey}/views-count", null);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Add NewsFeedViewCount", ex);
                return new ResultData<int>(ex.Message);
            }
        }

        /// <summary>
        /// The date becomes a yyyyMMdd path segment. The Liked flag lets the same call set or clear
        /// the like, and the current username is placed in the body.
        /// </summary>
        public ResultData<LikeModel> LikeNewsFeedBirthday(DateTime birthdayDate, bool liked)
        {
            try
            {
                EnsureValidToken();

                var request = new NewsFeedLikeRequest
                {
                    Username = App.CurrentUser.Username,
                    Liked = liked,
                };

                return PostRequest<NewsFeedLikeRequest, ResultData<LikeModel>>("mobile-elearning/newsfeed/" + birthdayDate.ToString("yyyyMMdd") + "/birthday-like", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Like NewsFeed Birthday", ex);
                return new ResultData<LikeModel>(ex.Message);
            }
        }

        /// <summary>
        /// Same body as the birthday variant, but keyed by the news feed id.
        /// </summary>
        public ResultData<LikeModel> LikeNewsFeed(int newsFeedId, bool liked)
        {
            try
            {
                EnsureValidToken();

                var request = new NewsFeedLikeRequest
                {
                    Username = App.CurrentUser.Username,
                    Liked = liked,
                };

                return PostRequest<NewsFeedLikeRequest, ResultData<LikeModel>>($"mobile-elearning/newsfeed/{newsFeedId}/like", request);
            }
            catch (Exception ex)
            {
                SendLog("Unable to Like NewsFeed", ex);
                return new ResultData<LikeModel>(ex.Message);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The body carries the global DataWithPreview option, matching GetNewsFeedFiltered.
        /// </summary>
        public MultipleResultData<EventModel> GetAllEvents()
        {
            try
            {
                EnsureValidToken();

                var request = new GetEventsRequest
                {
                    DataWithPreview = App.GlobalOptions.DataWithPreview
                };
                return PostRequest<GetEventsRequest, MultipleResultData<EventModel>>("mobile-elearning/events", request);
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new MultipleResultData<EventModel>(ex.Message);
            }
        }

        /// <summary>
        /// Fetches one event by id from the events root path.
        /// </summary>
        public ResultData<EventModel> GetEvent(int id)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<EventModel>($"events/{id}");
            }
            catch (Exception ex)
            {
                SendLog(ex.Message, ex);
                return new ResultData<EventModel>(ex.Message);
            }
        }

        /// <summary>
        /// Returns only the event's name as a string.
        /// </summary>
        public ResultData<string> GetEventNameById(int eventId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<string>($"mobile-elearning/events/{eventId}/name");
            }
            catch (Exception ex)
            {
                SendLog($"Unable to get Event name - eventId '{eventId}'", ex);
                return new ResultData<string>(ex.Message);
            }
        }

        /// <summary>
        /// The event id comes before the username in the path.
        /// </summary>
        public ResultData<EventAttendanceConfirmationModel> GetEventAttendanceConfirmation(string username, int eventId)
        {
            try
            {
                EnsureValidToken();
                return GetDataRequest<EventAttendanceConfirmationModel>($"mobile-elearning/events/{eventId}/confirmation/{username}");
            }
            catch (Exception ex)
            {
                SendLog("Unable to set presence to event", ex);
                return new ResultData<EventAttendanceConfirmationModel>(ex.Message);
            }
        }

        /// <summary>
        /// Posts the user event model to the userevents path.
        /// </summary>
        public ResultData<bool> CreateUserEvent(UserEventModel model)
        {
            try
            {
                EnsureValidToken();
                return PostRequest<UserEventModel, ResultData<bool>>("userevents", model);
            }
            catch (Exception ex)
            {
                SendLog("Unable to create user event", ex);
                return new ResultData<bool>(ex.Message);
            }
        }

        #endregion

        #region WorkerActivity

        /// <summary>
        /// Lists the experiences of the username the caller passes.
        /// </summary>
        public MultipleResultData<ExperienceModel> GetExperiencesFromUsername(string username)
        {
            try
            {
                EnsureValidToken();
                return GetMultipleDataRequest<ExperienceModel>("mobile-dispatch/experiences/" + username);
            }
            catch (Exception ex)
            {
                SendLog("Unable to get experiences - '" + username + "'", ex);
                return new MultipleResultData<ExperienceModel>(ex.Message);
            }
        }

        #endregion

        #region Token and logs

        /// <summary>
        /// Validates the stored token and re-logs in when validation throws. It builds fresh
        /// validation parameters on every call and has no return value; callers go on to send their
        /// request whatever happens here.
        /// </summary>
        private void EnsureValidToken()
        {
            // The signing key is the ASCII bytes of this constant string. A token signed with any
            // other key fails validation and triggers re-login.
            var securityKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes("YOUR_TOKEN_SIGNING_KEY"));
            var tokenHandler = new JwtSecurityTokenHandler();
            // Issuer and audience must match these constants exactly, and an expiry is required.
            // Because ClockSkew is zero, a token is rejected at its exact expiry instant rather
            // than the default five minutes later.
            var validationParameters = new TokenValidationParameters
            {
                ValidateIssuer = true,
                ValidIssuer = "Issuer",
                ValidateAudience = true,
                ValidAudience = "Audience",
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = securityKey,
                RequireExpirationTime = true,
                ValidateLifetime = true,
                ClockSkew = TimeSpan.Zero
            };

            try
            {
                // The read lock is entered inside the try, so the finally block releases it on
                // both the valid and the re-login path.
                tokenLock.EnterReadLock();
                // The validated token output is discarded; only whether ValidateToken throws
                // matters.
                tokenHandler.ValidateToken(Token, validationParameters, out SecurityToken validatedToken);
            }
            catch (Exception)
            {
                // Any exception from validation leads here. Login runs on the App's shared client
                // with the last saved username and password and, on success, updates that client's
                // Token.
                var loginResult = App.DranoLixApiClient.Login(new User
                {
                    Username = App.GlobalOptions.LastUsername,
                    Password = App.GlobalOptions.LastPassword
                });

                // A failed re-login replaces the main page with a fresh LoginPage inside a
                // NavigationPage. The method still returns normally, so the caller's request is
                // sent anyway.
                if (loginResult.Result != Result.Success)
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            finally
            {
                tokenLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Builds an HTML body, with lines separated by br tags, holding the title, app version,
        /// last username, exception message and inner message. The inner message part is empty when
        /// there is no inner exception. The body is e-mailed through EmailHelper with a fixed
        /// subject, not sent through the API.
        /// </summary>
        private void SendLog(string title, Exception ex)
        {
            var body = "Info: " + title
                + "<br>Version: " + DependencyService.Get<IAppVersionProvider>().AppVersion
                + "<br>App.GlobalOptions.LastUsername: " + App.GlobalOptions.LastUsername
                + "<br>Message: " + ex.Message
                + "<br>InnerMessage: " + ex.InnerException?.Message;

            EmailHelper.SendEmail("Mobile - API Error", body);
        }

        #endregion
    }
}
