/*
 * Runs the news feed, events, surveys, notification centre, message box and office question
 * screens end to end. Each test logs in through AppHost, which resets the in-process backend to
 * its seed, then taps views the way a finger would. It checks both what the screen shows and what
 * the server stored. The private helpers at the end widen the element walk to list rows and
 * pullable content, so taps and searches reach views that Descendants alone misses. The tests
 * share the static App, the alert log and the server, so they run one at a time.
 */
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
        /// <summary>
        /// Reads the server's news area on each use, so assertions see what the app's calls
        /// actually stored rather than the app's own copies.
        /// </summary>
        private static Pelberia.Server.NewsData News => AppHost.Server.Area<Pelberia.Server.NewsData>("news");

        [Fact]
        public void Feed_shows_the_posts_newest_first_with_the_birthday_week_and_refreshes_with_preview_posts()
        {
            // Feed finds the single NewsFeedListView on the page shown after login.
            var feed = Feed(AppHost.LogIn());

            var posts = Posts(feed);
            // The rows must already be ordered newest first. Comparing them to a re-sorted copy
            // checks the order only.
            Assert.Equal(posts.OrderByDescending(p => p.ReleaseDate).ToList(), posts);
            // Post 10 is missing until DataWithPreview is turned on below, so without preview the
            // feed holds 10 posts.
            Assert.DoesNotContain(posts, p => p.Id == 10);
            Assert.Equal(10, posts.Count);
            var hiring = posts.Single(p => p.Id == 1);
            Assert.Contains("Six nouveaux compagnons", hiring.Text);
            Assert.Equal(2, hiring.LikeCount);
            var birthday = posts.Single(p => p.Type == NewsFeedType.Anniversary);
            // A week's birthday post is dated on the Sunday of that week.
            Assert.Equal(DayOfWeek.Sunday, birthday.ReleaseDate.DayOfWeek);

            // Several views of one row carry a recognizer for the same post, so the where filter
            // narrows the tap to the visible Voir plus label.
            Tap(feed, g => g.CommandParameter == birthday, v => v is Label { IsVisible: true, Text: "Voir plus" });
            Assert.True(birthday.IsDetailVisible);
            var celebrants = birthday.UsersBirthday.Select(u => u.CompleteName).ToList();
            // Intersect keeps the celebrants' order and drops every name outside the fixed list.
            // The check therefore holds whatever other birthdays the seed contains.
            Assert.Equal(new[] { "Éric Lavoie", "Nadia Bélanger" }, celebrants.Intersect(new[] { "Éric Lavoie", "Martin Roy", "Nadia Bélanger" }));

            // Preview data only takes effect on the next refresh, which must bring post 10 to the
            // top.
            App.GlobalOptions.DataWithPreview = true;
            feed.Named<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>("pullToRefresh").SendRefreshing();
            Assert.Equal(10, Posts(feed)[0].Id);
            // Server paging works as skip and take: asking for 2 and 3 must return the third to
            // fifth release dates of the full list of up to 100.
            var all = App.DranoLixApiClient.GetNewsFeedFiltered(0, 100).Data.Select(p => p.ReleaseDate);
            Assert.Equal(all.Skip(2).Take(3), App.DranoLixApiClient.GetNewsFeedFiltered(2, 3).Data.Select(p => p.ReleaseDate));
        }

        [Fact]
        public void Search_lists_the_posts_matching_every_word_and_opens_the_one_tapped()
        {
            var feed = Feed(AppHost.LogIn());
            var app = Application.Current;
            // The results list is the feed's other SfListView with an item template, distinct from
            // the posts list.
            var results = feed.Descendants().OfType<SfListView>().First(l => l.ItemTemplate != null && l != feed.Named<SfListView>("sfNewsFeedListView"));

            var viewModel = (ViewModels.NewsFeedViewModel)feed.BindingContext;
            // Type waits for the view model to fill ResultList, because the search runs after a
            // delay. Every word must match, so a single post remains.
            Type(feed.Named<Entry>("searchEntry"), "chantier pont", () => viewModel.ResultList != null);
            Assert.Equal(new[] { "Nouveau chantier : le pont de la rivière des Prairies" }, results.ItemViews.Select(v => ((ViewModels.NewsFeedSearchResultModel)v.BindingContext).Name));

            // Tapping the one result opens the detail page of post 3.
            results.SendItemTapped(results.ItemViews[0].BindingContext);
            var detail = Assert.IsType<NewsFeedDetailPage>(app.Shown());
            Assert.Equal(3, ((ViewModels.NewsFeedViewDetailModel)detail.BindingContext).Model.Id);

            // A word with no match clears the previous results: ResultList goes back to null and
            // the list shows no rows.
            Type(feed.Named<Entry>("searchEntry"), "grue", () => viewModel.ResultList == null);
            Assert.Null(viewModel.ResultList);
            Assert.Empty(results.ItemViews);
        }

        [Fact]
        public void Tapping_a_post_image_opens_its_detail_and_counts_the_view_on_the_server()
        {
            var feed = Feed(AppHost.LogIn());
            var app = Application.Current;
            var hiring = Posts(feed).Single(p => p.Id == 1);

            // The image view of the post carries its recognizer, and tapping it opens the detail
            // modal.
            Tap(feed, g => g.CommandParameter == hiring, v => v is Image);

            var detail = Assert.IsType<NewsFeedDetailPage>(app.Shown());
            var model = ((ViewModels.NewsFeedViewDetailModel)detail.BindingContext).Model;
            Assert.Contains("Six nouveaux compagnons", All(detail).OfType<XamForms.HtmlLabel.HtmlLabel>().Single().Text);
            Assert.True(model.DisplaySingleImage);
            Assert.Equal("https://pelberia.example/newsfeed/embauche.jpg", model.ImageUrl);
            Assert.Contains(All(detail).OfType<Label>(), l => l.Text == "2");
            // The open is counted once on the server, giving 13. The feed's model is updated to
            // the same count, and the user is recorded among those who opened the post.
            Assert.Equal(13, News.Posts.Single(p => p.Id == 1).Views);
            Assert.Equal(13, hiring.ViewCount);
            Assert.Contains("00123", News.Posts.Single(p => p.Id == 1).OpenedBy);

            // Un post lié à un contenu de formation ouvre ce contenu.
            app.MainPage.Navigation.PopModalAsync();
            // Post 9 is linked to training content, so its image opens FormationDetail for content
            // 1001 instead of the news detail.
            Tap(feed, g => g.CommandParameter == Posts(feed).Single(p => p.Id == 9), v => v is Image);
            Assert.Equal(1001, ((ViewModels.ContentViewModel)Assert.IsType<FormationDetail>(app.Shown()).BindingContext).ContentModel.Id);
        }

        [Fact]
        public void Tapping_an_image_of_a_carousel_opens_the_post_of_that_carousel()
        {
            var feed = Feed(AppHost.LogIn());
            var app = Application.Current;
            // The carousel is found by the post bound to it, post 3.
            var carousel = All(feed).OfType<CarouselView>().Single(c => c.BindingContext is NewsFeedInformationModel { Id: 3 });

            // Any image of the carousel, here the second, opens the carousel's post rather than
            // the image alone.
            var image = carousel.ItemViews[1];
            image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);

            Assert.Equal(3, ((ViewModels.NewsFeedViewDetailModel)Assert.IsType<NewsFeedDetailPage>(app.Shown()).BindingContext).Model.Id);
            // Opening from the carousel counts one view on post 3, the same 45 that View more
            // gives in the next test.
            Assert.Equal(45, News.Posts.Single(p => p.Id == 3).Views);
        }

        [Fact]
        public void View_more_shows_the_text_in_place_counts_one_view_and_view_less_hides_it()
        {
            var feed = Feed(AppHost.LogIn());
            var bridge = Posts(feed).Single(p => p.Id == 3);

            // View more expands the text in place and still counts one view on the server.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { IsVisible: true, Text: "Voir plus" });
            Assert.True(bridge.IsDetailVisible);
            Assert.Equal(45, News.Posts.Single(p => p.Id == 3).Views);

            // View less hides the text again. The label is picked by its new text, since both
            // labels belong to the same post.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { IsVisible: true, Text: "Voir moins" });
            Assert.False(bridge.IsDetailVisible);
        }

        [Fact]
        public void Like_and_unlike_a_post_and_the_birthday_post_and_list_who_liked()
        {
            var feed = Feed(AppHost.LogIn());
            var bridge = Posts(feed).Single(p => p.Id == 3);
            var birthday = Posts(feed).Single(p => p.Type == NewsFeedType.Anniversary);

            // The like label is picked by its glyph and visibility. One tap sets Liked, raises the
            // count to 1, and stores a single like by the user on the server.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { IsVisible: true, Text: "\uf2d5" });
            Assert.True(bridge.Liked);
            Assert.Equal(1, bridge.LikeCount);
            Assert.Equal(new[] { "00123" }, News.Posts.Single(p => p.Id == 3).Likes.Select(l => l.Username));

            // The label showing the count 1 opens the social panel on its first tab. That tab
            // lists who liked the post by full name.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { Text: "1" });
            var social = ((ViewModels.NewsFeedViewModel)feed.BindingContext).SocialMediaViewModel;
            Assert.Equal(0, social.SelectedIndexSocialTab);
            Assert.Equal(new[] { "Marc Roy" }, social.Likes.Select(l => l.CompleteName));

            // A like on the birthday post is stored on the server's birthday week, not on a post.
            Tap(feed, g => g.CommandParameter == birthday, v => v is Label { IsVisible: true, Text: "\uf2d5" });
            Assert.Equal(1, birthday.LikeCount);
            Assert.Single(News.BirthdayWeeks.Single().Likes);

            // The other glyph, visible once liked, removes the like both in the model and on the
            // server.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { IsVisible: true, Text: "\uf2d1" });
            Assert.False(bridge.Liked);
            Assert.Equal(0, bridge.LikeCount);
            Assert.Empty(News.Posts.Single(p => p.Id == 3).Likes);
        }

        [Fact]
        public void Comment_with_a_mention_is_stored_listed_and_notifies_the_employee_but_an_empty_one_is_not_sent()
        {
            var feed = Feed(AppHost.LogIn());
            var bridge = Posts(feed).Single(p => p.Id == 3);
            // The comment glyph opens the same panel on its second tab, loaded with the post's two
            // stored comments.
            Tap(feed, g => g.CommandParameter == bridge, v => v is Label { Text: "\uf075" });
            var social = ((ViewModels.NewsFeedViewModel)feed.BindingContext).SocialMediaViewModel;
            Assert.Equal(1, social.SelectedIndexSocialTab);
            Assert.Equal(2, social.Comments.Count);
            int stored = News.Comments.Count;

            // Sending with no text stores nothing.
            Tap(feed, g => g.Command == social.CreateCommentCommand);
            Assert.Equal(stored, News.Comments.Count);

            var entry = All(feed).OfType<Entry>().Single(e => e.Placeholder == "Écrivez un message...");
            // The text grows one character at a time as typing would, so the mention search sees
            // each prefix and suggests users from the word after @.
            for (int i = 1; i <= "Bravo @jul".Length; i++)
            {
                entry.Text = "Bravo @jul".Substring(0, i);
            }

            var suggestions = All(feed).OfType<Syncfusion.XForms.TabView.SfTabView>().Single().Named<SfListView>("listSuggest");
            Assert.Equal(new[] { "Julie Tremblay" }, social.SearchingUsers.Select(u => u.CompleteName));
            // Choosing the suggestion replaces the partial @jul with the user's full tag.
            suggestions.SendItemTapped(social.SearchingUsers[0]);
            Assert.Equal("Bravo @julie00124", social.CurrentComment);
            Tap(feed, g => g.Command == social.CreateCommentCommand);

            var comment = News.Comments.Last();
            // The stored comment keeps its author, the raw text with the tag, and post id 3.
            Assert.Equal(("00123", "Bravo @julie00124", 3), (comment.Username, comment.Text, comment.RelatedId));
            Assert.Equal(3, social.Comments.Count);
            // The comment's details split into a plain part with no username and a mention part
            // naming 00124.
            Assert.Equal(new[] { null, "00124" }, social.Comments.Last().Details.Select(d => d.Username));
            Assert.Equal(3, bridge.CommentCount);
            // The mentioned employee gets a CommentNewsFeed notification whose raw Id is the new
            // comment's id.
            Assert.Contains(News.Notifications, n => n.Username == "00124" && n.Type == NotificationCenterEnum.CommentNewsFeed && (int)n.Raw["Id"] == comment.Id);

            // Un commentaire d'espaces est refusé; les commentaires d'un autre post s'ouvrent ensuite.
            entry.Text = "   ";
            // A whitespace-only comment is refused, so the stored count stays at one more than
            // before.
            Tap(feed, g => g.Command == social.CreateCommentCommand);
            Assert.Equal(stored + 1, News.Comments.Count);
            Tap(feed, g => g.CommandParameter == Posts(feed).Single(p => p.Id == 1), v => v is Label { Text: "\uf075" });
            var other = ((ViewModels.NewsFeedViewModel)feed.BindingContext).SocialMediaViewModel;
            // Opening another post's comments moves the panel to that post: second tab, and no
            // comments for post 1.
            Assert.Equal((1, 0), (other.SelectedIndexSocialTab, other.Comments.Count));
        }

        [Fact]
        public void Events_tab_lists_coming_and_past_events_and_an_answered_attendance_is_stored_and_shown_again()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            // The frame's tab whose recognizer has parameter 3 shows the events view.
            frame.Tap("3");
            var events = frame.Descendants().OfType<Views.Event.EventList2View>().Single();
            var coming = events.Named<SfListView>("EventToComeListView");
            // Without preview, event 1 is upcoming and event 2 is past. After the refresh with
            // preview data, event 3 comes ahead of event 1.
            Assert.Equal(new[] { 1 }, coming.ItemViews.Select(v => ((EventModel)v.BindingContext).Id));
            Assert.Equal(new[] { 2 }, events.Named<SfListView>("PastEventsListView").ItemViews.Select(v => ((EventModel)v.BindingContext).Id));
            App.GlobalOptions.DataWithPreview = true;
            events.Named<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>("pullToRefresh").SendRefreshing();
            Assert.Equal(new[] { 3, 1 }, coming.ItemViews.Select(v => ((EventModel)v.BindingContext).Id));

            // Index 1 now holds event 1, behind the preview event.
            coming.SendItemTapped(coming.ItemViews[1].BindingContext);
            var detail = Assert.IsType<EventDetail>(app.Shown());
            Assert.Contains(All(detail).OfType<Label>(), l => l.Text == "Épluchette de blé d'Inde");
            Assert.Contains("00123", News.Events.Single(e => e.Id == 1).OpenedBy);
            // The recognizer with parameter 1 answers the yes or no question with yes, and the
            // editor holds the text answer.
            Tap(detail, g => g.CommandParameter as string == "1");
            All(detail).OfType<Editor>().Single().Text = "Arachides";
            Save(detail);

            // Saving stores a yes attendance for this user and shows the thank-you label with no
            // alert.
            Assert.True(News.Attendances.Single(a => a.EventId == 1 && a.Username == "00123").Answer);
            Assert.True(detail.Named<Label>("lblThankYou").IsVisible);
            Assert.Empty(Page.Alerts);

            // After the page disappears, reopening the same event shows it as already answered,
            // with both answers reloaded.
            detail.SendDisappearing();
            coming.SendItemTapped(coming.ItemViews[1].BindingContext);
            var again = (ViewModels.EventDetailViewModel)app.Shown().BindingContext;
            Assert.True(again.DisplayAlreadyAnswered);
            Assert.True(again.Questions[0].Answer.AnswerYesOrNo.Answer);
            Assert.Equal("Arachides", again.Questions[1].Answer.AnswerText);
        }

        [Fact]
        public void Event_image_gallery_shows_the_thumbnails_then_the_one_tapped()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            frame.Tap("3");
            var coming = frame.Descendants().OfType<Views.Event.EventList2View>().Single().Named<SfListView>("EventToComeListView");
            // Without preview data, index 0 is event 1.
            coming.SendItemTapped(coming.ItemViews[0].BindingContext);
            var viewModel = (ViewModels.EventDetailViewModel)app.Shown().BindingContext;

            Tap(app.Shown(), g => g.Command == viewModel.ShowImageGalleryCommand);

            var gallery = Assert.IsType<Views.Shared.ImageGalleryPage>(app.Shown());
            // Three images carry a recognizer. Tapping the one with parameter 2 selects that image
            // and hides the thumbnails.
            Assert.Equal(3, gallery.Descendants().OfType<FFImageLoading.Forms.CachedImage>().Count(i => i.GestureRecognizers.Count > 0));
            Tap(gallery, g => Equals(g.CommandParameter, 2));
            var galleryModel = (ViewModels.Statistics.ImageGalleryViewModel)gallery.BindingContext;
            Assert.Equal((2, false), (galleryModel.SelectedIndex, galleryModel.IsVisibleThumbnail));
            Assert.Equal("https://pelberia.example/newsfeed/epluchette-3.jpg", galleryModel.Images[galleryModel.SelectedIndex].Image);
        }

        [Fact]
        public void Survey_from_the_feed_refuses_a_missing_answer_then_stores_every_kind_and_grants_its_points()
        {
            var feed = Feed(AppHost.LogIn());
            var app = Application.Current;
            // Post 5 leads to survey 1, so its image opens the survey page instead of the news
            // detail.
            Tap(feed, g => g.CommandParameter is NewsFeedInformationModel { Id: 5 }, v => v is Image);
            var survey = Assert.IsType<SurveyDetailPage>(app.Shown());
            var viewModel = (ViewModels.NewsFeed.SurveyDetailViewModel)survey.BindingContext;
            Assert.Equal(5, viewModel.Questions.Count);

            // Saving with required answers missing only shows this alert and stores nothing.
            Save(survey);
            Assert.Equal("Veuillez répondre à toutes les questions obligatoires.", Page.Alerts.Last().Message);
            Assert.Empty(News.Answers);

            All(survey).OfType<Editor>().Single().Text = "Échafaudages sans garde-corps";
            // Parameter 0 answers the yes or no question with no, which enables the entry bound to
            // that question for the reason.
            Tap(survey, g => g.CommandParameter as string == "0");
            All(survey).OfType<Entry>().First(e => e.IsEnabled && e.BindingContext == viewModel.Questions[1]).Text = "Pas d'ancrage";
            // A list choice, a scale value of 4 and an employee for top position 1 follow, giving
            // one answer of each kind.
            All(survey).OfType<Syncfusion.XForms.Buttons.SfCheckBox>().Single(c => c.Text == "Gants").SendClicked();
            Tap(survey, g => g.CommandParameter is DynamicFormQuestionScaleItemModel { Value: 4 });
            Tap(survey, g => g.CommandParameter is DynamicFormEmployeeTopModel { Position: 1 });
            All(survey).OfType<Entry>().Single(e => e.Placeholder == "Rechercher" && e.IsEnabled).Text = "Luc";
            // The search text must leave exactly one user, and tapping that user fills position 1
            // with 00125.
            All(survey).OfType<SfListView>().Single(l => l.ItemsSource == viewModel.SearchingUsers).SendItemTapped(viewModel.SearchingUsers.Single());
            Save(survey);

            // Answers are stored as raw JSON in question order. Index 2 holds the Guid of the
            // chosen list item.
            var answers = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DynamicFormAnswerModel>>(News.Answers.Single(a => a.Username == "00123").AnswerRaw);
            Assert.Equal("Échafaudages sans garde-corps", answers[0].AnswerText);
            Assert.Equal((false, "Pas d'ancrage"), (answers[1].AnswerYesOrNo.Answer.Value, answers[1].AnswerYesOrNo.AnswerIfNo));
            Assert.Equal(new[] { Guid.Parse("00000000-0000-4000-8000-000000000202") }, answers[2].AnswerList.Ids);
            Assert.Equal(4, answers[3].AnswerScale);
            Assert.Equal("00125", answers[4].AnswerEmployeeTop.EmployeeTops[0].Username);
            // The survey grants its own 25 points to this user once, and the bonus label shows
            // that value.
            Assert.Equal(25, News.BonusPoints.Single(b => b.Username == "00123" && b.SurveyId == 1).Points);
            Assert.True(survey.Named<Label>("lblThankYou").IsVisible);
            Assert.Contains("25", survey.Named<Label>("lblBonusPoints").Text);
            // A new page for survey 1 now shows it as already answered.
            Assert.True(new SurveyDetailPage(1).Named<Label>("lblAlreadyAnswered").IsVisible);
        }

        [Fact]
        public void Notification_center_lists_each_kind_opens_where_it_says_and_deleting_one_drops_the_not_viewed_count()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            // The tab with parameter 5 shows the menu, and the view model counts nine
            // notifications at this point.
            frame.Tap("5");
            Assert.Equal(9, App.ViewModel.NbNotificationCenter);
            var menu = frame.Descendants().OfType<Views.Menu.MenuView>().Single();
            Tap(menu, g => g.Command == ((ViewModels.MenuViewModel)menu.BindingContext).NotificationCenterCommand);
            var center = Assert.IsType<Views.NotificationCenter.NotificationCenterPage>(app.Shown());
            var list = center.Named<SfListView>("notificationListView");
            var notifications = list.ItemViews.Select(v => (Models.NotificationCenter.NotificationCenterModel)v.BindingContext).ToList();
            // Each value of NotificationCenterEnum appears exactly once. The sorted lists are
            // compared, so display order does not matter.
            Assert.Equal(Enum.GetValues<NotificationCenterEnum>().OrderBy(t => t), notifications.Select(n => n.Type).OrderBy(t => t));
            Assert.Contains(All(list).OfType<Label>(), l => l.Text == "Nouveau message");
            Assert.Equal("Horaire des fêtes - Le bureau sera fermé du 24 décembre au 2 janvier.", notifications.Single(n => n.Type == NotificationCenterEnum.Message).Description);
            Assert.Equal("Épluchette de blé d'Inde", notifications.Single(n => n.Type == NotificationCenterEnum.Event).Description);

            // Each kind opens its own target as a modal, which is popped before the next tap. The
            // news kind opens post 1.
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.NewsFeed));
            Assert.Equal(1, ((ViewModels.NewsFeedViewDetailModel)Assert.IsType<NewsFeedDetailPage>(app.Shown()).BindingContext).Model.Id);
            app.MainPage.Navigation.PopModalAsync();
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.Message));
            Assert.Equal("Horaire des fêtes", ((Views.Profile.MessageDetailPage)app.Shown()).Named<SfListView>("listView").ItemViews.Select(v => ((ReadMessageModel)v.BindingContext).Subject).Single());
            app.MainPage.Navigation.PopModalAsync();
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.Survey));
            Assert.IsType<SurveyDetailPage>(app.Shown());
            app.MainPage.Navigation.PopModalAsync();
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.Content));
            Assert.Equal(1001, ((ViewModels.ContentViewModel)Assert.IsType<FormationDetail>(app.Shown()).BindingContext).ContentModel.Id);
            app.MainPage.Navigation.PopModalAsync();
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.CommentContent));
            var commented = (ViewModels.ContentViewModel)Assert.IsType<FormationDetail>(app.Shown()).BindingContext;
            Assert.Equal((1003, 1), (commented.ContentModel.Id, commented.CommentCount));
            app.MainPage.Navigation.PopModalAsync();
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.NewAssignation));
            // A new assignment opens the calendar on tomorrow's date.
            Assert.Equal(DateTime.Today.AddDays(1), ((CalendarViewModel)Assert.IsType<Views.Profile.Calendar.CalendarPage>(app.Shown()).BindingContext).SelectedDate.Date);
            app.MainPage.Navigation.PopModalAsync();
            // Opening these notifications marks them viewed on the server, leaving five not
            // viewed.
            Assert.Equal(5, App.DranoLixApiClient.GetNotificationNotViewCount().Data);

            Page.AlertReply = alert => alert.Accept;
            try
            {
                int index = notifications.FindIndex(n => n.Type == NotificationCenterEnum.Event);
                // Swiping the event row shows its swipe view. Its recognizer, matched by any,
                // deletes the row once the confirmation is accepted.
                list.SendSwipeStarted(index);
                list.SendSwipeEnded(index, 100);
                Tap(list.SwipeView, g => true);
            }
            finally
            {
                Page.AlertReply = null;
            }

            // The event notification is deleted on the server and its row leaves the list. The
            // not-viewed count drops from 5 to 4, so it had not been viewed.
            Assert.DoesNotContain(News.Notifications, n => n.Username == "00123" && n.Type == NotificationCenterEnum.Event);
            Assert.Equal(10, list.ItemViews.Count);
            Assert.Equal(4, App.DranoLixApiClient.GetNotificationNotViewCount().Data);

            // Une publication retirée depuis : l'avis le dit et la page reste.
            News.Posts.Single(p => p.Id == 1).IsActive = false;
            // With post 1 made inactive on the server, its notification shows the not-found alert
            // and the centre stays on screen.
            list.SendItemTapped(notifications.Single(n => n.Type == NotificationCenterEnum.NewsFeed));
            Assert.Equal(Properties.Resources.NewsFeedAssociatedNotFound, Page.Alerts.Last().Message);
            Assert.Same(center, app.Shown());
        }

        [Fact]
        public void Message_box_lists_reads_replies_and_deletes_messages_on_the_server()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            // The tab with parameter 1 shows the profile view, where two messages are unread.
            frame.Tap("1");
            var profile = frame.Descendants().OfType<Views.Profile.ProfileView>().Single();
            Assert.Equal(2, App.ViewModel.NbMessage);
            Tap(profile, g => g.Command == ((ProfileTestViewModel)profile.BindingContext).MessageBoxCommand);
            var box = Assert.IsType<Views.Profile.MessageBoxPage>(app.Shown());
            var list = box.Named<SfListView>("lstMessages");
            var messages = list.ItemViews.Select(v => (ReadMessageModel)v.BindingContext).ToList();
            // Messages appear in this order, each with the sender's name as the server gives it.
            Assert.Equal(new[] { "Horaire des fêtes", "Coffrage des piles", "Formation obligatoire" }, messages.Select(m => m.Subject));
            Assert.Equal("Julie Tremblay", messages[1].Sender);

            // Opening a message sets ReadOn on the server and in the list's model, and the unread
            // count drops to 1.
            list.SendItemTapped(messages[0]);
            var detail = Assert.IsType<Views.Profile.MessageDetailPage>(app.Shown());
            Assert.NotNull(News.Messages.Single(m => m.Id == 601).Recipients.Single(r => r.Username == "00123").ReadOn);
            Assert.Equal(1, App.ViewModel.NbMessage);
            Assert.NotNull(messages[0].ReadOn);

            // The reply glyph opens the write page with the subject copied as its title.
            Tap(detail, g => true, v => v is Label { IsVisible: true, Text: "\uf45a" });
            var write = Assert.IsType<Views.Profile.WriteMessagePage>(app.Shown());
            Assert.Equal("Horaire des fêtes", write.Named<Entry>("txtTitle").Text);
            write.Named<Editor>("txtEditor").Text = "Merci, bonnes vacances!";
            // Sending stores a reply threaded under 601 and records an outgoing notice to the
            // office in the server's outbox.
            write.Named<Syncfusion.XForms.Buttons.SfButton>("btnSend").SendClicked();
            var reply = News.Messages.Single(m => m.ThreadId == 601 && m.Id != 601);
            Assert.Equal(("00123", "Merci, bonnes vacances!"), (reply.From, reply.Text));
            Assert.Contains(AppHost.Server.Outbox, o => o.StartsWith("message to office from 00123"));

            Page.AlertReply = alert => alert.Accept;
            try
            {
                // The delete glyph is matched on the row bound to message 601, and the
                // confirmation is auto-accepted.
                Tap(app.Shown(), g => true, v => v is Label { IsVisible: true, Text: "\uf1c0", BindingContext: ReadMessageModel { Id: 601 } });
            }
            finally
            {
                Page.AlertReply = null;
            }

            // Deleting deactivates only this user's copy as a recipient, and the row leaves the
            // list.
            Assert.False(News.Messages.Single(m => m.Id == 601).Recipients.Single(r => r.Username == "00123").IsActive);
            Assert.Equal(new[] { "Coffrage des piles", "Formation obligatoire" }, list.ItemViews.Select(v => ((ReadMessageModel)v.BindingContext).Subject));

            // Le lien d'un message de formation ouvre son contenu.
            list.SendItemTapped(messages[2]);
            // The training link is found by the name of the handler wired to its Tapped event, and
            // tapping it opens content 1001.
            Tap(app.Shown(), g => AppHost.IsHandler(g, "TrainingContent_OnTapped"), v => v.IsVisible);
            Assert.Equal(1001, ((ViewModels.ContentViewModel)Assert.IsType<FormationDetail>(app.Shown()).BindingContext).ContentModel.Id);
        }

        [Fact]
        public void Question_to_the_office_is_sent_and_stored_but_an_empty_one_cannot_be_sent()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            frame.Tap("5");
            var menu = frame.Descendants().OfType<Views.Menu.MenuView>().Single();
            Tap(menu, g => g.Command == ((ViewModels.MenuViewModel)menu.BindingContext).QuestionCommentCommand);
            var page = Assert.IsType<QuestionCommentPage>(app.Shown());
            var send = page.Named<Syncfusion.XForms.Buttons.SfButton>("btnSend");

            // With the editor empty, the click stores nothing.
            send.SendClicked();
            Assert.Empty(News.QuestionComments);

            page.Named<Editor>("txtEditor").Text = "Le casier 12 ne ferme plus.";
            send.SendClicked();
            // The message is stored under the user's name, a confirmation alert shows, and the
            // page closes.
            Assert.Equal(("00123", "Le casier 12 ne ferme plus."), (News.QuestionComments.Single().Username, News.QuestionComments.Single().Message));
            Assert.Equal("Message envoyé", Page.Alerts.Last().Title);
            Assert.IsNotType<QuestionCommentPage>(app.Shown());
        }

        [Fact]
        public void Server_refuses_an_incomplete_form_and_grants_a_survey_s_points_once_at_its_own_value()
        {
            AppHost.LogIn();
            var client = App.DranoLixApiClient;
            // Calls the API client directly. An empty answer array is refused, and points cannot
            // be granted before the survey is answered.
            Assert.False(client.AnswerSurvey(1, "[]").Data);
            Assert.NotEqual(Result.Success, client.CreateBonusPointsFromSurvey(1, 25).Result);

            // Ids follow a fixed Guid pattern ending in the zero-padded number, so q(101) ends in
            // 000000000101.
            var q = new Func<int, Guid>(n => Guid.Parse($"00000000-0000-4000-8000-{n:D12}"));
            var answers = new[]
            {
                new DynamicFormAnswerModel { QuestionId = q(101), AnswerText = "Bruit" },
                new DynamicFormAnswerModel { QuestionId = q(102), AnswerYesOrNo = new DynamicFormAnswerYesOrNoModel { Answer = true } },
                new DynamicFormAnswerModel { QuestionId = q(103), AnswerList = new DynamicFormAnswerListModel { Ids = new List<Guid> { q(201) } } },
                new DynamicFormAnswerModel { QuestionId = q(104), AnswerScale = 2 }
            };
            // These four answers are enough for the server to accept the survey.
            Assert.True(client.AnswerSurvey(1, Newtonsoft.Json.JsonConvert.SerializeObject(answers)).Data);
            // Points are granted only at the survey's own value and only once: 500 is refused, 25
            // succeeds, then a second 25 is refused.
            Assert.NotEqual(Result.Success, client.CreateBonusPointsFromSurvey(1, 500).Result);
            Assert.Equal(25, client.CreateBonusPointsFromSurvey(1, 25).Data);
            Assert.NotEqual(Result.Success, client.CreateBonusPointsFromSurvey(1, 25).Result);
            Assert.True(client.GetSurveyById(1).Data.HasAlreadyResponded);
        }

        [Fact]
        public void Notifications_and_messages_belong_to_their_employee_and_a_message_is_marked_read_once()
        {
            // As employee 00124, the client sees only notification 912. It cannot delete 901 or
            // read message 5001, which belong to someone else.
            AppHost.LogIn("00124", "Contremaitre1");
            var client = App.DranoLixApiClient;
            Assert.Equal(new[] { 912 }, client.GetAllNotifications().Data.Select(n => n.Id));
            Assert.False(client.DeleteNotification(901).Data);
            Assert.Contains(News.Notifications, n => n.Id == 901);
            Assert.Null(client.GetMessage(5001).Data);

            // Marking read returns 1 the first time and 0 once the message is already read.
            Assert.Equal(1, client.UpdateMessageToRead(5002).Data);
            Assert.Equal(0, client.UpdateMessageToRead(5002).Data);
            Assert.Equal(new[] { "Horaire des fêtes" }, client.GetAllMessages("00124").Data.Select(m => m.Subject));
            // Listing another employee's messages fails.
            Assert.NotEqual(Result.Success, client.GetAllMessages("00123").Result);
        }

        [Fact]
        public void Birthday_comment_notification_opens_the_birthday_post_of_its_week_with_its_comment()
        {
            var frame = AppHost.LogIn();
            var app = Application.Current;
            frame.Tap("5");
            var menu = frame.Descendants().OfType<Views.Menu.MenuView>().Single();
            Tap(menu, g => g.Command == ((ViewModels.MenuViewModel)menu.BindingContext).NotificationCenterCommand);
            var list = app.Shown().Named<SfListView>("notificationListView");

            // The CommentAnniversary notification opens a birthday post rather than a regular one.
            list.SendItemTapped(list.ItemViews.Select(v => v.BindingContext).OfType<Models.NotificationCenter.NotificationCenterModel>().Single(n => n.Type == NotificationCenterEnum.CommentAnniversary));

            var detail = (ViewModels.NewsFeedViewDetailModel)Assert.IsType<NewsFeedDetailPage>(app.Shown()).BindingContext;
            Assert.True(detail.IsAnniversaryType);
            // The post is dated on the Sunday that starts last week: today minus 7 minus the
            // weekday number. On a Wednesday (3), that goes back 10 days.
            Assert.Equal(DateTime.Today.AddDays(-7 - (int)DateTime.Today.DayOfWeek), detail.Model.ReleaseDate);
            Assert.Equal(new[] { "Martin Roy" }, detail.UsersBirthday.Select(u => u.CompleteName).Intersect(new[] { "Éric Lavoie", "Martin Roy", "Nadia Bélanger" }));
            // The post's single comment is loaded with it, and the comment count matches.
            Assert.Equal("Bonne fête ", detail.SocialMediaViewModel.Comments.Single().Details[0].Detail);
            Assert.Equal(1, detail.CommentCount);
        }

        // Le bouton Enregistrer : le pied de la liste des questions, construit de son gabarit comme la liste le montre.
        private static void Save(Page page)
            => ((Syncfusion.XForms.Buttons.SfButton)page.Named<SfListView>("sfListViewQuestions").FooterTemplate.CreateContent()).SendClicked();

        // Tape un texte comme au clavier, puis laisse passer le délai de recherche de la page (jusqu'à ce que done le dise).
        private static void Type(Entry entry, string text, Func<bool> done)
        {
            entry.Text = text;
            // Polls every 100 ms for at most 5 seconds. On timeout it returns without failing and
            // leaves the failure to the asserts that follow.
            var until = DateTime.Now.AddSeconds(5);
            do
            {
                System.Threading.Thread.Sleep(100);
            }
            while (!done() && DateTime.Now < until);
        }

        // Les éléments montrés, y compris les lignes des listes Syncfusion (leurs ItemViews) et le contenu à tirer.
        private static IEnumerable<Element> All(Element root)
            => root.Descendants().SelectMany(e => e switch
            {
                SfListView list => new[] { e }.Concat(list.ItemViews.SelectMany(All)),
                Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pull when pull.PullableContent != null => new[] { e }.Concat(All(pull.PullableContent)),
                Syncfusion.XForms.TextInputLayout.SfTextInputLayout input when input.TrailingView != null => new[] { e }.Concat(All(input.TrailingView)),
                _ => new[] { e }
            });

        /// <summary>
        /// Unlike AppHost.Tap, this walks All, so list rows and pullable content are reached. The
        /// where filter limits which view may carry the matching recognizer, and First throws if
        /// none does.
        /// </summary>
        private static void Tap(Element root, Func<TapGestureRecognizer, bool> which, Func<View, bool> where = null)
        {
            var view = All(root).OfType<View>().First(v => (where == null || where(v)) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(which));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(which).SendTapped(view);
        }

        /// <summary>
        /// Single throws if the page holds no feed or more than one.
        /// </summary>
        private static NewsFeedListView Feed(Page frame) => frame.Descendants().OfType<NewsFeedListView>().Single();

        /// <summary>
        /// Reads the binding context of each built row of the posts list, in display order.
        /// </summary>
        private static List<NewsFeedInformationModel> Posts(NewsFeedListView feed)
            => feed.Named<SfListView>("sfNewsFeedListView").ItemViews.Select(v => (NewsFeedInformationModel)v.BindingContext).ToList();
    }
}
