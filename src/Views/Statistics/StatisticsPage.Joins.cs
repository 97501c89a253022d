/*
 * Fields of the partial StatisticsPage for its pull-to-refresh, two sort buttons and a list view,
 * and a nested holder whose LoadDataTemplate delegates to root.CreateStatisticItemTemplate, so
 * root must be set first.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.Buttons;

namespace Pelberia.Mobile.Views.Statistics
{
    public partial class StatisticsPage
    {
        private SfPullToRefresh pullToRefresh;
        private SfButton SfButtonSortByPercentage;
        private SfButton sfButtonSortByName;
        private SfListView TrainingCompletedViewSfListView;

        private sealed class TrainingItemTemplate
        {
            internal object[] parentValues;
            internal StatisticsPage root;

            internal object LoadDataTemplate() => root.CreateStatisticItemTemplate();
        }
    }
}
