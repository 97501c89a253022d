/*
 * Backs the event detail page: it loads an event, works out its display state, and builds the
 * event's optional dynamic form from server JSON, merging in any answers already saved. Both
 * constructors set EventModel and call Initialize before GetDynamicForm, and that order matters
 * because GetDynamicForm reads the IsExpiredEvent flag that Initialize sets. Answer and
 * ConfirmAttendance send the form state back to the server. The two Log methods record video
 * progress through userEventLogModel, which exists only when the event has a video URL. Every API
 * result is read straight away.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels
{
    public class EventDetailViewModel : DynamicFormViewModel
    {
        private bool displayAlreadyAnswered;
        private bool displayCanChange;
        private bool displayForm;
        private EventModel eventModel;
        private bool hasImages;
        private bool isExpiredEvent;
        private int remainingPoints;
        private DateTime? responseDeadline;

        /// <summary>For video log only</summary>
        private UserEventVideoLogModel userEventLogModel;

        /// <summary>
        /// When the fetch fails, EventModel stays null, Initialize sets NotFound and returns early,
        /// and the form step is skipped.
        /// </summary>
        public EventDetailViewModel(int id)
        {
            var result = App.DranoLixApiClient.GetEvent(id);
            if (result.Result == Result.Success)
                EventModel = result.Data;

            Initialize();

            // The null-conditional comparison is false for a null model or for an id of zero or
            // less, so an event without a form never requests one.
            if (EventModel?.DynamicFormId > 0)
                GetDynamicForm(EventModel.DynamicFormId);
        }

        /// <summary>
        /// Takes an already loaded model and follows the same setup order as the id constructor. A
        /// null model gives NotFound.
        /// </summary>
        public EventDetailViewModel(EventModel model)
        {
            EventModel = model;

            Initialize();

            if (EventModel?.DynamicFormId > 0)
                GetDynamicForm(EventModel.DynamicFormId);
        }

        /// <summary>
        /// DisplayAlreadyAnswered, DisplayCanChange and DisplayForm switch the parts of the form
        /// area on and off. Their setters notify on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool DisplayAlreadyAnswered
        {
            get { return displayAlreadyAnswered; }
            set
            {
                displayAlreadyAnswered = value;
                NotifyPropertyChanged("DisplayAlreadyAnswered");
            }
        }

        public bool DisplayCanChange
        {
            get { return displayCanChange; }
            set
            {
                displayCanChange = value;
                NotifyPropertyChanged("DisplayCanChange");
            }
        }

        public bool DisplayForm
        {
            get { return displayForm; }
            set
            {
                displayForm = value;
                NotifyPropertyChanged("DisplayForm");
            }
        }

        /// <summary>
        /// EnoughPoints and HasCostPoints are plain auto-properties, so any change to them after
        /// binding raises no notification.
        /// </summary>
        public bool EnoughPoints { get; set; }

        /// <summary>
        /// Assigning the same reference raises nothing.
        /// </summary>
        public EventModel EventModel
        {
            get { return eventModel; }
            set
            {
                if (eventModel == value)
                    return;
                eventModel = value;
                NotifyPropertyChanged("EventModel");
            }
        }

        /// <summary>
        /// Joins the contact's first and last names with a space. No notification exists for this
        /// property, so its value is only current at the moment it is read.
        /// </summary>
        public string FullName
        {
            get
            {
                if (EventModel != null)
                    return eventModel.ContactFirstName + " " + eventModel.ContactLastName;

                return string.Empty;
            }
        }

        public bool HasCostPoints { get; set; }

        public bool HasImages
        {
            get { return hasImages; }
            set
            {
                hasImages = value;
                NotifyPropertyChanged("HasImages");
            }
        }

        public bool IsExpiredEvent
        {
            get { return isExpiredEvent; }
            set
            {
                isExpiredEvent = value;
                NotifyPropertyChanged("IsExpiredEvent");
            }
        }

        public INavigation Navigation { get; set; }
        /// <summary>
        /// Set only by Initialize, and it raises no change notification.
        /// </summary>
        public bool NotFound { get; set; }
        public ICommand OpenMapCommand { get; set; }
        public ICommand PhoneCallCommand { get; set; }

        public int RemainingPoints
        {
            get { return remainingPoints; }
            set
            {
                remainingPoints = value;
                NotifyPropertyChanged("RemainingPoints");
            }
        }

        public DateTime? ResponseDeadline
        {
            get { return responseDeadline; }
            set
            {
                responseDeadline = value;
                NotifyPropertyChanged("ResponseDeadline");
            }
        }

        public Command ShowImageGalleryCommand { get; set; }

        /// <summary>
        /// Before sending, this clears answer text that doesn't apply to the chosen option. It then
        /// posts the answers of all questions, in Questions order, as one JSON array.
        /// </summary>
        public bool Answer()
        {
            Questions.ForEach(q =>
            {
                switch (q.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.YesNo:
                        // The "if yes" text is kept only when the answer is true, and the "if no"
                        // text only when it is false. With no answer, both are cleared. For
                        // example, Answer=false keeps AnswerIfNo and empties AnswerIfYes.
                        if (!q.Answer.AnswerYesOrNo.Answer.HasValue || !q.Answer.AnswerYesOrNo.Answer.Value)
                            q.Answer.AnswerYesOrNo.AnswerIfYes = string.Empty;
                        if (!q.Answer.AnswerYesOrNo.Answer.HasValue || q.Answer.AnswerYesOrNo.Answer.Value)
                            q.Answer.AnswerYesOrNo.AnswerIfNo = string.Empty;
                        break;

                    case DynamicFormQuestionTypeEnum.List:
                        // Guid.Empty among the selected ids stands for the "other" choice, as in
                        // the restore step of GetDynamicForm. Without it, the free-text other
                        // answer is dropped.
                        if (q.QuestionList.ShowOtherChoice)
                        {
                            if (!q.Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
                                q.Answer.AnswerList.OtherAnswer = string.Empty;
                        }
                        break;
                }
            });
            // dynamicFormId was stored earlier by GetDynamicForm.
            var result = App.DranoLixApiClient.AnswerSurvey(dynamicFormId, JsonConvert.SerializeObject(Questions.Select(x => x.Answer)));
            // A save counts as successful when the result is Success and Data is true. After a
            // successful save, the form hides and the change option appears unless the event has
            // expired. Otherwise the form stays visible only for an unexpired event, and the
            // change option is hidden.
            DisplayForm = (result.Result == Result.Success && result.Data) ? false : !IsExpiredEvent;
            DisplayCanChange = result.Result == Result.Success && result.Data && !IsExpiredEvent;

            // Returns the server's Data flag whatever the Result was.
            return result.Data;
        }

        /// <summary>
        /// Sends the attendance choice taken from the event's confirmation question. Returns true
        /// when the event names no such question. Returns false when the question is missing from
        /// Questions, isn't yes/no, has no answer, or the call fails. Otherwise returns the
        /// server's Data.
        /// </summary>
        public bool ConfirmAttendance()
        {
            if (string.IsNullOrEmpty(EventModel.ConfirmationQuestionId))
                return true;
            // new Guid throws a FormatException when ConfirmationQuestionId isn't a valid GUID
            // string.
            var indexConfirmationQuestion = Questions.FindIndex(q => q.Id == new Guid(EventModel.ConfirmationQuestionId));
            if (indexConfirmationQuestion > -1 && Questions[indexConfirmationQuestion].QuestionYesOrNo != null)
            {
                if (Questions[indexConfirmationQuestion].Answer.AnswerYesOrNo.Answer.HasValue)
                {
                    var result = App.DranoLixApiClient.SetAttendanceConfirmation(App.CurrentUser.Username, Questions[indexConfirmationQuestion].Answer.AnswerYesOrNo.Answer.Value, EventModel.Id);
                    if (result.Result == Result.Success)
                        return result.Data;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves the playback position on leaving the page, but only for a video event and only
        /// while the stored position isn't already the full length. This keeps a video that
        /// LogEndedVideo marked as ended from being rewound: after LogEndedVideo(500),
        /// LogBackNavigation(120, 500) writes nothing. The VideoUrl check comes first, so
        /// userEventLogModel isn't read for events without video.
        /// </summary>
        internal void LogBackNavigation(long currentTicks, long totalTicks)
        {
            if (!string.IsNullOrEmpty(eventModel.VideoUrl) && userEventLogModel.ContentPosition != totalTicks)
            {
                userEventLogModel.ContentPosition = currentTicks;
                userEventLogModel.TotalContent = totalTicks;
                UpsertUserEventVideoLog();
            }
        }

        /// <summary>
        /// Marks the video as fully watched by setting position and total to the same tick count.
        /// There is no VideoUrl check here, so callers must only call it for video events, when
        /// userEventLogModel exists.
        /// </summary>
        internal void LogEndedVideo(long ticks)
        {
            userEventLogModel.ContentPosition = ticks;
            userEventLogModel.TotalContent = ticks;
            UpsertUserEventVideoLog();
        }

        /// <summary>
        /// Tells the server that the current user opened this event, and ignores the result.
        /// </summary>
        private void CreateUserEvent()
        {
            App.DranoLixApiClient.CreateUserEvent(new UserEventModel
            {
                Username = App.CurrentUser.Username,
                EventId = EventModel.Id,
            });
        }

        /// <summary>
        /// Builds Questions from the form's question JSON and gives each question an empty answer
        /// shaped for its type, then overlays any saved answers. The id is stored first so that
        /// Answer can post to it.
        /// </summary>
        private void GetDynamicForm(int id)
        {
            dynamicFormId = id;
            // When Data is null, both JSON strings are null and the method returns at the next
            // check, leaving Questions and DisplayForm untouched.
            var survey = App.DranoLixApiClient.GetDynamicForm(id).Data;
            var surveyJson = survey?.QuestionsRaw;
            var surveyAnswerJson = survey?.AnswerRaw;

            if (string.IsNullOrEmpty(surveyJson))
                return;

            var questions = JsonConvert.DeserializeObject<List<DynamicFormQuestionModel>>(surveyJson);
            questions.ForEach(x =>
            {
                x.Answer = new DynamicFormAnswerModel();
                x.Answer.QuestionId = x.Id;

                // Text answers start empty. Yes/no and list questions parse their settings from
                // ElementRaw. Scale and employee-top questions also build their item or slot
                // collections here.
                switch (x.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.Text:
                        x.Answer.AnswerText = string.Empty;
                        break;

                    case DynamicFormQuestionTypeEnum.YesNo:
                        x.Answer.AnswerYesOrNo = new DynamicFormAnswerYesOrNoModel();
                        x.QuestionYesOrNo = JsonConvert.DeserializeObject<DynamicFormQuestionYesOrNoModel>(x.ElementRaw);
                        break;

                    case DynamicFormQuestionTypeEnum.List:

                        x.QuestionList = JsonConvert.DeserializeObject<DynamicFormQuestionListModel>(x.ElementRaw);
                        x.QuestionList.Items.ForEach(i =>
                        {
                            i.ParentId = x.Id;
                        });
                        x.Answer.AnswerList = new DynamicFormAnswerListModel();
                        x.Answer.AnswerList.Ids = new List<Guid>();
                        break;

                    case DynamicFormQuestionTypeEnum.Scale:
                        x.QuestionScale = JsonConvert.DeserializeObject<DynamicFormQuestionScaleModel>(x.ElementRaw);
                        x.QuestionScale.Items = new System.Collections.ObjectModel.ObservableCollection<DynamicFormQuestionScaleItemModel>();
                        // Every item in a scale gets the same width, calculated from the range.
                        var widthDevice = CalculateWidthDevice(x.QuestionScale.MinimumValue, x.QuestionScale.MaximumValue);
                        int index = 0;
                        // One item is created for each integer from MinimumValue to MaximumValue
                        // inclusive. For example, a range of 1 to 5 gives five items with Index 0
                        // to 4 and Value 1 to 5. A minimum above the maximum leaves the list
                        // empty.
                        for (int i = x.QuestionScale.MinimumValue; i <= x.QuestionScale.MaximumValue; i++)
                        {
                            x.QuestionScale.Items.Add(new DynamicFormQuestionScaleItemModel
                            {
                                ParentId = x.Id,
                                Value = i,
                                Index = index,
                                WidthDevice = widthDevice
                            });
                            index++;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.EmployeeTop:
                        // The employee list is fetched once. Later employee-top questions reuse
                        // it, and the saved-answer step below looks up names in it.
                        if (users == null || users.Count == 0)
                            users = App.DranoLixApiClient.GetAllEmployeesForDynamicForm().Data.ToList();
                        x.QuestionEmployeeTop = JsonConvert.DeserializeObject<DynamicFormQuestionEmployeeTopModel>(x.ElementRaw);
                        x.Answer.AnswerEmployeeTop = new DynamicFormAnswerEmployeeTopModel
                        {
                            EmployeeTops = new List<DynamicFormEmployeeTopModel>()
                        };
                        // Creates Quantity empty ranking slots at positions 1 to Quantity, so a
                        // Quantity of 3 gives positions 1, 2 and 3.
                        for (int i = 1; i <= x.QuestionEmployeeTop.Quantity; i++)
                        {
                            x.Answer.AnswerEmployeeTop.EmployeeTops.Add(new DynamicFormEmployeeTopModel
                            {
                                Position = i,
                                Username = string.Empty,
                                ParentId = x.Id,
                                CompleteName = string.Empty
                            });
                        }
                        break;
                }
            });

            // IsExpiredEvent must already have been set by Initialize at this point.
            Questions = questions;
            DisplayForm = !IsExpiredEvent;

            // With no saved answers, the form stays visible for an unexpired event.
            if (string.IsNullOrEmpty(surveyAnswerJson))
                return;

            var answers = JsonConvert.DeserializeObject<List<DynamicFormAnswerModel>>(surveyAnswerJson);
            // Any saved answer counts as already answered. In that case the form is hidden and the
            // change option is shown, the latter only while the event hasn't expired.
            DisplayAlreadyAnswered = answers.Count > 0;
            DisplayForm = !DisplayAlreadyAnswered && !IsExpiredEvent;
            DisplayCanChange = DisplayAlreadyAnswered && !IsExpiredEvent;
            
            answers.ForEach(x =>
            {
                // Saved answers whose question id isn't in the current form are skipped.
                var index = Questions.FindIndex(q => q.Id == x.QuestionId);
                if (index == -1)
                    return;

                var question = Questions[index];
                switch (question.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.Text:
                        question.Answer.AnswerText = x.AnswerText;
                        break;

                    // Restores which of yes or no is checked and enables only the chosen side's
                    // text box, and only if the question allows text for that side. With no saved
                    // choice, the flags keep their parsed values.
                    case DynamicFormQuestionTypeEnum.YesNo:
                        question.Answer.AnswerYesOrNo = x.AnswerYesOrNo;
                        if (question.Answer.AnswerYesOrNo.Answer.HasValue)
                        {
                            if (question.Answer.AnswerYesOrNo.Answer.Value)
                            {
                                question.QuestionYesOrNo.IsEnabledTextNo = false;
                                question.QuestionYesOrNo.IsYesChecked = true;
                                question.QuestionYesOrNo.IsNoChecked = false;
                                if (question.QuestionYesOrNo.AddTextIfYes)
                                    question.QuestionYesOrNo.IsEnabledTextYes = true;
                            }
                            else
                            {
                                question.QuestionYesOrNo.IsEnabledTextYes = false;
                                question.QuestionYesOrNo.IsYesChecked = false;
                                question.QuestionYesOrNo.IsNoChecked = true;
                                if (question.QuestionYesOrNo.AddTextIfNo)
                                    question.QuestionYesOrNo.IsEnabledTextNo = true;
                            }
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.List:
                        question.Answer.AnswerList = x.AnswerList;
                        // Items are matched by comparing GUIDs as strings. Guid.Empty among the
                        // ids checks the "other" option and enables its text.
                        if (question.Answer.AnswerList.Ids?.Count > 0)
                        {
                            question.QuestionList.Items.ForEach(i =>
                            {
                                if (question.Answer.AnswerList.Ids.Exists(ex => ex.ToString() == i.Id.ToString()))
                                    i.IsChecked = true;
                            });
                            question.QuestionList.IsChecked = question.QuestionList.IsTextEnabled = question.Answer.AnswerList.Ids.Exists(@in => @in.ToString() == Guid.Empty.ToString());
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.Scale:
                        question.Answer.AnswerScale = x.AnswerScale;
                        if (question.Answer.AnswerScale.HasValue)
                        {
                            // Selects the scale item whose Value equals the saved number. A number
                            // outside the current range selects nothing.
                            var itemIndex = question.QuestionScale.Items.ToList().FindIndex(i => i.Value == question.Answer.AnswerScale);
                            if (itemIndex > -1)
                                question.QuestionScale.Items[itemIndex].IsSelected = true;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.EmployeeTop:
                        question.Answer.AnswerEmployeeTop = x.AnswerEmployeeTop;
                        // Saved slots carry only usernames, so each display name is filled in from
                        // the fetched employee list and left blank when the user isn't found.
                        question.Answer.AnswerEmployeeTop.EmployeeTops.ForEach(t => 
                        {
                            t.CompleteName = users.FirstOrDefault(u => u.Username == t.Username)?.CompleteName ?? string.Empty;
                            t.ParentId = question.Id;
                        });
                        break;
                }
                Questions[index] = question;
            });
        }

        /// <summary>
        /// Wires up the commands and sets NotFound. For an event that was found, it also works out
        /// the expiry and image flags, logs the view with the server, and starts a video log for
        /// video events.
        /// </summary>
        private void Initialize()
        {
            OpenMapCommand = new Command(MapClicked);
            PhoneCallCommand = new Command(PhoneCall.PhoneCallClicked);
            NotFound = EventModel == null;
            if (NotFound)
                return;
            // An event is expired only when a deadline exists and has passed in local time, so an
            // event with no deadline never expires.
            IsExpiredEvent = (eventModel.ResponseDeadline != null && eventModel.ResponseDeadline < DateTime.Now);
            // A missing deadline is replaced on the model with DateTime.MinValue, so the Value
            // read below can't throw. IsExpiredEvent was computed before this, so the substitute
            // date doesn't mark the event as expired.
            var responseDeadline = eventModel.ResponseDeadline.GetValueOrDefault(DateTime.MinValue);
            if (eventModel.ResponseDeadline == null)
            {
                eventModel.ResponseDeadline = responseDeadline;
            }
            HasImages = eventModel.Images != null && eventModel.Images.Count > 0;
            ResponseDeadline = eventModel.ResponseDeadline.Value;

            CreateUserEvent();

            // Each page instance gets a new ContextId, and the log is upserted at position 0
            // straight away.
            if (!string.IsNullOrEmpty(EventModel.VideoUrl))
            {
                userEventLogModel = new UserEventVideoLogModel()
                {
                    EventId = EventModel.Id,
                    ContentPosition = 0,
                    Username = App.CurrentUser.Username,
                    TotalContent = 0,
                    ContextId = Guid.NewGuid()
                };
                UpsertUserEventVideoLog();
            }
        }

        /// <summary>
        /// Expects the view model itself as the command parameter. Any other parameter, or an event
        /// without a zip code, does nothing. Opens directions to the street, city and zip on iOS or
        /// Android, and does nothing on other platforms.
        /// </summary>
        private async void MapClicked(object obj)
        {
            var vm = obj as EventDetailViewModel;
            if (vm is null)
                return;

            if (string.IsNullOrEmpty(vm.eventModel.ZipCode))
                return;

            var address = vm.eventModel.Street + ", " + vm.eventModel.City + ", " + vm.eventModel.ZipCode;
            if (Device.RuntimePlatform == "iOS")
                await Launcher.OpenAsync("http://maps.apple.com/?daddr=" + address);
            else if (Device.RuntimePlatform == "Android")
                await Launcher.OpenAsync("http://maps.google.com/?daddr=" + address);
        }

        /// <summary>
        /// Sends userEventLogModel as it currently stands, so callers set its position fields
        /// first.
        /// </summary>
        private void UpsertUserEventVideoLog()
        {
            App.DranoLixApiClient.UpsertUserEventVideoLog(userEventLogModel);
        }
    }
}
