/*
 * Drives a drill-down of training panels: a tap on the round category axis opens a subcategory
 * panel, a subcategory row opens a training list, a training row opens a content list, and a
 * content row opens a detail page modally. Visibility flags and the current category, subcategory
 * and training on the shared AxeViewModel decide which panel shows, and ClosePanel_Tapped reads
 * those flags to go back one level. Most navigation handlers share one isTapped guard against
 * re-entry. A search box waits for 500 ms without typing, then searches, and a hit jumps straight
 * to that content's panel and detail page.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Training;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Formations;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.Points;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Pelberia.Mobile.Views.Formations
{
    /// <summary>
    /// İki alt menüden oluşan eğitim uygumaları ekranı
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingView : ContentView
    {
        /// <summary>
        /// Holds the state every panel reads: visibility flags, the current selection and the list
        /// sources. It is also the binding context.
        /// </summary>
        private readonly AxeViewModel viewModel = new AxeViewModel();
        /// <summary>
        /// Re-entry guard for most handlers here; each returns early while it is set and clears it
        /// when done.
        /// </summary>
        bool isTapped = false;
        /// <summary>
        /// Token source for the pending delayed search; it is replaced and cancelled on every text
        /// change.
        /// </summary>
        CancellationTokenSource throttleCts = new CancellationTokenSource();

        public TrainingView()
        {
            InitializeComponent();
            // Templates are built in code and assigned after InitializeComponent, because the
            // XAML-named list views exist only after that call.
            TrainingListView.ItemTemplate = CreateTrainingItemTemplate();
            ContentListView.ItemTemplate = CreateContentItemTemplate();
            SearchListView.ItemTemplate = CreateSearchResultTemplate();

            viewModel.RankingCommand = new Command(RankingTapped);
            viewModel.PointsCommand = new Command(PointsTapped);
            this.BindingContext = viewModel;
        }

        public void Axe_OnClicked(object sender, EventArgs e)
        {
            // Other event args give null and the tap is ignored; the cast throws unless the boxed
            // value is a CategoryEnum or the enum's underlying type.
            var parameter = (e as TappedEventArgs)?.Parameter;
            if (parameter != null)
            {
                OpenAxe((CategoryEnum)parameter);
            }
        }

        

        /// <summary>
        /// Bazı modüllerde açmak zorunlu içeriklerin olduğunu kontrol edip açıyor.
        /// </summary>
        public void CheckMandatoryContents()
        {
            if (viewModel.HasMandatoryContents())
            {
                this.Navigation.PushModalAsync(new MandatoryContentPage(), true);
            }
        }

        public void OnAppearing()
        {
            // Hard cast, so this throws if the parent page is not a FramePage.
            var parentPage = (FramePage) XamarinHelper.FindParentPage(this.Parent);

            parentPage.SetBusy(true);

            // The refresh runs in a queued main-thread callback, so busy is shown first and
            // cleared after the refresh; the lists are refreshed only when no mandatory contents
            // are pending.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!viewModel.HasMandatoryContents())
                {
                    viewModel.ItemsSourcesRefresh();
                }

                parentPage.SetBusy(false);
            });
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Eğitim içeriğine nereden gidildiğini kontrol eden method. (Araştır - Öğren --> Eğitimler)
        /// İçerik sayfası açılır.
        /// </summary>
        public void SetTraining(int trainingId)
        {
            // Two synchronous API calls: the training's parent category and the training itself,
            // each read straight from Data.
            var categoryId = (CategoryEnum) App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(trainingId).Data;
            var trainingModel = App.DranoLixApiClient.GetTrainingById(trainingId).Data;

            viewModel.CurrentCategory = categoryId;
            viewModel.CurrentSubCategoryId = trainingModel.CategoryId;
            viewModel.CurrentTraining = trainingModel;
            // Unlike OpenContentList, the contents panel is shown here without the slide
            // animation.
            viewModel.IsVisibleRoundAxe = true;

            viewModel.ContentSourcesRefresh();
            
            viewModel.IsVisibleContentList = true;
        }

        private void BtnShowMandatory_OnClicked(object sender, EventArgs e)
        {
            // PushModalAsync is not awaited, so the flag is cleared as soon as the push starts.
            if(isTapped) return;
            isTapped = true;
            this.Navigation.PushModalAsync(new MandatoryContentPage(), true);
            isTapped = false;
        }

        /// <summary>
        /// Alt mönüden üst menüye göre panel kapanma işlemi.
        /// </summary>
        private void ClosePanel_Tapped(object sender, EventArgs e)
        {
            // Checks the deepest open level first; for example, with the content list open, a tap
            // returns to the training list of the current subcategory, and a second tap returns to
            // the subcategory panel.
            if (viewModel.IsVisibleContentList)
            {
                OpenTrainingList(viewModel.CurrentSubCategoryId);
                return;
            }

            if (viewModel.IsVisibleTrainingList)
            {
                OpenAxe(viewModel.CurrentCategory);
                return;
            }

            if (viewModel.IsVisibleSubCategoryList)
            {
                // The panel slides down from 0 to 600 over 500 ms, while the flags are cleared at
                // once rather than after the animation.
                this.SubCategoryPanel.TranslationY = 0;
                this.SubCategoryPanel.TranslateTo(0, 600, 500, Easing.SinInOut);
                viewModel.IsVisibleSubCategoryList = false;
                viewModel.IsVisibleRoundAxe = false;
            }
        }
        
        /// <summary>
        /// Search panelinde bulunan close simgesine tıklanıldığında search kısmı kapanıyor.
        /// Kullanıcının arama sonucunda tıkladıktan sonra geri gelmek istemesi durumunda.
        /// </summary>
        private void CloseSearch_OnTapped(object sender, EventArgs e)
        {
            // Clearing the text also raises TextChanged, so after the 500 ms delay PerformSearch
            // receives an empty string and sets ResultList to null.
            this.searchEntry.Text = string.Empty;
            viewModel.SearchPanelVisible = false;
        }

        private async void ContentListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            var item = e.ItemData;

            // Items of any other type only reset the guard.
            if (item is ContentWithPercentModel model)
            {
                // The log runs on the thread pool and is not awaited; its text is
                // category-subcategory-training-content, such as "3-12-45-210", and needs a
                // current training.
                var t = Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.TrainingNavigation, null, $"{(int) viewModel.CurrentCategory}-{viewModel.CurrentSubCategoryId}-{viewModel.CurrentTraining.Id}-{model.Content.Id}"); });
                // Awaited, so the guard holds until the push completes.
                await this.Navigation.PushModalAsync(new FormationDetail(model.Content.Id, viewModel.CurrentCategory), true);
            }
            
            isTapped = false;
        }

        /// <summary>
        /// Yuvarlak eksenlerde bulunan 8 elemandan + navigasyon butonundan bir datayı tıklandığı zaman
        /// </summary>
        private void OpenAxe(CategoryEnum category)
        {
            if(isTapped) return;
            isTapped = true;
            // Logs only the category number, such as "3".
            var t = Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.TrainingNavigation, null, $"{(int) category}"); });
            // Scrolls to the top before the new category's items load.
            this.SubCategoryListView.ScrollTo(0, false);

            viewModel.IsVisibleRoundAxe = true;
            viewModel.IsVisibleTrainingList = false;
            viewModel.IsVisibleContentList = false;
            viewModel.IsVisibleSubCategoryList = true;
            viewModel.CurrentCategory = category;
            viewModel.SubCategorySourcesRefresh();

            // The panel starts 600 units down and slides up to 0 over 500 ms; TranslateTo is not
            // awaited, so the guard clears immediately.
            this.SubCategoryPanel.TranslationY = 600;
            this.SubCategoryPanel.TranslateTo(0, 0, 500, Easing.SinInOut);
            isTapped = false;
        }

        /// <summary>
        /// Alt menüden bir satıra tıklandığı zaman eğitim alt menüleri acılıyor.
        /// </summary>
        private void OpenContentList(TrainingModel training)
        {
            if (isTapped) return;
            isTapped = true;
            viewModel.IsVisibleSubCategoryList = false;

            viewModel.IsVisibleTrainingList = false;
            viewModel.CurrentTraining = training;
            // The training is stored before its contents are refreshed.
            viewModel.ContentSourcesRefresh();

            // The offset is set before the panel becomes visible, so it appears already moved down
            // and then slides up.
            this.ContentsPanel.TranslationY = 600;
            viewModel.IsVisibleContentList = true;// Açıldığı zaman takılma yapıyordu. O yüzden bu aşamaya koyuldu.
            this.ContentsPanel.TranslateTo(0, 0, 500, Easing.SinInOut);
            isTapped = false;
        }


        /// <summary>
        /// Alt menüden bir satıra tıklandığı zaman eğitim detay sayfaları açılıyor.
        /// </summary>
        private void OpenTrainingList(int categoryId)
        {
            // When this call is ignored by the guard, the caller's log entry has already been
            // written.
            if (isTapped) return;
            isTapped = true;
            viewModel.IsVisibleSubCategoryList = false;
            viewModel.IsVisibleContentList = false;

            // The argument is a subcategory id, stored as CurrentSubCategoryId.
            viewModel.CurrentSubCategoryId = categoryId;
            viewModel.TrainingSourcesRefresh();

            this.TrainingsPanel.TranslationY = 600;
            viewModel.IsVisibleTrainingList = true; // Açıldığı zaman takılma yapıyordu. O yüzden bu aşamaya koyuldu.
            this.TrainingsPanel.TranslateTo(0, 0, 500, Easing.SinInOut);

            isTapped = false;
        }
        
        /// <summary>
        /// Arama kutusunun yazılmaya başladığı metot
        /// </summary>
        private void PerformSearch(string filterString)
        {
            // Null or empty text clears the results; one or two characters change nothing, so "ab"
            // keeps the earlier results while "abc" starts a load.
            if (string.IsNullOrEmpty(filterString))
            {
                viewModel.ResultList = null;
                return;
            }

            if (filterString.Length >= 3)
            {
                // LoadResultsAsync is not awaited.
                viewModel.LoadResultsAsync(filterString);
            }
        }

        /// <summary>
        /// Navigasyonunda puan kısmına tıklandığı yer
        /// </summary>
        private async void PointsTapped(object obj)
        {
            if(isTapped) return;
            isTapped = true;
            // Awaited, so the guard holds until the page is pushed.
            await Navigation.PushModalAsync(new PointsPage(), true);
            isTapped = false;
        }

        /// <summary>
        /// Header'da bulunan sıralama butonu
        /// </summary>
        private async void RankingTapped(object obj)
        {
            if(isTapped) return;
            isTapped = true;
            await Navigation.PushModalAsync(new RankingPage(), true);
            isTapped = false;
        }

        /// <summary>
        /// Filtrelenen sonuçlardan bir seçene tıklandığı zaman yaptığı işlem
        /// </summary>
        private async void SearchListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if(isTapped) return;
            isTapped = true;
            var item = e.ItemData;

            if (item is ContentSearchResultModel model)
            {
                var t = Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.SearchVideo, model.ContentId, this.searchEntry.Text); });
                // The panel state is set to the hit training's content list, so closing the detail
                // page leaves the user there, and ClosePanel then walks back through its
                // subcategory and category.
                viewModel.IsVisibleSubCategoryList = false;
                viewModel.IsVisibleTrainingList = false;
                viewModel.IsVisibleRoundAxe = true;

                // içeriğin son halini almamız gerekli
                viewModel.CurrentCategory = (CategoryEnum) App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(model.TrainingId).Data;
                viewModel.CurrentSubCategoryId = model.SubCategoryId;
                viewModel.CurrentTraining = App.DranoLixApiClient.GetTrainingById(model.TrainingId).Data;
                viewModel.ContentSourcesRefresh();
                viewModel.IsVisibleContentList = true;

                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                viewModel.ResultList = new List<ContentSearchResultModel>();  // Arama kutucuk açıldığı zamanki değerlere sıfırla
                // Clearing the text raises TextChanged, which after 500 ms sets ResultList to null
                // through PerformSearch.
                this.searchEntry.Text = string.Empty;

                await this.Navigation.PushModalAsync(new FormationDetail(model.ContentId, viewModel.CurrentCategory), true);
            }
            isTapped = false;
        }

        private void SubCategoryListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.ItemData;

            // Rows of any other type are ignored.
            if (!(item is TrainingSubCategoryModel model)) return;

            // Logs category-subcategory, such as "3-12".
            var t = Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.TrainingNavigation, null, $"{(int) viewModel.CurrentCategory}-{model.Category.Id}"); });
            OpenTrainingList(model.Category.Id);
        }

        private void TrainingListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.ItemData;

            if (!(item is TrainingItemModel model)) return;

            // Logs category-subcategory-training, such as "3-12-45".
            var t = Task.Run(() => { ActivityLogHelper.Log(ActivityEnum.TrainingNavigation, null, $"{(int) viewModel.CurrentCategory}-{viewModel.CurrentSubCategoryId}-{model.Training.Id}"); });
            OpenContentList(model.Training);
        }
        
        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Editörde bulunan yazilar her harfte sonuçlaştırıyordu. Bu çok farklı yerlere istek atıyordu.
            // Bu yüzden 500 milisaniyelik bir kontrol konuldu.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            // Exchange installs a new source and cancels the old one, so a pending delay ends
            // cancelled and OnlyOnRanToCompletion skips its continuation; typing "abc" quickly
            // runs PerformSearch only once, 500 ms after the "c". The field read here already
            // returns the new source.
            Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token)
                .ContinueWith(_ =>
                {
                    // Runs on the captured UI synchronization context with the text from the
                    // keystroke that survived the delay.
                    this.PerformSearch(e.NewTextValue);
                }, CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Arama panelini görünür yapar.
        /// </summary>
        private void VisualElement_OnFocused(object sender, FocusEventArgs e)
        {
            // Focusing the search box shows the results panel.
            viewModel.SearchPanelVisible = true;
        }

        /// <summary>
        /// Arama panelini gizler.
        /// </summary>
        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            // Losing focus hides the panel, even when the search text is kept.
            viewModel.SearchPanelVisible = false;
        }
    }
}
