/*
 * Backs a time-clock screen: it records punches in and out through App.DranoLixApiClient, keeps
 * the day's time slots and the user's project list, and collects follow-up answers (break count,
 * lunch, parking photo and amount) that are sent afterward. Every state change goes through a
 * property setter that calls NotifyPropertyChanged, so bound views update. IsSiteMode, fixed in
 * the constructor, switches between two rule sets for project selection, answer validation and the
 * punch limit. A typical flow is Refresh to load punches and the current week, Punch to record a
 * punch and possibly open the question popup, the SetInfo and parking methods to fill the answers,
 * and SavePunchInfo to send and clear them. Weekly hours come from SetWeek, which builds a
 * seven-day list for the chosen Sunday.
 */
using FFImageLoading;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PunchViewModel : BaseViewModel
    {
        /// <summary>
        /// Sunday of the week containing today, set once by SetWeeks; Refresh always reloads this
        /// week rather than the one held in SundayDate.
        /// </summary>
        private DateTime currentSundayDate;
        private bool displayQuestionsPopup;
        private bool hasCameraPermission;
        private bool hasReadMediaImages;
        private int headerCount;
        private List<HoursWorkedConfirmationFactoryModel> hoursWorkedConfirmations;
        private List<SolvafenProjectInfosModel> solvafenProjects;
        private InfoAfterPunchOutModel infoAfterPunchOut;
        private bool isMaximumPunchReached;
        private bool isParkingImageVisible;
        private bool isSaveButtonVisible;
        private bool isSiteMode;
        private string projectText;
        private PunchModel punchModel;
        private int? selectedSolvafenId;
        private string selectedProjectCode;
        private DateTime sundayDate;
        private bool updateInfoMode;
        private string weekText;
        private string weekWorkedTimeFormatted;

        public PunchViewModel()
        {
            // JobCategoryId 3 switches on site mode; HeaderCount is derived from it, so IsSiteMode
            // must be assigned first.
            IsSiteMode = App.CurrentUser.JobCategoryId == 3;
            HeaderCount = IsSiteMode ? 1 : 2;
            // Start with an empty model and empty lists so bindings have non-null values before
            // Refresh loads server data.
            PunchModel = new PunchModel();
            HoursWorkedConfirmations = new List<HoursWorkedConfirmationFactoryModel>();
            SolvafenProjects = new List<SolvafenProjectInfosModel>();
            // Fills Weeks and currentSundayDate but loads no hours; SundayDate keeps its default
            // until SetWeek or Refresh runs.
            SetWeeks();
        }

        public ICommand AcceptCommand { get; set; }

        public ICommand DeclineCommand { get; set; }

        public bool DisplayQuestionsPopup
        {
            get { return displayQuestionsPopup; }
            set
            {
                displayQuestionsPopup = value;
                NotifyPropertyChanged(nameof(DisplayQuestionsPopup));
            }
        }

        public bool HasCameraPermission
        {
            get { return hasCameraPermission; }
            set
            {
                hasCameraPermission = value;
                NotifyPropertyChanged(nameof(HasCameraPermission));
            }
        }

        public bool HasReadMediaImagesPermission
        {
            get { return hasReadMediaImages; }
            set
            {
                hasReadMediaImages = value;
                NotifyPropertyChanged(nameof(HasReadMediaImagesPermission));
            }
        }

        public int HeaderCount
        {
            get { return headerCount; }
            set
            {
                headerCount = value;
                NotifyPropertyChanged(nameof(HeaderCount));
            }
        }

        public List<HoursWorkedConfirmationFactoryModel> HoursWorkedConfirmations
        {
            get { return hoursWorkedConfirmations; }
            set
            {
                hoursWorkedConfirmations = value;
                NotifyPropertyChanged(nameof(HoursWorkedConfirmations));
            }
        }

        public List<SolvafenProjectInfosModel> SolvafenProjects
        {
            get { return solvafenProjects; }
            set
            {
                solvafenProjects = value;
                NotifyPropertyChanged(nameof(SolvafenProjects));
            }
        }

        public InfoAfterPunchOutModel InfoAfterPunchOut
        {
            get { return infoAfterPunchOut; }
            set
            {
                infoAfterPunchOut = value;
                NotifyPropertyChanged(nameof(InfoAfterPunchOut));
            }
        }

        /// <summary>
        /// Checked by SetPunch: while true, reloads are skipped so InfoAfterPunchOut is not
        /// replaced in the middle of an edit.
        /// </summary>
        public bool IsManagingPhoto { get; set; }

        public bool IsMaximumPunchReached
        {
            get { return isMaximumPunchReached; }
            set
            {
                isMaximumPunchReached = value;
                NotifyPropertyChanged(nameof(IsMaximumPunchReached));
            }
        }

        public bool IsParkingImageVisible
        {
            get { return isParkingImageVisible; }
            set
            {
                isParkingImageVisible = value;
                NotifyPropertyChanged(nameof(IsParkingImageVisible));
            }
        }

        public bool IsSaveButtonVisible
        {
            get { return isSaveButtonVisible; }
            set
            {
                isSaveButtonVisible = value;
                NotifyPropertyChanged(nameof(IsSaveButtonVisible));
            }
        }

        public bool IsSiteMode
        {
            get { return isSiteMode; }
            set
            {
                isSiteMode = value;
                NotifyPropertyChanged(nameof(IsSiteMode));
            }
        }

        public string ProjectText
        {
            get { return projectText; }
            set
            {
                projectText = value;
                NotifyPropertyChanged(nameof(ProjectText));
            }
        }

        public PunchModel PunchModel
        {
            get { return punchModel; }
            set
            {
                punchModel = value;
                // Every assignment recomputes the model's total worked time, so assigning null
                // throws here.
                punchModel.CalculateTotalWorkedTime();
                NotifyPropertyChanged(nameof(PunchModel));
            }
        }

        public int? SelectedSolvafenId
        {
            get { return selectedSolvafenId; }
            set
            {
                selectedSolvafenId = value;
                NotifyPropertyChanged(nameof(SelectedSolvafenId));
            }
        }

        public string SelectedProjectCode
        {
            get { return selectedProjectCode; }
            set
            {
                selectedProjectCode = value;
                NotifyPropertyChanged(nameof(SelectedProjectCode));
            }
        }

        public DateTime SundayDate
        {
            get { return sundayDate; }
            set
            {
                sundayDate = value;
                NotifyPropertyChanged(nameof(SundayDate));
            }
        }

        public bool UpdateInfoMode
        {
            get { return updateInfoMode; }
            set
            {
                updateInfoMode = value;
                NotifyPropertyChanged(nameof(UpdateInfoMode));
            }
        }

        public List<WeekModel> Weeks { get; set; }

        public string WeekText
        {
            get { return weekText; }
            set
            {
                weekText = value;
                NotifyPropertyChanged(nameof(WeekText));
            }
        }

        public string WeekWorkedTimeFormatted
        {
            get { return weekWorkedTimeFormatted; }
            set
            {
                weekWorkedTimeFormatted = value;
                NotifyPropertyChanged(nameof(WeekWorkedTimeFormatted));
            }
        }

        /// <summary>
        /// Clears the photo and amount together and revalidates; with neither present, the
        /// site-mode parking rule in SetInfoIsValid is satisfied again. InfoAfterPunchOut must not
        /// be null.
        /// </summary>
        public void DeleteParkingImage()
        {
            InfoAfterPunchOut.ParkingImage = null;
            InfoAfterPunchOut.ParkingImageSource = null;
            InfoAfterPunchOut.HasParkingImage = false;
            InfoAfterPunchOut.ParkingAmountStr = string.Empty;
            InfoAfterPunchOut.ParkingAmount = null;
            SetInfoIsValid();
        }

        /// <summary>
        /// Reports every outcome, including a declined policy, through Status instead of throwing;
        /// coordinates are filled only when a fix is obtained.
        /// </summary>
        public async Task<LocationModel> GetCurrentLocation(bool hasDeclinePolicy)
        {
            LocationModel locationModel = new LocationModel();

            // A declined policy skips the platform request entirely and returns without
            // coordinates.
            if (hasDeclinePolicy)
            {
                locationModel.Status = LocationStatusEnum.DeclinePolicy;
                return locationModel;
            }

            try
            {
                // Best accuracy with a two-second timeout bounds how long a punch waits for a fix.
                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(2));
                Location location = await Geolocation.GetLocationAsync(request);

                // A null result is reported as Undefined, the same status as an unexpected
                // exception.
                if (location != null)
                {
                    locationModel.Accuracy = location.Accuracy;
                    locationModel.Latitude = location.Latitude;
                    locationModel.Longitude = location.Longitude;
                    // A location from a mock provider keeps its coordinates but is flagged Spoofed
                    // instead of Ok.
                    locationModel.Status = location.IsFromMockProvider ? LocationStatusEnum.Spoofed : LocationStatusEnum.Ok;
                }
                else
                {
                    locationModel.Status = LocationStatusEnum.Undefined;
                }
            }
            catch (FeatureNotSupportedException)
            {
                locationModel.Status = LocationStatusEnum.FeatureNotSupported;
            }
            catch (FeatureNotEnabledException)
            {
                locationModel.Status = LocationStatusEnum.FeatureNotEnabled;
            }
            catch (PermissionException)
            {
                locationModel.Status = LocationStatusEnum.NoPermission;
            }
            catch (Exception)
            {
                locationModel.Status = LocationStatusEnum.Undefined;
            }

            return locationModel;
        }

        /// <summary>
        /// Loads the stored answers for one project entry, then derives the display fields from
        /// them: the image flag, the amount text and the image source.
        /// </summary>
        public void GetInfoAfterPunchOut(int solvafenId)
        {
            InfoAfterPunchOut = App.DranoLixApiClient.GetInfoAfterPunch(solvafenId).Data;
            InfoAfterPunchOut.HasParkingImage = InfoAfterPunchOut.ParkingImage != null && InfoAfterPunchOut.ParkingImage.Length != 0;
            // Amount text uses two decimals and invariant culture, e.g. 12.5 becomes "12.50"
            // whatever the device locale; no amount gives an empty string.
            string parkingAmountStr = !InfoAfterPunchOut.ParkingAmount.HasValue ? string.Empty : InfoAfterPunchOut.ParkingAmount.Value.ToString("F2", CultureInfo.InvariantCulture);
            InfoAfterPunchOut.ParkingAmountStr = InfoAfterPunchOut.ParkingAmountStr = parkingAmountStr;
            // The stream lambda reads InfoAfterPunchOut.ParkingImage when the image is loaded, not
            // now; an empty array counts as no image.
            InfoAfterPunchOut.ParkingImageSource = InfoAfterPunchOut.ParkingImage != null && InfoAfterPunchOut.ParkingImage.Length != 0 ?
                ImageSource.FromStream(() => new MemoryStream(InfoAfterPunchOut.ParkingImage)) : null;
            SetInfoIsValid();
        }

        /// <summary>
        /// True when nothing is pending: no answer model at all, or one whose SolvafenId is 0.
        /// </summary>
        public bool IsInfosSaved()
        {
            return InfoAfterPunchOut == null || InfoAfterPunchOut.SolvafenId == 0;
        }

        /// <summary>
        /// Sends one punch and updates state from the reply. Location is awaited before the API
        /// call, and the punch limit is recomputed whether or not the call succeeded.
        /// </summary>
        public async Task Punch(bool isIn, DateTime time, bool hasDeclinePolicy)
        {            
            PunchRequest request = new PunchRequest();
            request.Username = App.CurrentUser.Username;
            request.IsIn = isIn;
            int index = -1;
            // index stays -1 when nothing is selected or the selected id is not in
            // SolvafenProjects; the request then carries no project and no answer model is created
            // afterward.
            if (SelectedSolvafenId.HasValue)
            {
                index = SolvafenProjects.FindIndex(x => x.SolvafenId == SelectedSolvafenId);
                if (index > -1)
                {
                    // Only site mode sends the project code; both modes send the id.
                    if (IsSiteMode)
                        request.ProjectCode = SolvafenProjects[index].ProjectCode;

                    request.SolvafenId = SolvafenProjects[index].SolvafenId;
                }
            }

            request.Location = await GetCurrentLocation(hasDeclinePolicy);
            var isInfoSavingOk = false;
            var data = App.DranoLixApiClient.Punch(request);
            if (data.Result == Result.Success)
            {
                PunchModel = data.Data;
                // When the reply shows the user is now in on a known project, a fresh answer model
                // in InProgress status is prepared, carrying that project's existing remarks.
                if (PunchModel.CurrentIsIn && index > -1)
                {
                    InfoAfterPunchOut = new InfoAfterPunchOutModel()
                    {
                        SolvafenId = SolvafenProjects[index].SolvafenId,
                        Remarks = SolvafenProjects[index].Remarks,
                        SolvafenStatus = ApprobationStatusEnum.InProgress
                    };
                    SetInfoIsValid();
                    isInfoSavingOk = true;
                }

                // Site mode re-derives the selected project from the open time slots in the new
                // PunchModel.
                if (IsSiteMode)
                {
                    SetSelectedSolvafenProject();
                }
            }
            else
            {
                // Data may be null on failure; a null code falls through to the generic
                // internal-error alert.
                var punchErrorCode = data.Data?.PunchErrorCodeEnum;
                switch (punchErrorCode)
                {
                    case PunchErrorCodeEnum.MinimumInterval:
                        Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, 
                            Properties.Resources.PunchMinimumInterval, 
                            Properties.Resources.Ok);

                        break;
                    case PunchErrorCodeEnum.InvalidData:
                        Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                            Properties.Resources.PunchInvalidData,
                            Properties.Resources.Ok);
                        // Invalid data also reloads punches and the current week from the server.
                        Refresh();
                        break;
                    default:
                        Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, 
                            Properties.Resources.PunchInternalError, 
                            Properties.Resources.Ok);
                        break;
                }
            }

            // Runs after both branches, so the limit reflects whatever PunchModel now holds.
            SetIsMaximumPunchReached();

            // Opens the questions popup in add mode, so SavePunchInfo will call
            // AddInfoAfterPunchOut.
            if (isInfoSavingOk)
            {
                DisplayQuestionsPopup = true;
                IsSaveButtonVisible = true;
                UpdateInfoMode = false;
            }
        }

        /// <summary>
        /// Reloads punch state, then the hours of the current week; the shown week always returns
        /// to currentSundayDate.
        /// </summary>
        public void Refresh()
        {
            SetPunch();
            SetWeek(currentSundayDate);
        }

        /// <summary>
        /// Clears both parking fields and revalidates; the amount text is left null, where
        /// DeleteParkingImage leaves it empty.
        /// </summary>
        public void ResetParking()
        {
            InfoAfterPunchOut.ParkingAmount = null;
            InfoAfterPunchOut.ParkingAmountStr = null;
            InfoAfterPunchOut.ParkingImage = null;
            InfoAfterPunchOut.ParkingImageSource = null;
            InfoAfterPunchOut.HasParkingImage = false;
            SetInfoIsValid();
        }

        /// <summary>
        /// Sends the answers only when a model with a non-zero SolvafenId is present and valid;
        /// otherwise it returns leaving the model and popup unchanged.
        /// </summary>
        public void SavePunchInfo()
        {
            if (InfoAfterPunchOut == null || InfoAfterPunchOut.SolvafenId == 0 || !InfoAfterPunchOut.IsValid)
                return;

            ResultData<bool> data;
            // UpdateInfoMode picks between editing existing answers and adding new ones.
            if (UpdateInfoMode)
            {
                data = App.DranoLixApiClient.UpdateInfoAfterPunchOut(InfoAfterPunchOut);
            }
            else
            {
                data = App.DranoLixApiClient.AddInfoAfterPunchOut(InfoAfterPunchOut);
            }

            if (data.Result == Result.Success)
            {
                // On success the saved remarks are copied into the cached project, so the list
                // matches what was saved until the next reload.
                var index = SolvafenProjects.FindIndex(y => y.SolvafenId == InfoAfterPunchOut.SolvafenId);
                if (index > -1)
                    SolvafenProjects[index].Remarks = InfoAfterPunchOut.Remarks;
            }
            else
            {
                Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                    Properties.Resources.InfoInternalError,
                    Properties.Resources.Ok);
            }

            // The model is dropped and the popup hidden even when the call failed; the user sees
            // only the alert.
            InfoAfterPunchOut = null;
            DisplayQuestionsPopup = false;
        }

        /// <summary>
        /// Selects a project by id; an unknown id leaves the current selection unchanged.
        /// </summary>
        public void SetSolvafenProject(int solvafenId)
        {
            var index = SolvafenProjects.FindIndex(x => x.SolvafenId == solvafenId);
            if (index > -1)
            {
                SelectedSolvafenId = SolvafenProjects[index].SolvafenId;
                SelectedProjectCode = SolvafenProjects[index].ProjectCode;
                ProjectText = SolvafenProjects[index].CompleteProjectInfos;
            }
        }

        public void SetInfoBreak(int breakTakenCount)
        {
            InfoAfterPunchOut.BreakTakenCount = breakTakenCount;
            SetInfoIsValid();
        }

        /// <summary>
        /// Outside site mode answers are always valid. In site mode break count and lunch must both
        /// be answered, and a photo must be present exactly when the amount is above zero: photo
        /// with amount 15 is valid, photo with amount 0 or null is not, no photo with amount 5 is
        /// not, and no photo with no amount is valid.
        /// </summary>
        public void SetInfoIsValid()
        {
            InfoAfterPunchOut.IsValid = IsSiteMode ?
                InfoAfterPunchOut.BreakTakenCount != null && 
                InfoAfterPunchOut.LunchTaken != null && 
                (InfoAfterPunchOut.ParkingImage != null && InfoAfterPunchOut.ParkingImage.Length != 0) == 
                    (InfoAfterPunchOut.ParkingAmount.GetValueOrDefault() > 0) : 
                true;
        }

        public void SetInfoLunch(bool lunchTaken)
        {
            InfoAfterPunchOut.LunchTaken = lunchTaken;
            SetInfoIsValid();
        }

        /// <summary>
        /// Copies the photo into ParkingImage bytes, while the image source reopens the photo's own
        /// stream each time it is loaded.
        /// </summary>
        public async Task SetParkingImageAsync(MediaFile photo)
        {
            MemoryStream stream = new MemoryStream();
            await photo.GetStream().CopyToAsync(stream);
            InfoAfterPunchOut.ParkingImage = stream.ToArray();
            InfoAfterPunchOut.ParkingImageSource = ImageSource.FromStream(() =>
            {
                return photo.GetStream();
            });

            // In update mode the image flag and visibility are left as they were; validity is
            // recomputed in both modes.
            if (!UpdateInfoMode)
            {
                InfoAfterPunchOut.HasParkingImage = true;
                IsParkingImageVisible = true;
            }

            SetInfoIsValid();
        }

        /// <summary>
        /// Resizes the photo through CameraHelper before storing it; the image source wraps the
        /// same byte array in a new stream on every load, so it can be read more than once.
        /// </summary>
        public async Task SetParkingImageAsync(FileResult photo)
        {
            var stream = await CameraHelper.ResizeImageToSmall(photo);

            var imageBytes = stream.ToByteArray();
            InfoAfterPunchOut.ParkingImage = imageBytes;
            InfoAfterPunchOut.ParkingImageSource = ImageSource.FromStream(() =>
            {
                return new MemoryStream(imageBytes);
            });

            if (!UpdateInfoMode)
            {
                InfoAfterPunchOut.HasParkingImage = true;
                IsParkingImageVisible = true;
            }

            SetInfoIsValid();
        }

        /// <summary>
        /// SundayDate must be set first because SetHoursWorkedConfirmations reads it.
        /// </summary>
        public void SetWeek(DateTime newSundayDate)
        {
            SundayDate = newSundayDate;
            SetHoursWorkedConfirmations();
        }

        /// <summary>
        /// The culture's month-day pattern plus the year on each side, so a week crossing the new
        /// year shows both years.
        /// </summary>
        private string GetFormattedWeekText(DateTime sunday, DateTime saturday)
        {
            return $@"{sunday.ToString("M", Properties.Resources.Culture)} {sunday:yyyy} - {saturday.ToString("M", Properties.Resources.Culture)} {saturday:yyyy}";
        }

        /// <summary>
        /// Produces seven entries, Sunday to Saturday, using server rows whose DateKey matches and
        /// zero-hour placeholders for the other days.
        /// </summary>
        private void SetHoursWorkedConfirmations()
        {
            DateTime saturdayDate = SundayDate.AddDays(6);
            WeekText = GetFormattedWeekText(SundayDate, saturdayDate);
            // One call fetches the whole week, keyed by the Sunday's date key; days are then
            // matched locally.
            var data = App.DranoLixApiClient.GetFactoryHoursWorkedForEmployeeWeek(DateTimeHelper.ConvertToDateKey(SundayDate)).Data.ToList();
            List<HoursWorkedConfirmationFactoryModel> hoursWorkedConfirmations = new List<HoursWorkedConfirmationFactoryModel>();

            for (DateTime date = SundayDate; date <= saturdayDate; date = date.AddDays(1))
            {
                DayOfWeek day = date.DayOfWeek;
                var dateKey = DateTimeHelper.ConvertToDateKey(date);
                HoursWorkedConfirmationFactoryModel hoursWorked = data.FirstOrDefault(x => x.DateKey == dateKey);
                if (hoursWorked != null && hoursWorked.DateKey == dateKey)
                {
                    // Day names come from resource keys by day number, e.g. Sunday reads
                    // DayOfWeek0 and Saturday DayOfWeek6.
                    hoursWorked.DayName = Properties.Resources.ResourceManager.GetString($"DayOfWeek{(int)day}", Properties.Resources.Culture);
                    hoursWorkedConfirmations.Add(hoursWorked);
                }
                else
                {
                    hoursWorkedConfirmations.Add(new HoursWorkedConfirmationFactoryModel()
                    {
                        DateKey = dateKey,
                        DayName = Properties.Resources.ResourceManager.GetString($"DayOfWeek{(int)day}", Properties.Resources.Culture),
                        WorkedTime = 0
                    });
                }
            }

            HoursWorkedConfirmations = hoursWorkedConfirmations;
            var weekTotalHoursWorked = HoursWorkedConfirmations.Sum(x => x.WorkedTime);
            // A week with no recorded time shows a dash instead of a zero duration.
            WeekWorkedTimeFormatted = weekTotalHoursWorked > 0 ? DateTimeHelper.ConvertDecimalToString(weekTotalHoursWorked) : "-";
        }        

        /// <summary>
        /// In site mode with projects, the limit is reached once every project appears in some time
        /// slot; with no projects, TrueForAll would return true on the empty list, so the rule
        /// becomes exactly one slot that has ended. Generic mode allows four slots and is full when
        /// the fourth has ended.
        /// </summary>
        private void SetIsMaximumPunchReached()
        {
            if (IsSiteMode)
            {
                if (SolvafenProjects.Count == 0)
                {
                    IsMaximumPunchReached = PunchModel.TimeSlots.Count == 1 && PunchModel.TimeSlots[0].End.HasValue;
                    return;
                }

                IsMaximumPunchReached = SolvafenProjects.TrueForAll(x => PunchModel.TimeSlots.Any(y => y.SolvafenId == x.SolvafenId));
                return;
            }

            //For generic mode
            IsMaximumPunchReached = PunchModel.TimeSlots.Count == 4 && PunchModel.TimeSlots[3].End.HasValue;
        }

        /// <summary>
        /// Reloads punches and projects, selects the project, and decides whether unanswered
        /// questions remain: InfoAfterPunchOut is kept or created for the first pending project,
        /// otherwise cleared, and the popup follows that result.
        /// </summary>
        private void SetPunch()
        {
            // While a photo is being managed nothing is reloaded, so the answers being edited are
            // kept.
            if (IsManagingPhoto)
                return;

            PunchModel = App.DranoLixApiClient.GetPunchInfo().Data;
            SolvafenProjects = App.DranoLixApiClient.GetUserSolvafenProjects().Data.ToList();
            bool punchInfoSet = false;
            if (IsSiteMode)
            {
                HasCameraPermission = true;
                SetSelectedSolvafenProject();
                //For site mode
                if (PunchModel.CurrentIsIn)
                {
                    // A project is pending when its Remarks are still null; the first time slot
                    // pointing at such a project wins.
                    if (PunchModel.TimeSlots?.Count > 0 && SolvafenProjects?.Count > 0)
                    {
                        var index = -1;
                        foreach (var timeSlot in PunchModel.TimeSlots)
                        {
                            index = SolvafenProjects.FindIndex(x => x.SolvafenId == timeSlot.SolvafenId);
                            if (index > -1 && SolvafenProjects[index].Remarks == null)
                            {
                                // An existing model for the same project is kept so answers
                                // already entered are not lost.
                                if (InfoAfterPunchOut == null || InfoAfterPunchOut.SolvafenId != SolvafenProjects[index].SolvafenId)
                                {
                                    InfoAfterPunchOut = new InfoAfterPunchOutModel()
                                    {
                                        SolvafenId = SolvafenProjects[index].SolvafenId
                                    };
                                }

                                SetInfoIsValid();
                                punchInfoSet = true;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                //For generic mode
                SetSelectedSolvafenId();
                // SelectedSolvafenId has a value here only when exactly one project exists, so
                // SolvafenProjects[0] below is that project.
                if (PunchModel.CurrentIsIn && SelectedSolvafenId.HasValue)
                {
                    if (PunchModel.TimeSlots?.Count > 0 && SolvafenProjects[0].Remarks == null)
                    {
                        if (InfoAfterPunchOut == null || InfoAfterPunchOut.SolvafenId != SelectedSolvafenId.Value)
                        {
                            InfoAfterPunchOut = new InfoAfterPunchOutModel()
                            {
                                SolvafenId = SelectedSolvafenId.Value
                            };
                        }

                        SetInfoIsValid();
                        punchInfoSet = true;
                    }
                }
            }

            // With no pending project any leftover model is discarded and the popup closed.
            if (!punchInfoSet && InfoAfterPunchOut != null)
                InfoAfterPunchOut = null;

            DisplayQuestionsPopup = punchInfoSet;
            SetIsMaximumPunchReached();
        }

        /// <summary>
        /// Generic mode selects a project automatically only when exactly one exists; zero or
        /// several leave no selection.
        /// </summary>
        private void SetSelectedSolvafenId()
        {
            if (SolvafenProjects != null && SolvafenProjects.Count == 1)
                SelectedSolvafenId = SolvafenProjects[0].SolvafenId;
            else
                SelectedSolvafenId = null;
        }

        /// <summary>
        /// Exactly one open slot (started, not ended) fixes the selection to its project; with none
        /// or several open, a lone project is chosen, and otherwise ChooseProject is shown with
        /// nothing selected.
        /// </summary>
        private void SetSelectedSolvafenProject()
        {
            if (SolvafenProjects != null && SolvafenProjects.Count > 0)
            {
                var currentTimeSlots = PunchModel.TimeSlots.ToList().FindAll(x => x.Start != null && x.End == null);
                if (currentTimeSlots == null || (currentTimeSlots != null && (currentTimeSlots.Count == 0 || currentTimeSlots.Count > 1)))
                {
                    if (SolvafenProjects.Count == 1)
                    {
                        ProjectText = SolvafenProjects[0].CompleteProjectInfos ?? Properties.Resources.ChooseProject;
                        SelectedProjectCode = SolvafenProjects[0].ProjectCode;
                        SelectedSolvafenId = SolvafenProjects[0].SolvafenId;
                    }
                    else
                    {
                        ProjectText = Properties.Resources.ChooseProject;
                        SelectedProjectCode = string.Empty;
                        SelectedSolvafenId = null;
                    }
                }
                else
                {
                    // ProjectText is looked up by project code and falls back to empty when the
                    // code is not in the list.
                    ProjectText = SolvafenProjects.Find(x => x.ProjectCode == currentTimeSlots[0].ProjectCode)?.CompleteProjectInfos ?? string.Empty;
                    SelectedProjectCode = currentTimeSlots[0].ProjectCode;
                    SelectedSolvafenId = currentTimeSlots[0].SolvafenId;
                }
            }
            else
            {
                ProjectText = string.Empty;
                SelectedProjectCode = string.Empty;
                SelectedSolvafenId = null;
            }
        }

        /// <summary>
        /// Builds the week picker list newest first, from next week back to the week containing the
        /// date 365 days ago; if the helper returns Sundays, that is next week, this week and 53
        /// earlier ones.
        /// </summary>
        private void SetWeeks()
        {
            currentSundayDate = DateTimeHelper.GetFirstDateOfWeekFromDate(DateTime.Now);
            Weeks = new List<WeekModel>();
            var oldestSundayDate = DateTimeHelper.GetFirstDateOfWeekFromDate(currentSundayDate.AddDays(-365));
            for (DateTime sundayDate = currentSundayDate.AddDays(7); sundayDate >= oldestSundayDate; sundayDate = sundayDate.AddDays(-7))
            {
                var saturdayDate = sundayDate.AddDays(6);
                Weeks.Add(new WeekModel()
                {
                    SundayDate = sundayDate,
                    Text = GetFormattedWeekText(sundayDate, saturdayDate)
                });
            }
        }
    }
}
