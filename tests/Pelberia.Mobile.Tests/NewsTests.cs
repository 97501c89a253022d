using System;
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.NewsFeed;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    // Le fil de nouvelles et ce qui s'ouvre de lui, sur le stand-in du backend (section "news" du seed).
    public class NewsTests
    {
        private static Pelberia.Server.NewsData News => AppHost.Server.Area<Pelberia.Server.NewsData>("news");

        [Fact]
        public void Feed_shows_the_posts_newest_first_with_the_birthday_week_and_refreshes_with_preview_posts()
        {
            var feed = Feed(AppHost.LogIn());

            var posts = Posts(feed);
            Assert.Equal(posts.OrderByDescending(p => p.ReleaseDate).ToList(), posts);
            Assert.DoesNotContain(posts, p => p.Id == 10);
            Assert.Equal(10, posts.Count);
            var hiring = posts.Single(p => p.Id == 1);
            Assert.Contains("Six nouveaux compagnons", hiring.Text);
            Assert.Equal(2, hiring.LikeCount);
            var birthday = posts.Single(p => p.Type == NewsFeedType.Anniversary);
            Assert.Equal(DayOfWeek.Sunday, birthday.ReleaseDate.DayOfWeek);

            Tap(feed, g => g.CommandParameter == birthday, v => v is Label { IsVisible: true, Text: "Voir plus" });
            Assert.True(birthday.IsDetailVisible);
            Assert.Equal(new[] { "Éric Lavoie", "Nadia Bélanger" }, birthday.UsersBirthday.Select(u => u.CompleteName));

            App.GlobalOptions.DataWithPreview = true;
            feed.Named<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>("pullToRefresh").SendRefreshing();
            Assert.Equal(10, Posts(feed)[0].Id);
            var all = App.DranoLixApiClient.GetNewsFeedFiltered(0, 100).Data.Select(p => p.ReleaseDate);
            Assert.Equal(all.Skip(2).Take(3), App.DranoLixApiClient.GetNewsFeedFiltered(2, 3).Data.Select(p => p.ReleaseDate));
        }

        // Les éléments montrés, y compris les lignes des listes Syncfusion (leurs ItemViews) et le contenu à tirer.
        private static IEnumerable<Element> All(Element root)
            => root.Descendants().SelectMany(e => e switch
            {
                SfListView list => new[] { e }.Concat(list.ItemViews.SelectMany(All)),
                Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pull when pull.PullableContent != null => new[] { e }.Concat(All(pull.PullableContent)),
                _ => new[] { e }
            });

        private static void Tap(Element root, Func<TapGestureRecognizer, bool> which, Func<View, bool> where = null)
        {
            var view = All(root).OfType<View>().First(v => (where == null || where(v)) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(which));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(which).SendTapped(view);
        }

        private static NewsFeedListView Feed(Page frame) => frame.Descendants().OfType<NewsFeedListView>().Single();

        private static List<NewsFeedInformationModel> Posts(NewsFeedListView feed)
            => feed.Named<SfListView>("sfNewsFeedListView").ItemViews.Select(v => (NewsFeedInformationModel)v.BindingContext).ToList();
    }
}
