/*
 * Keeps two leaderboards, all-time and current month, and derives the displayed CurrentRankingList
 * from whichever one the mode selects, narrowed by a region code. ItemsSourcesRefresh reloads both
 * lists and the signed-in user's rank and points. It, SetFilter and SetMode each end by rebuilding
 * the displayed list, so a new filter or mode applies at once. Displayed ranks are recomputed
 * locally on the filtered list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;

namespace Pelberia.Mobile.ViewModels
{
    public class RankingViewModel : BaseViewModel
    {
        public RankingViewModel()
        {
            // ALL is the filter value meaning no region restriction; the other codes are compared
            // against each entry's Region.
            Regions = new ObservableCollection<RegionModel>
            {
                new RegionModel {Code = "ALL", Name = Resources.AllRegion},
                new RegionModel {Code = "MTL", Name = "Montréal"},
                new RegionModel {Code = "OTT", Name = "Ottawa"},
                new RegionModel {Code = "QUE", Name = "Québec"},
            };
        }

        public List<RankingModel> CurrentRankingList
        {
            get => currentRankingList;
            set
            {
                currentRankingList = value;
                NotifyPropertyChanged(nameof(CurrentRankingList));
            }
        }

        public int MyPoints
        {
            get => myPoints;
            set
            {
                myPoints = value;
                NotifyPropertyChanged(nameof(MyPoints));
            }
        }

        public int MyRank
        {
            get => myRank;
            set
            {
                myRank = value;
                NotifyPropertyChanged(nameof(MyRank));
            }
        }

        public List<RankingModel> RankingAllTime
        {
            get => rankingAllTime;
            set
            {
                rankingAllTime = value;
                NotifyPropertyChanged(nameof(RankingAllTime));
            }
        }

        public List<RankingModel> RankingCurrentMonth
        {
            get => rankingCurrentMonth;
            set
            {
                rankingCurrentMonth = value;
                NotifyPropertyChanged(nameof(RankingCurrentMonth));
            }
        }

        public ObservableCollection<RegionModel> Regions { get; set; }

        public void FilterList()
        {
            // ALL copies the chosen list as is, while any other code keeps only entries whose
            // Region equals it exactly and drops entries with no region. The copy holds the same
            // RankingModel objects, so the Rank values written below change those shared entries
            // too.
            var tmpList = filter.Equals("ALL")
                ? new List<RankingModel>(allMode ? RankingAllTime : RankingCurrentMonth)
                : allMode
                    ? RankingAllTime.FindAll(x => !string.IsNullOrEmpty(x.Region) && x.Region.Equals(filter))
                    : RankingCurrentMonth.FindAll(x => !string.IsNullOrEmpty(x.Region) && x.Region.Equals(filter));
            try
            {
                // Dense ranking over the list order: equal points share a rank and the next lower
                // score gets one more, without gaps, and ties are detected only between
                // neighbours. Points 50, 50, 40 give ranks 1, 1, 2. The loop stops at the first
                // entry with zero points, so it and every entry after it keep whatever Rank they
                // already had.
                for (var i = 0; i < tmpList.Count; i++)
                {
                    if (tmpList[i].Points == 0)
                        break;
                    if (i == 0)
                        tmpList[i].Rank = 1;
                    else if (tmpList[i].Points == tmpList[i - 1].Points)
                        tmpList[i].Rank = tmpList[i - 1].Rank;
                    else
                        tmpList[i].Rank = tmpList[i - 1].Rank + 1;
                }

                CurrentRankingList = new List<RankingModel>(tmpList);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                throw;
            }
        }

        public void ItemsSourcesRefresh()
        {
            RankingAllTime = App.DranoLixApiClient.GetRankingAllTime().Data?.ToList() ?? new List<RankingModel>();
            RankingCurrentMonth = App.DranoLixApiClient.GetRankingCurrentMonth().Data?.ToList() ?? new List<RankingModel>();
            // MyRank and MyPoints come from the all-time list as loaded, before FilterList
            // rewrites ranks. A user missing from that list gets a new RankingModel's default
            // values.
            var currentUser = rankingAllTime.Find(x => x.Username == App.CurrentUser.Username) ?? new RankingModel();
            MyRank = currentUser.Rank;
            MyPoints = currentUser.Points;
            FilterList();
        }

        public void SetFilter(string filter)
        {
            this.filter = filter;
            FilterList();
        }

        public void SetMode(bool allMode)
        {
            this.allMode = allMode;
            FilterList();
        }

        private bool allMode;

        private List<RankingModel> currentRankingList;

        /// <summary>
        /// Starts as ALL, and allMode starts false, so the first display is the unfiltered
        /// current-month ranking.
        /// </summary>
        private string filter = "ALL";

        private int myPoints;

        private int myRank;

        private List<RankingModel> rankingAllTime = new List<RankingModel>();

        private List<RankingModel> rankingCurrentMonth = new List<RankingModel>();
    }
}
