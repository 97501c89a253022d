/*
 * Drives the time-punch screen: it forwards taps to a PunchViewModel that is also its binding
 * context, and runs the popups for the location privacy policy, project choice, week choice and
 * post-punch questions. A punch-in or punch-out tap records the direction in currentIsIn, passes
 * through CheckPolicy (which may first show the policy popup), and ends in Punch, which applies
 * the slot rules before calling the view model. Most handlers share the isTapped flag to ignore
 * repeated taps while one action runs. The parking photo flow goes from a permission check to the
 * camera or gallery, then a content check, then SetParkingImageAsync, with IsManagingPhoto set for
 * the whole flow.
 */
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Enums;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.MaskedEdit;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Punch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PunchView : PancakeView
    {
        /// <summary>
        /// Created with the view and used as its BindingContext, so bindings and code-behind act on
        /// the same instance.
        /// </summary>
        private readonly PunchViewModel viewModel = new PunchViewModel();

        /// <summary>
        /// Direction of the punch being requested: true for in, false for out; set by the tap
        /// handlers and read later by Punch, possibly after the policy popup.
        /// </summary>
        private bool currentIsIn;
        /// <summary>
        /// Guard against re-entry shared by most handlers; each handler either clears it itself or
        /// leaves Punch to clear it when its queued work ends.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// True only while the parking amount editor has focus, so that value changes are parsed
        /// only while the user is typing.
        /// </summary>
        private bool parkingAmountIsFocused;
        public PunchView()
        {
            // The popup, list and week templates are assigned here in code after
            // InitializeComponent creates the named controls; the time slot template gets a
            // reference to this view through root.
            InitializeComponent();
            projectPopup.PopupView.ContentTemplate = ProjectPopupContentTemplate;
            privacyPolicyPopup.PopupView.ContentTemplate = LocationPolicyTemplate;
            timeSlotsListView.HeaderTemplate = CreateStartEndHeaderTemplate();
            timeSlotsListView.ItemTemplate = new DataTemplate(new TimeSlotItemTemplate { root = this }.LoadDataTemplate);
            BindableLayout.SetItemTemplate(weekLayout, new DataTemplate(new DayTemplateLoader().LoadDataTemplate));
            BindingContext = viewModel;

            // Accept and Decline are wired as commands so the policy popup can continue the
            // pending punch in either case.
            privacyPolicyPopup.PopupView.AcceptCommand = new Command(AcceptPolicy);
            privacyPolicyPopup.PopupView.DeclineCommand = new Command(DeclinePolicy);
        }

        public void OnAppearing()
        {
            // Refresh is skipped while IsManagingPhoto is set; TakePicture and GetImageFromGallery
            // raise it before opening the camera or gallery and clear it once the image is
            // handled.
            if (!viewModel.IsManagingPhoto)
            {
                viewModel.Refresh();
                // Re-selects the week whose SundayDate matches the view model's current week, so
                // the picker shows the same week that was loaded.
                var index = viewModel.Weeks.FindIndex(x => x.SundayDate == viewModel.SundayDate);
                weekPicker.SelectedIndex = index;
                weekPicker.SelectedItem = viewModel.Weeks[index];
            }
        }

        public void OnDisappearing()
        {
        }

        public void PunchInTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            // The direction is stored before CheckPolicy because the punch may only happen later,
            // from the policy popup's Accept or Decline.
            currentIsIn = true;
            CheckPolicy();
        }

        public void PunchOutTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            currentIsIn = false;
            CheckPolicy();
        }

        private void AcceptPolicy(object obj)
        {
            if (isTapped)
            {
                return;
            }

            // isTapped is free here because CheckPolicy clears it before opening the popup.
            isTapped = true;

            // Acceptance is saved to the global options, so later punches go straight through
            // CheckPolicy without the popup.
            App.GlobalOptions.HasAcceptLocationPrivacyPolicy = true;
            App.SaveGlobalOptions();
            privacyPolicyPopup.IsOpen = false;
            privacyPolicyPopup.IsVisible = false;
            Punch();

            isTapped = false;
        }

        private void CameraButton_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // TakePicture is posted to the main thread; since this handler runs there, it starts
            // only after the handler returns and isTapped has been cleared, so it passes its own
            // guard.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() => { TakePicture(null, null); });
            });

            isTapped = false;
        }

        private void CancelSaving_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Clears the pending post-punch info and hides the questions popup without saving.
            viewModel.InfoAfterPunchOut = null;
            viewModel.DisplayQuestionsPopup = false;

            isTapped = false;
        }

        private void CheckPolicy()
        {
            // With the policy already accepted the punch starts at once and Punch clears isTapped
            // when done; otherwise isTapped is cleared so the popup's Accept or Decline can pass
            // their guard.
            if (App.GlobalOptions.HasAcceptLocationPrivacyPolicy)
            {
                Punch();
            }
            else
            {
                isTapped = false;
                privacyPolicyPopup.IsOpen = true;
                privacyPolicyPopup.IsVisible = true;
            }
        }

        private void DeclinePolicy(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // A refusal is saved as well, and the punch still goes ahead with hasDeclinePolicy set
            // so the view model can handle it accordingly.
            App.GlobalOptions.HasAcceptLocationPrivacyPolicy = false;
            App.SaveGlobalOptions();
            privacyPolicyPopup.IsOpen = false;
            privacyPolicyPopup.IsVisible = false;
            Punch(true);

            isTapped = false;
        }

        private void DeleteImageButton_OnClicked(object sender, EventArgs e)
        {
            viewModel.DeleteParkingImage();
        }

        private async void GetImageFromGallery(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // On refusal the parking data is reset and the user is told; on Android a second alert
            // follows with the extra text for that platform.
            viewModel.HasReadMediaImagesPermission = await CameraHelper.CheckAndRequestReadMediaImagesPermission();
            if (!viewModel.HasReadMediaImagesPermission)
            {
                viewModel.ResetParking();
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.MediaPermissionDenied, Properties.Resources.Ok);
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.MediaAndroidHowTo, Properties.Resources.Ok);
                }
                isTapped = false;
                return;
            }
            // Set before the gallery opens so that OnAppearing, if raised meanwhile, does not
            // refresh; a cancelled choice (null photo) clears it again.
            viewModel.IsManagingPhoto = true;
            var photo = await CameraHelper.ChoosePhoto();
            if (photo == null)
            {
                isTapped = false;
                viewModel.IsManagingPhoto = false;
                return;
            }
            ManagePhoto(photo);
            isTapped = false;
        }

        private void GetImagesGallery_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() => { GetImageFromGallery(null, null); });
            });

            isTapped = false;
        }

        private void GetInfoAfterPunchOut_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // The tap parameter is read as text and parsed to int to pick which post-punch info to
            // load; the popup is then shown in update mode without the parking image.
            viewModel.GetInfoAfterPunchOut(int.Parse((((TappedEventArgs)e).Parameter).ToString()));
            viewModel.UpdateInfoMode = true;
            viewModel.IsParkingImageVisible = false;
            viewModel.DisplayQuestionsPopup = true;
            // Saving is offered only while the loaded info is still in progress.
            viewModel.IsSaveButtonVisible = viewModel.InfoAfterPunchOut.IsInProgress;

            isTapped = false;
        }

        /// <summary>
        /// Runs the content check on the main thread; a rejected picture shows an alert and
        /// releases the flags, otherwise it is stored as the parking image before IsManagingPhoto
        /// is cleared.
        /// </summary>
        private void ManagePhoto(MediaFile photo)
        {
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await CameraHelper.IsValidPhoto(photo) == ValidityPictureEnum.AdultGoreRacyContent)
                    {
                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureMessage, Properties.Resources.Ok);
                        viewModel.IsManagingPhoto = false;
                        isTapped = false;
                    }
                    else
                    {
                        await viewModel.SetParkingImageAsync(photo);
                        viewModel.IsManagingPhoto = false;
                    }
                });
            });
        }

        /// <summary>
        /// Same flow as the MediaFile overload, for photos returned as a FileResult.
        /// </summary>
        private void ManagePhoto(FileResult photo)
        {
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await CameraHelper.IsValidPhoto(photo) == ValidityPictureEnum.AdultGoreRacyContent)
                    {
                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureMessage, Properties.Resources.Ok);
                        isTapped = false;
                        viewModel.IsManagingPhoto = false;
                    }
                    else
                    {
                        await viewModel.SetParkingImageAsync(photo);
                        viewModel.IsManagingPhoto = false;
                    }
                });
            });
        }

        private void ParkingAmountEdit_OnFocused(object sender, FocusEventArgs e)
        {
            parkingAmountIsFocused = true;
        }

        private void ParkingAmountEdit_OnUnfocused(object sender, FocusEventArgs e)
        {
            // The flag is cleared before the text is rewritten, so a ValueChanged raised by that
            // write is ignored; the stored amount is normalized to two decimals, for example 12.5
            // becomes "12.50", and a missing amount gives an empty string.
            parkingAmountIsFocused = false;
            viewModel.InfoAfterPunchOut.ParkingAmountStr = viewModel.InfoAfterPunchOut.ParkingAmount
                .HasValue
                    ? viewModel.InfoAfterPunchOut.ParkingAmount
                        .Value
                        .ToString("F2", CultureInfo.InvariantCulture)
                    : string.Empty;
        }

        private void ParkingAmountEdit_OnValueChanged(object sender, Syncfusion.XForms.MaskedEdit.ValueChangedEventArgs eventargs)
        {
            if (!parkingAmountIsFocused)
            {
                return;
            }
            // Commas are turned into dots and the text is parsed with the invariant culture, so
            // "7,25" and "7.25" both give 7.25; if parsing fails TryParse leaves 0, which is
            // stored as the amount.
            decimal.TryParse(viewModel.InfoAfterPunchOut.ParkingAmountStr?.Trim().Replace(',', '.'),
                NumberStyles.Any,
                                CultureInfo.InvariantCulture,
                                out var parkingAmount);
            viewModel.InfoAfterPunchOut.ParkingAmount = parkingAmount;
            viewModel.SetInfoIsValid();
        }

        private void PolicyTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Opens the English policy page only when the language is exactly "en-US"; every other
            // setting opens the other page.
            if (App.GlobalOptions.UserLanguage == "en-US")
            {
                LinkHelper.LinkClicked(
                    "https://www.company-site.example/en/app-privacy-policy/");
            }
            else
            {
                LinkHelper.LinkClicked(
                    "https://www.company-site.example/politique-de-confidentialite-application/");
            }
        }
        private void ProjectPicker_OnSelectionTapped(object sender, EventArgs e)
        {
            // Acts only when the tapped cell is bound to a project model; its SolvafenId becomes
            // the selection and the popup closes.
            if (((ContentView)sender)?.BindingContext is SolvafenProjectInfosModel model)
            {
                viewModel.SetSolvafenProject(model.SolvafenId);
                projectPopup.IsOpen = false;
            }
        }
        private void ProjectTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            // The picker opens only when projects exist, at least one of them can still be worked
            // on, and the current project is not mid-slot.
            if (viewModel.SolvafenProjects != null && viewModel.SolvafenProjects.Count > 0)
            {
                // A project counts as available when it has no slot, a slot without a start, or a
                // slot started but not ended; if every project has a slot with both start and end,
                // the tap does nothing.
                if (!viewModel.SolvafenProjects.Exists(x =>
                {
                    if (viewModel.PunchModel.TimeSlots?.ToList()
                                                 .Find(y => y.SolvafenId == x.SolvafenId) is TimeSlotModel found
                        && found.Start.HasValue)
                    {
                        return !found.End.HasValue;
                    }

                    return true;
                }))
                {
                    return;
                }


                // The selection stays locked while the selected project's slot has only one of
                // start and end, for example started at 8:00 and not ended yet.
                if (viewModel.PunchModel.TimeSlots?.ToList()
                                                     .Find(x => x.SolvafenId == viewModel.SelectedSolvafenId) is TimeSlotModel val
                    && val.Start.HasValue != val.End.HasValue)
                {
                    return;
                }
                isTapped = true;

                projectPopup.IsOpen = true;

                isTapped = false;
            }
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            // Refresh runs synchronously between the two assignments, so the indicator clears as
            // soon as it returns.
            pullToRefresh.IsRefreshing = true;
            viewModel.Refresh();
            pullToRefresh.IsRefreshing = false;
        }

        private void Punch(bool hasDeclinePolicy = false)
        {
            // The parent page is marked busy for the whole punch; the work is queued on the main
            // thread and clears the busy state and isTapped at its end on every path.
            var parentPage = (FramePage)XamarinHelper.FindParentPage(Parent);
            parentPage.SetBusy(true);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (viewModel.IsSiteMode)
                {
                    // In site mode with projects loaded, a punch needs a selected project; without
                    // one a warning is shown and nothing is punched.
                    if (viewModel.SolvafenProjects != null && viewModel.SolvafenProjects.Count > 0 && viewModel.SelectedSolvafenId == null)
                    {
                        Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning,
                              Properties.Resources.MissingProject,
                              Properties.Resources.Ok);

                        parentPage.SetBusy(false);
                        isTapped = false;
                        return;
                    }
                }
                if (currentIsIn)
                {
                    // A punch-in is attempted only when the punch model's CurrentIsIn is true;
                    // otherwise the tap has no effect.
                    if (viewModel.PunchModel.CurrentIsIn)
                    {
                        if (viewModel.IsSiteMode)
                        {
                            if (viewModel.SolvafenProjects != null && viewModel.SolvafenProjects.Count > 0)
                            {
                                // With projects, punching in is allowed only when the selected
                                // project has no slot yet or its slot has neither start nor end.
                                if (!(viewModel.PunchModel.TimeSlots?.ToList()
                                                                     .Find(x => x.SolvafenId == viewModel.SelectedSolvafenId) is TimeSlotModel val
                                    && (val.Start != null || val.End != null)))
                                {
                                    await viewModel.Punch(true, DateTime.Now, hasDeclinePolicy);
                                }
                            }
                            else if (viewModel.PunchModel.TimeSlots != null && viewModel.PunchModel.TimeSlots.Count == 0)
                            {
                                await viewModel.Punch(true, DateTime.Now, hasDeclinePolicy);
                            }
                        }
                        else
                        {
                            // Outside site mode at most four time slots are kept: a punch-in is
                            // sent only while fewer than four exist.
                            if (viewModel.PunchModel.TimeSlots != null && viewModel.PunchModel.TimeSlots.Count < 4)
                            {
                                await viewModel.Punch(true, DateTime.Now, hasDeclinePolicy);
                            }
                        }
                    }
                }
                else if (!viewModel.PunchModel.CurrentIsIn)
                {
                    // With projects, punching out closes the selected project's slot, and only if
                    // it has a start and no end.
                    if (viewModel.IsSiteMode && viewModel.SolvafenProjects != null && viewModel.SolvafenProjects.Count > 0)
                    {
                        var timeSlot = viewModel.PunchModel.TimeSlots?.ToList().Find(x => x.SolvafenId == viewModel.SelectedSolvafenId);
                        if (timeSlot != null)
                        {
                            if (timeSlot.Start != null && timeSlot.End == null)
                            {
                                await viewModel.Punch(false, DateTime.Now, hasDeclinePolicy);
                            }
                        }
                    }
                    else
                    {
                        if (viewModel.PunchModel.TimeSlots != null)
                        {
                            // Otherwise punching out closes the last slot in the list, and only
                            // when it has no end yet.
                            if (viewModel.PunchModel.TimeSlots[viewModel.PunchModel.TimeSlots.Count - 1].End == null)
                            {
                                await viewModel.Punch(false, DateTime.Now, hasDeclinePolicy);
                            }
                        }
                    }
                }
                parentPage.SetBusy(false);
                isTapped = false;
            });
        }

        private void QuestionsPopup_Closing(object sender, CancelEventArgs e)
        {
            // Closing the questions popup is cancelled until the view model reports the info as
            // saved.
            if (!viewModel.IsInfosSaved())
            {
                e.Cancel = true;
            }
        }

        private void SavePunchInfo_Clicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            viewModel.SavePunchInfo();

            isTapped = false;
        }

        private void SetInfoBreak_OnTapped(object sender, EventArgs e)
        {
            // The tap parameter carries the break value as text and is parsed to int before it is
            // passed on.
            viewModel.SetInfoBreak(int.Parse((((TappedEventArgs)e).Parameter).ToString()));
        }

        private void SetInfoLunch_OnTapped(object sender, EventArgs e)
        {
            // The tap parameter carries "True" or "False" text that is parsed to bool for the
            // lunch setting.
            viewModel.SetInfoLunch(bool.Parse((((TappedEventArgs)e).Parameter).ToString()));
        }

        private async void TakePicture(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Same permission, alert and flag flow as the gallery path, but for the camera and its
            // own messages.
            viewModel.HasCameraPermission = await CameraHelper.CheckAndRequestCameraPermission();
            if (!viewModel.HasCameraPermission)
            {
                viewModel.ResetParking();
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraPermissionDenied, Properties.Resources.Ok);
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraAndroidHowTo, Properties.Resources.Ok);
                }

                isTapped = false;
                return;
            }
            // Raised before the camera opens so OnAppearing does not refresh when control returns;
            // a cancelled capture (null photo) clears it again.
            viewModel.IsManagingPhoto = true;
            var photo = await CameraHelper.TakePhoto();
            if (photo == null)
            {
                isTapped = false;
                viewModel.IsManagingPhoto = false;
                return;
            }
            ManagePhoto(photo);

            isTapped = false;
        }

        private void WeekPicker_OnOkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Only a WeekModel selection is applied; the view model reloads by the week's
            // SundayDate and the picker closes.
            if (e.NewValue is WeekModel week)
            {
                viewModel.SetWeek(week.SundayDate);
                weekPicker.IsOpen = false;
            }
        }

        private void WeekTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Opening the picker is immediate, so the guard is cleared right after; the chosen
            // week is applied in WeekPicker_OnOkButtonClicked.
            weekPicker.IsOpen = true;

            isTapped = false;
        }
    }
}
