/*
 * Code-behind for an event detail page that shows the event's contact details, image or video, and
 * a dynamic form whose answers the handlers write straight into the view model's Questions list.
 * Both constructors call InitializeComponent, build the view model and then run Init, which reads
 * named XAML elements. Init binds the page, hides empty contact rows and chooses between image and
 * video. Saving runs the mandatory check, then Answer, then attendance confirmation if the event
 * requires it. Video position is logged on back navigation and on playback end. Device rotation
 * toggles the player's full screen. Several handlers share one isTapped flag to ignore repeated
 * taps.
 */
#region

using System;
using System.Threading.Tasks;
using Pelberia.Mobile.Properties;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileEmployeeModel = Pelberia.Mobile.MobileEmployeeModel;

#endregion

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetail
    {
        /// <summary>
        /// Bound as the page's BindingContext in Init; every form handler looks up a question in
        /// its Questions list by id and mutates it in place.
        /// </summary>
        private readonly ViewModels.EventDetailViewModel viewModel;
        /// <summary>
        /// Records whether the orientation handler has put the player in full screen, so
        /// ToggleFullScreen is called only when the state actually has to change.
        /// </summary>
        private bool isFullScreen;
        /// <summary>
        /// One re-entry guard shared by the back, cancel, change-answer, suggestion and gallery
        /// handlers, so while the back navigation is still being awaited a gallery tap is ignored
        /// too.
        /// </summary>
        private bool isTapped;

        public EventDetail(EventModel model)
        {
            InitializeComponent();

            viewModel = new ViewModels.EventDetailViewModel(model);

            Init();
        }

        public EventDetail(int id)
        {
            InitializeComponent();

            viewModel = new ViewModels.EventDetailViewModel(id);

            Init();
        }

        /// <summary>
        /// Without the guard a second tap during the awaited pop would try to pop a modal page
        /// twice.
        /// </summary>
        private async void BackButtonPressed(object sender, EventArgs eventArgs)
        {
            if (isTapped)
                return;

            isTapped = true;

            // Playback is logged only when the event was found and has a video; position and
            // duration are passed as ticks.
            if (!viewModel.NotFound)
                if (!string.IsNullOrEmpty(viewModel.EventModel.VideoUrl))
                    viewModel.LogBackNavigation(VideoPlayer.Position.Ticks, VideoPlayer.Duration.Ticks);

            await Navigation.PopModalAsync();

            isTapped = false;
        }

        /// <summary>
        /// The mandatory check runs before Answer, so an incomplete form is never sent.
        /// </summary>
        private async void BtnSave_OnClicked(object sender, EventArgs e)
        {
            if (viewModel.HasMandatoryNoFill())
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.DynamicFormMissingMandatory, Properties.Resources.Ok);
                return;
            }

            // On success the form is hidden and the thank-you label shown; attendance is confirmed
            // only after the answer was stored, and a failed confirmation shows an error while the
            // form stays hidden.
            if (viewModel.Answer())
            {
                viewModel.DisplayForm = false;
                lblThankYou.IsVisible = true;
                viewModel.DisplayAlreadyAnswered = false;

                if (viewModel.EventModel.WithAttendanceConfirmation)
                    if (!viewModel.ConfirmAttendance())
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.AnErrorHasOccurred, Properties.Resources.Ok);
            }
            else
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.AnErrorHasOccurred, Properties.Resources.Ok);
            }
        }

        /// <summary>
        /// Handles the free-text "other" checkbox of a multi-choice question: Guid.Empty in
        /// AnswerList.Ids stands for that option. An indeterminate state (no IsChecked value) is
        /// ignored.
        /// </summary>
        private void CheckBoxListOtherToggleButton_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (!(sender is SfCheckBox c) ||
                !(c.BindingContext is DynamicFormQuestionModel question) ||
                !e.IsChecked.HasValue)
                return;

            var pos = viewModel.Questions.FindIndex(x => x.Id == question.Id);
            // The Exists checks keep Guid.Empty in the list at most once and make repeated events
            // with the same state do nothing; the text box is enabled only while the option is
            // selected.
            if (e.IsChecked.Value && !viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
            {
                viewModel.Questions[pos].Answer.AnswerList.Ids.Add(Guid.Empty);
                viewModel.Questions[pos].QuestionList.IsTextEnabled = true;
            }
            else if (!e.IsChecked.Value && viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
            {
                viewModel.Questions[pos].Answer.AnswerList.Ids.Remove(Guid.Empty);
                viewModel.Questions[pos].QuestionList.IsTextEnabled = false;
            }
        }


        /// <summary>
        /// Each checkbox item carries its question's id in ParentId; its own Id is added to or
        /// removed from that question's answer ids, with no duplicates.
        /// </summary>
        private void CheckBoxListToggleButton_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (!(sender is SfCheckBox c) ||
                !e.IsChecked.HasValue)
                return;

            // A direct cast, so this handler expects each checkbox's BindingContext to be a list
            // item model.
            var item = (DynamicFormQuestionItemListModel) c.BindingContext;
            var pos = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);
            if (e.IsChecked.Value && !viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == item.Id))
            {
                viewModel.Questions[pos].Answer.AnswerList.Ids.Add(item.Id);
            }
            else if (!e.IsChecked.Value && viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == item.Id))
            {
                viewModel.Questions[pos].Answer.AnswerList.Ids.Remove(item.Id);
            }
        }

        private void EmployeeInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.EmployeeInput_OnTextChanged(sender, e);
        }

        /// <summary>
        /// The tapped employee-top item arrives as the gesture's command parameter; any other
        /// parameter is ignored.
        /// </summary>
        private void EmployeeTopTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (!(e is TappedEventArgs t) ||
                !(t.Parameter is DynamicFormEmployeeTopModel item))
                return;

            viewModel.OnEmployeeTopEdit(item);
        }

        private void Init()
        {
            // Item templates are placed in the page resources under the keys the XAML uses, before
            // the binding context is set.
            Resources["ScaleItemTemplate"] = CreateScaleItemTemplate();
            Resources["EmployeeTopItemTemplate"] = CreateEmployeeTopTemplate();
            Resources["SaveButtonTemplate"] = CreateSaveButtonTemplate();
            Resources["UserTemplate"] = new DataTemplate(LoadDataTemplate);
            viewModel.ShowImageGalleryCommand = new Command(ShowImageGalleryTapped);
            BindingContext = viewModel;

            // When the event was not found, the page is bound but EventModel is not read any
            // further.
            if (viewModel.NotFound)
                return;

            viewModel.Navigation = Navigation;

            // A zero row height collapses the contact rows that have nothing to show.
            if (string.IsNullOrEmpty(viewModel.EventModel.ContactPhone))
                rowDefContactPhone.Height = new GridLength(0);
            if (string.IsNullOrEmpty(viewModel.EventModel.ContactFirstName))
                rowDefContactName.Height = new GridLength(0);

            // Without a video URL the image is shown and the video row collapsed; otherwise the
            // player is shown and the page starts listening for orientation changes to drive full
            // screen.
            if (string.IsNullOrEmpty(viewModel.EventModel.VideoUrl))
            {
                imageUrl.IsVisible = true;
                rowDefVideo.Height = new GridLength(0);
            }
            else
            {
                VideoPlayerContainer.IsVisible = true;
                var uriSource = new UriVideoSource {Uri = viewModel.EventModel.VideoUrl};
                DependencyService.Get<IDeviceOrientationServiceLocator>().Service.OrientationChanged +=
                    Service_OrientationChanged;

                VideoPlayer.Source = uriSource.Uri;
            }
        }

        private void LblCancelEmployeeTopChange_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;
            // Resets the employee search in the view model.
            viewModel.ResetUserSearch();
            isTapped = false;
        }

        /// <summary>
        /// Reopens the form so an already given answer can be changed, and hides the option that
        /// offers the change.
        /// </summary>
        private async void LblDisplayChangeAnswer_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;
            viewModel.DisplayForm = true;
            viewModel.DisplayCanChange = false;
            isTapped = false;
        }

        private void ListSuggest_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;
            // A suggestion list item is cast to the employee model and passed to the view model as
            // the chosen user.
            var item = (MobileEmployeeModel) e.ItemData;
            viewModel.SelectSuggestUser(item);

            isTapped = false;
        }

        /// <summary>
        /// Single-choice question. Tapping an item clears every item, the "other" flag and the
        /// answer ids, then stores only that item's id. Example: A chosen, tap B, Ids becomes [B]
        /// and only B is checked. Tapping the question's own row selects "other" instead: Ids
        /// becomes [Guid.Empty] and the text box is enabled.
        /// </summary>
        private void RadioButtonList_OnTapped(object sender, EventArgs e)
        {
            if (!(sender is Grid tappedView))
                return;

            int pos;

            if (tappedView.BindingContext is DynamicFormQuestionItemListModel item)
            {
                pos = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);
                // Tapping the item that is already selected does nothing.
                if (viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == item.Id))
                    return;
                viewModel.Questions[pos].QuestionList.Items.ForEach(x => x.IsChecked = false);
                viewModel.Questions[pos].QuestionList.IsChecked = false;
                viewModel.Questions[pos].Answer.AnswerList.Ids.Clear();
                viewModel.Questions[pos].Answer.AnswerList.Ids.Add(item.Id);
                var p = viewModel.Questions[pos].QuestionList.Items.FindIndex(x => x.Id == item.Id);
                viewModel.Questions[pos].QuestionList.Items[p].IsChecked = true;
                viewModel.Questions[pos].QuestionList.IsTextEnabled = false;
            }
            else if (tappedView.BindingContext is DynamicFormQuestionModel question)
            {
                pos = viewModel.Questions.FindIndex(x => x.Id == question.Id);
                if (viewModel.Questions[pos].Answer.AnswerList.Ids.Exists(x => x == question.Id))
                    return;
                viewModel.Questions[pos].QuestionList.Items.ForEach(x => x.IsChecked = false);
                viewModel.Questions[pos].Answer.AnswerList.Ids.Clear();
                viewModel.Questions[pos].Answer.AnswerList.Ids.Add(Guid.Empty);
                viewModel.Questions[pos].QuestionList.IsChecked = true;
                viewModel.Questions[pos].QuestionList.IsTextEnabled = true;
            }
        }

        private void RadioButtonYesNo_OnTapped(object sender, EventArgs e)
        {
            if (!(sender is Grid tappedView))
                return;

            if (!(tappedView.BindingContext is DynamicFormQuestionModel question) ||
                !(e is TappedEventArgs t))
                return;

            // The gesture parameter holds a number; 1 means yes and any other number means no.
            var valueIsYes = int.Parse(t.Parameter.ToString()) == 1;
            var pos = viewModel.Questions.FindIndex(x => x.Id == question.Id);
            if (pos < 0)
                return;
            // Tapping the side that is already selected does nothing.
            if ((valueIsYes && viewModel.Questions[pos].QuestionYesOrNo.IsYesChecked) ||
                (!valueIsYes && viewModel.Questions[pos].QuestionYesOrNo.IsNoChecked))
                return;
            viewModel.Questions[pos].Answer.AnswerYesOrNo.Answer = valueIsYes;
            // Choosing one side clears and disables the other side's text, and enables its own
            // text only when the question asks for text on that answer.
            if (valueIsYes)
            {
                viewModel.Questions[pos].Answer.AnswerYesOrNo.AnswerIfNo = string.Empty;
                viewModel.Questions[pos].QuestionYesOrNo.IsEnabledTextNo = false;
                viewModel.Questions[pos].QuestionYesOrNo.IsYesChecked = true;
                viewModel.Questions[pos].QuestionYesOrNo.IsNoChecked = false;
                if (viewModel.Questions[pos].QuestionYesOrNo.AddTextIfYes)
                    viewModel.Questions[pos].QuestionYesOrNo.IsEnabledTextYes = true;
            }
            else
            {
                viewModel.Questions[pos].Answer.AnswerYesOrNo.AnswerIfYes = string.Empty;
                viewModel.Questions[pos].QuestionYesOrNo.IsEnabledTextYes = false;
                viewModel.Questions[pos].QuestionYesOrNo.IsYesChecked = false;
                viewModel.Questions[pos].QuestionYesOrNo.IsNoChecked = true;
                if (viewModel.Questions[pos].QuestionYesOrNo.AddTextIfNo)
                    viewModel.Questions[pos].QuestionYesOrNo.IsEnabledTextNo = true;
            }
        }

        /// <summary>
        /// Marks as selected the scale item whose value matches the tapped one and deselects the
        /// others. Example: values 1 to 5, tap 3, only item 3 is selected and AnswerScale becomes
        /// 3.
        /// </summary>
        private void ScaleTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (!(e is TappedEventArgs g)
                || !(g.Parameter is DynamicFormQuestionScaleItemModel item))
                return;

            var pos = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);

            for (var i = 0; i < viewModel.Questions[pos].QuestionScale.Items.Count; i++)
            {
                var scaleValue = viewModel.Questions[pos].QuestionScale.Items[i];

                scaleValue.IsSelected = item.Value == scaleValue.Value;

                viewModel.Questions[pos].QuestionScale.Items[i] = scaleValue;
            }

            viewModel.Questions[pos].Answer.AnswerScale = item.Value;
        }

        private void Service_OrientationChanged(object sender, EventArgs e)
        {
            // Landscape enters full screen and portrait leaves it; isFullScreen skips the call
            // when the player is already in the wanted state.
            if (DependencyService.Get<IDeviceOrientationServiceLocator>().Service.IsLandscape)
            {
                if (isFullScreen)
                    return;

                Task.Run(() =>
                {
                    // The toggle and the flag update run together on the main thread, so the flag
                    // always matches the last toggle made.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        VideoPlayer.ToggleFullScreen();
                        isFullScreen = true;
                    });
                });
            }
            else
            {
                if (!isFullScreen)
                    return;

                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        VideoPlayer.ToggleFullScreen();
                        isFullScreen = false;
                    });
                });
            }
        }

        private async void ShowImageGalleryTapped(object obj)
        {
            if (isTapped)
                return;

            isTapped = true;

            // Opens the event's images in a modal gallery; the guard stops a second gallery from
            // being pushed while the first push is awaited.
            await Navigation.PushModalAsync(new Shared.ImageGalleryPage(viewModel.EventModel.Images));

            isTapped = false;
        }

        private void VideoPlayer_OnEnded(object sender, EventArgs e)
        {
            // When playback ends, the full duration is logged as the watched position.
            viewModel.LogEndedVideo(VideoPlayer.Duration.Ticks);
        }

        private void VideoPlayer_OnError(object sender, VideoPlayerErrorEventArgs e)
        {
        }
    }
}
