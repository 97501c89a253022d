/*
 * A document browser page: picking a location loads its documents in the background, then the list
 * is narrowed by category, sub-category and free-text search through one predicate that the list's
 * data source re-runs after each change. Tapping a document gets a link from the API client, logs
 * the access, downloads the file into a stream and opens it modally in a PDF viewer. One isTapped
 * flag, shared by the tap handlers, drops taps while earlier work is still running, and a busy
 * indicator covers that work.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Views.Profile.PayStub;
using Syncfusion.XForms.ComboBox;

namespace Pelberia.Mobile.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsPage : ContentPage
    {
        /// <summary>
        /// Bound as the page's binding context; its selected location, category and sub-category
        /// are what FilterDocuments reads.
        /// </summary>
        private readonly DocumentsViewModel viewModel = new DocumentsViewModel();
        private readonly BusyIndicatorHelper busyHelper = new BusyIndicatorHelper();
        /// <summary>
        /// Shared by the location tap, document tap and close-panel handlers, so a pending location
        /// load also blocks document taps and the reverse.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Written inside the background task and read on the main thread after the await returns;
        /// it holds only the most recent download.
        /// </summary>
        private Stream pdfStream;

        public DocumentsPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
            lstLocations.ItemTemplate = CreateLocationItemTemplate();
            // Each document row's template is given this page through parentValues.
            listView.ItemTemplate = new DataTemplate(() => new DocumentItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate());

            // The filter bar width is taken from the main page once, when the page is built.
            filterStackLayout.WidthRequest = Application.Current.MainPage.Width;
        }

        public async void ListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                busyHelper.SetIsBusy(true);
            });

            try
            {
                // The link lookup, log call and download run off the UI thread; the link is read
                // from the Data of the lookup result.
                await Task.Run(async () =>
                {
                    var document = (SharePointDocumentModel)e.ItemData;
                    var link = App.DranoLixApiClient
                        .GetSharePointDocumentLink(document.UniqueId).Data;

                    // The access is logged before the download starts, so it is recorded even if
                    // the download then fails.
                    App.DranoLixApiClient
                        .CreateSharePointDocumentLog(document.UniqueId, document.FileName);

                    var httpClient = new HttpClient();
                    pdfStream = await (await httpClient.GetAsync(link)).Content.ReadAsStreamAsync();
                    // Rewinds so the viewer reads the file from its first byte.
                    pdfStream.Seek(0, SeekOrigin.Begin);
                });
            }
            catch (Exception)
            {
                // Any failure in lookup, logging or download resets the flag and indicator and
                // opens no page; nothing is shown to the user.
                isTapped = false;
                busyHelper.SetIsBusy(false);
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                isTapped = false;
                busyHelper.SetIsBusy(false);

                Navigation.PushModalAsync(new PdfViewerPage(pdfStream, false), true);
            });
        }

        private void Category_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // The old sub-category is cleared first so one picked under another category is never
            // left applied.
            viewModel.SelectedSubCategory = null;
            viewModel.FilterSubCategoriesList = new System.Collections.Generic.List<SharePointSubCategoryModel>();
            comboSubCategory.SelectedItem = null;

            // A null or non-category value clears the category filter.
            if (e.Value is SharePointCategoryModel category)
            {
                viewModel.SelectedCategory = category;
                viewModel.FilterSubCategoriesList = category.SubCategories;
            }
            else
            {
                viewModel.SelectedCategory = null;
            }

            if (listView.DataSource != null)
            {
                // Re-installing the predicate and refreshing re-evaluates every item against the
                // new selection.
                listView.DataSource.Filter = FilterDocuments;
                listView.DataSource.RefreshFilter();
            }
        }

        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            if (listView.DataSource != null)
            {
                // This removes the predicate entirely, so category choices stay in the view model
                // but stop applying until a selection or text change installs FilterDocuments
                // again.
                listView.DataSource.Filter = null;
                searchEntry.Text = string.Empty;
                listView.DataSource.RefreshFilter();
            }
        }

        private void ClosePanel_Tapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            viewModel.IsLocationVisible = true;

            isTapped = false;
        }
        
        /// <summary>
        /// Passes a document only if all three tests hold. Example: with location 5 and category 2
        /// selected, a document whose location-5 entry lists categories 1 and 3 is rejected. Search
        /// is a case-insensitive substring match on the file name or on the tags joined with ";",
        /// so "pay" matches "Payroll.pdf".
        /// </summary>
        private bool FilterDocuments(object obj)
        {
            var document = obj as SharePointDocumentModel;
            if (document == null)
                return false;

            if (viewModel.SelectedCategory != null &&
                !document.Locations.Find(x => x.Id == viewModel.SelectedLocation.Id).Categories
                    .Exists(x => x.Id == viewModel.SelectedCategory.Id))
                return false;

            // Looks up the sub-category under the selected category, which must be set; changing
            // category always clears the sub-category.
            if (viewModel.SelectedSubCategory != null &&
                !document.Locations.Find(x => x.Id == viewModel.SelectedLocation.Id).Categories
                    .Find(x => x.Id == viewModel.SelectedCategory.Id).SubCategories
                    .Exists(x => x.Id == viewModel.SelectedSubCategory.Id))
                return false;

            return string.IsNullOrEmpty(searchEntry.Text)
                   || document.FileName.ToLower().Contains(searchEntry.Text.ToLower())
                   || string.Join(";", document.Tags).ToLower().Contains(searchEntry.Text.ToLower());
        }

        private async void LstLocations_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            var selectedItem = e.ItemData;

            var location = selectedItem as SharePointLocationModel;
            if (location == null)
                return;

            if (isTapped)
                return;

            isTapped = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                busyHelper.SetIsBusy(true);
            });

            // Hides the location panel and resets the category lists and selections before
            // loading, so filters from the previous location do not carry over.
            viewModel.IsLocationVisible = false;
            viewModel.SelectedLocation = location;
            viewModel.FilterCategoriesList = viewModel.SelectedLocation.Categories;
            viewModel.FilterSubCategoriesList = new System.Collections.Generic.List<SharePointSubCategoryModel>();
            comboSubCategory.SelectedItem = null;

            viewModel.SelectedCategory = null;
            viewModel.SelectedSubCategory = null;

            await Task.Run(() =>
            {
                // Documents load off the UI thread; the indicator and flag are cleared only after
                // loading ends.
                viewModel.LoadDocuments();
            });
                
             Device.BeginInvokeOnMainThread(() =>
             {
                 busyHelper.SetIsBusy(false);
                 isTapped = false;
             });
        }

        private void SubCategory_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            if (e.Value is SharePointSubCategoryModel subCategory)
            {
                viewModel.SelectedSubCategory = subCategory;
            }
            else
            {
                // Clearing the combo too keeps its display in step with the cleared view-model
                // value.
                viewModel.SelectedSubCategory = null;
                comboSubCategory.SelectedItem = null;
            }

            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterDocuments;
                listView.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Every keystroke re-runs the full predicate over the list.
        /// </summary>
        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterDocuments;
                listView.DataSource.RefreshFilter();
            }
        }
    }
}
