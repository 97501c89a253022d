/*
 * Keeps each post and comment action of the feed list reachable two ways: a host may supply a
 * plain EventHandler or an ICommand, and paired bindable properties with propertyChanged callbacks
 * convert one into the other. Setting a handler installs a Command that, when executed, invokes
 * whatever handler the control holds at that moment. For the reaction, navigation, record-info,
 * click, double-click and comment-loading pairs, setting a command also installs a handler that
 * checks CanExecute and runs it, with _isSyncingCommand stopping the two callbacks from feeding
 * each other. The other command callbacks only re-wrap a foreign ICommand in a Command, and that
 * recursion ends because the wrapper passes their type test. The control also tracks taps for
 * double-tap detection, forwards selection events and builds each item's layout in code.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Forms;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Helpers.Animation;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Relatives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        #region Bindable properties
        //Activity Post click event handler - exposed as bindable property
        public static readonly BindableProperty PostClickEventHandlerProperty =
            BindableProperty.Create(propertyName: nameof(OpenReactionsCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnPostClicked);

        //Activity Post double click event handler - exposed as bindable property
        public static readonly BindableProperty PostDoubleClickedProperty =
            BindableProperty.Create(propertyName: nameof(PostDoubleClickedCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnPostDoubleClicked);

        //Activity Post show record information event handler - exposed as bindable property
        public static readonly BindableProperty ShowRecordInfoProperty =
            BindableProperty.Create(propertyName: nameof(ShowRecordInfoCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnShowRecordInfo);

        //Activity Post edit event handler - exposed as bindable property
        public static readonly BindableProperty EditPostEventProperty =
            BindableProperty.Create(propertyName: nameof(EditCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnEditPost);

        /// <summary>
        /// Share handler slot; when it changes, OnShare replaces ShareCommand with a Command that
        /// looks up ShareHandler at execution time, so later reassigning the handler needs no new
        /// command.
        /// </summary>
        public static readonly BindableProperty ShareEventProperty =
            BindableProperty.Create(propertyName: nameof(ShareCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnShare);

        /// <summary>
        /// Comment handler slot; OnComment replaces CommentCommand with a Command that invokes this
        /// handler and then may focus the post's comment editor.
        /// </summary>
        public static readonly BindableProperty CommentEventProperty =
            BindableProperty.Create(propertyName: nameof(CommentCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnComment);

        //Activity Post click event handler for displaying post/comment reactions - exposed as bindable property
        public static readonly BindableProperty OpenReactionsEventProperty =
            BindableProperty.Create(propertyName: nameof(OpenReactionsCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnOpenReactions);

        /// <summary>
        /// Add-reaction handler slot; OnAddReaction raises _isSyncingCommand while it assigns
        /// AddReactionCommand, so OnAddReactionCommand does not turn the fresh command back into a
        /// handler.
        /// </summary>
        public static readonly BindableProperty AddReactionProperty =
            BindableProperty.Create(propertyName: nameof(AddReactionCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnAddReaction);

        /// <summary>
        /// View-reaction handler slot; paired with ViewReactionCommandProperty through
        /// OnViewReaction and OnViewReactionCommand, with the same sync-flag guard as the other
        /// reaction pair.
        /// </summary>
        public static readonly BindableProperty ViewReactionProperty =
            BindableProperty.Create(propertyName: nameof(ViewReactionCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnViewReaction);

        /// <summary>
        /// Navigate handler slot; OnNavigateCommand builds NavigateCommand from it, and an
        /// externally set NavigateCommand comes back here as a wrapping handler.
        /// </summary>
        public static readonly BindableProperty NavigateEventProperty =
           BindableProperty.Create(propertyName: nameof(NavigateCommand), returnType: typeof(EventHandler),
           declaringType: typeof(NewsFeedListView), propertyChanged: OnNavigateCommand);

        //Activity post comment click event handler - exposed as bindable property
        public static readonly BindableProperty LoadCommentsEventHandlerProperty =
            BindableProperty.Create(propertyName: nameof(LoadCommentsCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnLoadComments);

        //Activity post edit click event handler
        public static readonly BindableProperty EditClickedProperty =
            BindableProperty.Create(propertyName: nameof(EditClickHandler), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnEditClicked);

        /// <summary>
        /// Typed EventHandler&lt;EditCommentEventArgs&gt; rather than EventHandler, because the
        /// command built by OnEditCommentClicked passes the comment's CommentId and PostId in the
        /// event args.
        /// </summary>
        public static readonly BindableProperty EditCommentClickedProperty =
           BindableProperty.Create(propertyName: nameof(EditCommentClickHandler), returnType: typeof(EventHandler<EditCommentEventArgs>),
           declaringType: typeof(NewsFeedListView), propertyChanged: OnEditCommentClicked);

        //Activity post resend button click event handler
        public static readonly BindableProperty ResendClickedProperty =
            BindableProperty.Create(propertyName: nameof(ResendClicked), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnResendClicked);

        //Activity post cancel button click event handler
        public static readonly BindableProperty CancelClickedProperty =
            BindableProperty.Create(propertyName: nameof(CancelClickHandler), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnCancelClicked);

        //Post delete click event handler
        public static readonly BindableProperty DeleteClickedProperty =
            BindableProperty.Create(propertyName: nameof(DeleteClickHandler), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnDeleteClicked);

        /// <summary>
        /// Carousel handler slot; OnCarouselChanged writes CarouselChangedCommand from it. The
        /// reverse direction does not exist, since CarouselChangedCommandProperty has no change
        /// callback.
        /// </summary>
        public static readonly BindableProperty CarouselChangedProperty =
            BindableProperty.Create(propertyName: nameof(CarouselChangeChangedHandler), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnCarouselChanged);


        /// <summary>
        /// Show-more handler slot; its callback assigns ShowMoreOptionsCommand, a command that
        /// invokes the ShowMoreOptions handler with the post as sender.
        /// </summary>
        public static readonly BindableProperty ShowMoreOptionsClickedProperty =
            BindableProperty.Create(propertyName: nameof(ShowMoreOptions), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnShowMoreOptions);

        /// <summary>
        /// Reply handler slot typed with ReplyClickedEventArgs; OnReplyClicked reads CommentId and
        /// PostId from the command parameter, which must therefore be a CommentViewModel.
        /// </summary>
        public static readonly BindableProperty ReplyClickedProperty =
          BindableProperty.Create(propertyName: nameof(ReplyClickHandler), returnType: typeof(EventHandler<ReplyClickedEventArgs>),
          declaringType: typeof(NewsFeedListView), propertyChanged: OnReplyClicked);

        /// <summary>
        /// Embedded-video handler slot; OnEmbeddedVideoClickCommand replaces
        /// EmbeddedVideoClickCommand with a Command that forwards its parameter to
        /// EmbeddedVideoClickHandler.
        /// </summary>
        public static readonly BindableProperty EmbeddedVideoClickEventProperty =
            BindableProperty.Create(propertyName: nameof(EmbeddedVideoClickCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnEmbeddedVideoClickCommand);

        /// <summary>
        /// Attendance handler slot; OnConfirmAttending routes ConfirmAttendingCommand executions to
        /// ConfirmAttendingHandler with the command parameter as sender.
        /// </summary>
        public static readonly BindableProperty ConfirmAttendingEventProperty =
            BindableProperty.Create(propertyName: nameof(ConfirmAttendingCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnConfirmAttending);

        /// <summary>
        /// Accept-participation handler slot; its command passes the command parameter through
        /// untouched as the handler's sender, with EventArgs.Empty.
        /// </summary>
        public static readonly BindableProperty AcceptParticipationEventProperty =
            BindableProperty.Create(propertyName: nameof(AcceptParticipationCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnAcceptParticipation);

        /// <summary>
        /// Reject-participation handler slot; mirrors the accept pair, routing
        /// RejectParticipationCommand to RejectParticipationHandler.
        /// </summary>
        public static readonly BindableProperty RejectParticipationEventProperty =
            BindableProperty.Create(propertyName: nameof(RejectParticipationCommand), returnType: typeof(EventHandler),
            declaringType: typeof(NewsFeedListView), propertyChanged: OnRejectParticipation);

        //Binds to activity post click event exposed as XAML object
        public EventHandler PostClickEventHandler
        {
            get => (EventHandler)GetValue(PostClickEventHandlerProperty);
            // Clearing this to null still fires OnPostClicked, which installs a fresh
            // PostClickedCommand; executing that command then does nothing because the handler is
            // invoked null-conditionally.
            set => SetValue(PostClickEventHandlerProperty, value);
        }

        //Binds to activity post double click event exposed as XAML object
        public EventHandler PostDoubleClickedHandler
        {
            get => (EventHandler)GetValue(PostDoubleClickedProperty);
            // Setting this triggers OnPostDoubleClicked, whose command acts on the post's video
            // state directly rather than invoking the delegate stored here.
            set => SetValue(PostDoubleClickedProperty, value);
        }

        //Binds to activity post show record information event exposed as XAML object
        public EventHandler ShowRecordHandler
        {
            get => (EventHandler)GetValue(ShowRecordInfoProperty);
            // When ShowRecordInfoCommand is set from outside, OnShowRecordInfoCommand overwrites
            // this with a handler that runs that command after a CanExecute check.
            set => SetValue(ShowRecordInfoProperty, value);
        }

        /// <summary>
        /// Backed by EditPostEventProperty, which is separate from EditClickedProperty; only the
        /// latter's callback is shown assigning EditCommand here.
        /// </summary>
        public EventHandler EditHandler
        {
            get => (EventHandler)GetValue(EditPostEventProperty);
            set => SetValue(EditPostEventProperty, value);
        }

        /// <summary>
        /// Invoked by ShareCommand with the post as sender; an ICommand assigned to ShareCommand
        /// does not write back into this slot.
        /// </summary>
        public EventHandler ShareHandler
        {
            get => (EventHandler)GetValue(ShareEventProperty);
            set => SetValue(ShareEventProperty, value);
        }
        /// <summary>
        /// Invoked first by CommentCommand, before the editor focus step, so anything the handler
        /// does to the post happens before the editor text is checked.
        /// </summary>
        public EventHandler CommentHandler
        {
            get => (EventHandler)GetValue(CommentEventProperty);
            set => SetValue(CommentEventProperty, value);
        }

        //Binds to activity post click event exposed as XAML object
        public EventHandler OpenReactionsHandler
        {
            get => (EventHandler)GetValue(OpenReactionsEventProperty);
            set => SetValue(OpenReactionsEventProperty, value);
        }

        /// <summary>
        /// When AddReactionCommand is set to an outside ICommand, OnAddReactionCommand replaces
        /// this with a handler that passes the sender to CanExecute and then to Execute.
        /// </summary>
        public EventHandler AddReactionHandler
        {
            get => (EventHandler)GetValue(AddReactionProperty);
            set => SetValue(AddReactionProperty, value);
        }

        /// <summary>
        /// Either set directly by the host or rebuilt by OnViewReactionCommand from an outside
        /// ViewReactionCommand; ViewReactionCommand's Command invokes whichever value is present.
        /// </summary>
        public EventHandler ViewReactionHandler
        {
            get => (EventHandler)GetValue(ViewReactionProperty);
            set => SetValue(ViewReactionProperty, value);
        }

        //Binds to activity post click event exposed as XAML object
        public EventHandler NavigateHandler
        {
            // When NavigateCommand is set from outside, OnNavigateCommandCommand installs a
            // handler here that runs that command whether or not CanExecute returns true.
            get => (EventHandler)GetValue(NavigateEventProperty);
            set => SetValue(NavigateEventProperty, value);
        }

        //Binds to activity post comment click event exposed as XAML object.
        public EventHandler LoadCommentsHandler
        {
            // Read at execution time by LoadCommentsCommand; an outside LoadCommentsCommand
            // replaces this with a handler that checks CanExecute first.
            get => (EventHandler)GetValue(LoadCommentsEventHandlerProperty);
            set => SetValue(LoadCommentsEventHandlerProperty, value);
        }

        //Binds to activity post edit click event exposed as XAML object.
        public EventHandler EditClickHandler
        {
            get => (EventHandler)GetValue(EditClickedProperty);
            // Each assignment replaces EditCommand with a new command calling this handler,
            // discarding whatever EditCommand held before.
            set => SetValue(EditClickedProperty, value);
        }

        // Binds to activity post comment edit click event exposed as XAML object
        public EventHandler<EditCommentEventArgs> EditCommentClickHandler
        {
            // Invoked with the CommentViewModel itself as sender, while the comment's IsBusy flag
            // is held true for the duration of the call.
            get => (EventHandler<EditCommentEventArgs>)GetValue(EditCommentClickedProperty);
            set => SetValue(EditCommentClickedProperty, value);
        }

        //Binds to activity post resend click event exposed as XAML object
        public EventHandler ResendClicked
        {
            // Despite the event-like name this is a delegate property; ResendCommand invokes it
            // with the post as sender.
            get => (EventHandler)GetValue(ResendClickedProperty);
            set => SetValue(ResendClickedProperty, value);
        }

        //Binds to activity post cancel click event exposed as XAML object
        public EventHandler CancelClickHandler
        {
            // Invoked by CancelCommand with the post as sender and EventArgs.Empty.
            get => (EventHandler)GetValue(CancelClickedProperty);
            set => SetValue(CancelClickedProperty, value);
        }

        /// <summary>
        /// Receives the comment object as sender and args carrying that comment's CommentId and
        /// PostId.
        /// </summary>
        public EventHandler<ReplyClickedEventArgs> ReplyClickHandler
        {
            get => (EventHandler<ReplyClickedEventArgs>)GetValue(ReplyClickedProperty);
            set => SetValue(ReplyClickedProperty, value);
        }

        //Binds to activity post delete click event exposed as XAML object
        public EventHandler DeleteClickHandler
        {
            // Invoked by DeleteCommand with the post as sender; setting DeleteCommand from outside
            // does not change this slot.
            get => (EventHandler)GetValue(DeleteClickedProperty);
            set => SetValue(DeleteClickedProperty, value);
        }

        /// <summary>
        /// Receives the carousel command's parameter unchanged as sender; it is the only way
        /// CarouselChangedCommand gets behaviour from this control.
        /// </summary>
        public EventHandler CarouselChangeChangedHandler
        {
            get => (EventHandler)GetValue(CarouselChangedProperty);
            set => SetValue(CarouselChangedProperty, value);
        }

        /// <summary>
        /// Read by ShowMoreOptionsCommand at execution time, so a later reassignment takes effect
        /// without rebuilding the command.
        /// </summary>
        public EventHandler ShowMoreOptions
        {
            get => (EventHandler)GetValue(ShowMoreOptionsClickedProperty);
            set => SetValue(ShowMoreOptionsClickedProperty, value);
        }

        /// <summary>
        /// Invoked with the post as sender when EmbeddedVideoClickCommand executes.
        /// </summary>
        public EventHandler EmbeddedVideoClickHandler
        {
            get => (EventHandler)GetValue(EmbeddedVideoClickEventProperty);
            set => SetValue(EmbeddedVideoClickEventProperty, value);
        }

        /// <summary>
        /// Invoked with the command parameter as sender when ConfirmAttendingCommand executes.
        /// </summary>
        public EventHandler ConfirmAttendingHandler
        {
            get => (EventHandler)GetValue(ConfirmAttendingEventProperty);
            set => SetValue(ConfirmAttendingEventProperty, value);
        }

        /// <summary>
        /// Receives whatever parameter AcceptParticipationCommand is executed with, not necessarily
        /// a post.
        /// </summary>
        public EventHandler AcceptParticipationHandler
        {
            get => (EventHandler)GetValue(AcceptParticipationEventProperty);
            set => SetValue(AcceptParticipationEventProperty, value);
        }

        /// <summary>
        /// Receives whatever parameter RejectParticipationCommand is executed with, passed through
        /// as sender.
        /// </summary>
        public EventHandler RejectParticipationHandler
        {
            get => (EventHandler)GetValue(RejectParticipationEventProperty);
            set => SetValue(RejectParticipationEventProperty, value);
        }

        // Exposes activity post click commands as XAML object
        public static readonly BindableProperty PostClickedCommandProperty =
            BindableProperty.Create(nameof(OpenReactionsCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnPostClickedCommand);


        // Exposes activity post double click commands as XAML object
        public static readonly BindableProperty PostDoubleClickedCommandProperty =
            BindableProperty.Create(nameof(PostDoubleClickedCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnPostDoubleClickedCommand);

        // Exposes activity post show record info commands as XAML object
        public static readonly BindableProperty ShowRecordInfoCommandProperty =
            BindableProperty.Create(nameof(ShowRecordInfoCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnShowRecordInfoCommand);

        /// <summary>
        /// An outside command set here is turned by OnOpenReactionsCommand into
        /// OpenReactionsHandler, which calls Execute without consulting CanExecute.
        /// </summary>
        public static readonly BindableProperty OpenReactionsCommandProperty =
            BindableProperty.Create(nameof(OpenReactionsCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnOpenReactionsCommand);


        /// <summary>
        /// Paired with AddReactionProperty; its callback builds a CanExecute-guarded handler unless
        /// the sync flag shows the value came from the handler side.
        /// </summary>
        public static readonly BindableProperty AddReactionCommandProperty =
            BindableProperty.Create(nameof(AddReactionCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnAddReactionCommand);

        /// <summary>
        /// Paired with ViewReactionProperty in the same way as the add-reaction pair.
        /// </summary>
        public static readonly BindableProperty ViewReactionCommandProperty =
            BindableProperty.Create(nameof(ViewReactionCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnViewReactionCommand);


        /// <summary>
        /// Its callback is OnNavigateCommandCommand, the command-to-handler half of the navigate
        /// pair; OnNavigateCommand is the handler-to-command half.
        /// </summary>
        public static readonly BindableProperty NavigateCommandProperty =
            BindableProperty.Create(nameof(NavigateCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnNavigateCommandCommand);


        // Exposes activity post comments click command as XAML object
        public static readonly BindableProperty PostCommentClickedCommandProperty =
            BindableProperty.Create(nameof(LoadCommentsCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnLoadCommentsCommand);

        /// <summary>
        /// No handler counterpart exists; the callback only rewraps a foreign ICommand. Example:
        /// binding a custom ICommand X fires the callback, which stores a new Command wrapping X;
        /// that store fires the callback again, the value is now a Command, and it stops.
        /// </summary>
        public static readonly BindableProperty GetPostReactionsCommandProperty =
            BindableProperty.Create(nameof(GetPostReactionsCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnGetPostReactionsCommand);

        /// <summary>
        /// Same wrap-once scheme as GetPostReactionsCommandProperty, for comment reactions.
        /// </summary>
        public static readonly BindableProperty GetCommentReactionsCommandProperty =
            BindableProperty.Create(nameof(GetCommentReactionsCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnGetCommentReactionsCommand);


        /// <summary>
        /// Commands from OnEditClicked are already of type Command and are stored as is; any other
        /// ICommand is rewrapped by OnEditCommand.
        /// </summary>
        public static readonly BindableProperty EditCommandProperty =
            BindableProperty.Create(nameof(EditCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnEditCommand);


        /// <summary>
        /// OnComment stores a Command here, which OnCommentCommand leaves alone; outside ICommands
        /// are rewrapped.
        /// </summary>
        public static readonly BindableProperty CommentCommandProperty =
            BindableProperty.Create(nameof(CommentCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnCommentCommand);


        /// <summary>
        /// Holds either OnShare's Command or a Command wrapping a host ICommand, depending on which
        /// was set last.
        /// </summary>
        public static readonly BindableProperty ShareCommandProperty =
            BindableProperty.Create(nameof(ShareCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnShareCommand);


        // Exposes activity post delete click command as XAML object
        public static readonly BindableProperty DeleteCommandProperty =
            BindableProperty.Create(nameof(DeleteCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnDeleteCommand);


        // Exposes activity post resend click command as XAML object
        public static readonly BindableProperty ResendCommandProperty =
            BindableProperty.Create(nameof(ResendCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnResendCommand);


        // Exposes activity post cancel click command as XAML object
        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnCancelCommand);

        /// <summary>
        /// OnReplyClicked writes a Command here; a foreign ICommand is rewrapped by OnReplyCommand.
        /// </summary>
        public static readonly BindableProperty ReplyCommandProperty =
            BindableProperty.Create(nameof(ReplyCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnReplyCommand);

        /// <summary>
        /// Its callback is OnEmbededVideoClickCommand, which only rewraps; the handler-driven
        /// callback with a similar name belongs to EmbeddedVideoClickEventProperty.
        /// </summary>
        public static readonly BindableProperty EmbeddedVideoClickCommandProperty =
            BindableProperty.Create(nameof(EmbeddedVideoClickCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnEmbededVideoClickCommand);

        /// <summary>
        /// Wrap-once callback; assigning a Command, including the one from OnConfirmAttending,
        /// passes through unchanged.
        /// </summary>
        public static readonly BindableProperty ConfirmAttendingCommandProperty =
            BindableProperty.Create(nameof(ConfirmAttendingCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnConfirmAttendingCommand);

        /// <summary>
        /// Wrap-once callback for the accept-participation command.
        /// </summary>
        public static readonly BindableProperty AcceptParticipationCommandProperty =
            BindableProperty.Create(nameof(AcceptParticipationCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnAcceptParticipationCommand);

        /// <summary>
        /// Wrap-once callback for the reject-participation command.
        /// </summary>
        public static readonly BindableProperty RejectParticipationCommandProperty =
            BindableProperty.Create(nameof(RejectParticipationCommand), typeof(ICommand), typeof(NewsFeedListView), propertyChanged: OnRejectParticipationCommand);

        /// <summary>
        /// Created without a change callback, so assigning this directly never reaches
        /// CarouselChangeChangedHandler; OnCarouselChanged is the only code that fills it.
        /// </summary>
        public static readonly BindableProperty CarouselChangedCommandProperty =
            BindableProperty.Create(nameof(CarouselChangedCommand), typeof(ICommand), typeof(NewsFeedListView));


        // Binds to activity post click commands exposed as XAML object
        public ICommand PostClickedCommand
        {
            // Holds the Command built by OnPostClicked, or the host's own command; in the second
            // case OnPostClickedCommand also derives PostClickEventHandler from it.
            get => (ICommand)GetValue(PostClickedCommandProperty);
            set => SetValue(PostClickedCommandProperty, value);
        }


        // Binds to activity post double click commands exposed as XAML object
        public ICommand PostDoubleClickedCommand
        {
            // Assigning a command here from outside replaces PostDoubleClickedHandler with a
            // CanExecute-guarded wrapper of that command.
            get => (ICommand)GetValue(PostDoubleClickedCommandProperty);
            set => SetValue(PostDoubleClickedCommandProperty, value);
        }

        // Binds to activity post show record info commands exposed as XAML object
        public ICommand ShowRecordInfoCommand
        {
            get => (ICommand)GetValue(ShowRecordInfoCommandProperty);
            // Outside assignments rebuild ShowRecordHandler unless they happen inside
            // OnShowRecordInfo, where the sync flag suppresses it.
            set => SetValue(ShowRecordInfoCommandProperty, value);
        }

        /// <summary>
        /// Reading this returns the host's command unchanged, since this pair wraps in the handler
        /// direction only.
        /// </summary>
        public ICommand OpenReactionsCommand
        {
            get => (ICommand)GetValue(OpenReactionsCommandProperty);
            set => SetValue(OpenReactionsCommandProperty, value);
        }


        /// <summary>
        /// Setting a command here and later setting AddReactionHandler replaces this command with
        /// one that calls the new handler.
        /// </summary>
        public ICommand AddReactionCommand
        {
            get => (ICommand)GetValue(AddReactionCommandProperty);
            set => SetValue(AddReactionCommandProperty, value);
        }

        /// <summary>
        /// Holds whichever of the host command or the handler-built Command was assigned last.
        /// </summary>
        public ICommand ViewReactionCommand
        {
            get => (ICommand)GetValue(ViewReactionCommandProperty);
            set => SetValue(ViewReactionCommandProperty, value);
        }

        /// <summary>
        /// A host command stays stored here; OnNavigateCommandCommand only derives NavigateHandler
        /// from it.
        /// </summary>
        public ICommand NavigateCommand
        {
            get => (ICommand)GetValue(NavigateCommandProperty);
            set => SetValue(NavigateCommandProperty, value);
        }

        // Binds to activity post comments click command exposed as XAML object
        public ICommand LoadCommentsCommand
        {
            // Stored under PostCommentClickedCommandProperty, whose callback OnLoadCommentsCommand
            // derives LoadCommentsHandler from an outside command.
            get => (ICommand)GetValue(PostCommentClickedCommandProperty);
            set => SetValue(PostCommentClickedCommandProperty, value);
        }

        public ICommand GetPostReactionsCommand
        {
            // Reading back returns the wrapping Command rather than the object the host assigned,
            // whenever that object was not already a Command.
            get => (ICommand)GetValue(GetPostReactionsCommandProperty);
            set => SetValue(GetPostReactionsCommandProperty, value);
        }

        public ICommand GetCommentReactionsCommand
        {
            // Like GetPostReactionsCommand, reading returns the wrapper when a non-Command
            // ICommand was assigned.
            get => (ICommand)GetValue(GetCommentReactionsCommandProperty);
            set => SetValue(GetCommentReactionsCommandProperty, value);
        }


        // Binds to activity post edit commands exposed as XAML object
        public ICommand EditCommand
        {
            get => (ICommand)GetValue(EditCommandProperty);
            // The wrapper's own CanExecute is always true, so the inner command's CanExecute is
            // consulted only at execution time and a control bound to this stays enabled.
            set => SetValue(EditCommandProperty, value);
        }

        // Binds to activity post comment commands exposed as XAML object
        public ICommand CommentCommand
        {
            get => (ICommand)GetValue(CommentCommandProperty);
            // May hold OnComment's Command, whose execution also focuses the comment editor, or a
            // wrapper around a host ICommand, which does not.
            set => SetValue(CommentCommandProperty, value);
        }

        // Binds to activity post share commands exposed as XAML object
        public ICommand ShareCommand
        {
            get => (ICommand)GetValue(ShareCommandProperty);
            // Holds a Command after any assignment of a non-null ICommand, because foreign types
            // are rewrapped.
            set => SetValue(ShareCommandProperty, value);
        }


        // Binds to activity post delete commands exposed as XAML object
        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(DeleteCommandProperty);
            // The inner command, if wrapped, receives the same parameter the wrapper was executed
            // with.
            set => SetValue(DeleteCommandProperty, value);
        }


        // Binds to activity post resend commands exposed as XAML object
        public ICommand ResendCommand
        {
            get => (ICommand)GetValue(ResendCommandProperty);
            // Wrapped the same way as DeleteCommand; CanExecute of the inner command is checked
            // per execution.
            set => SetValue(ResendCommandProperty, value);
        }


        // Binds to activity post cancel commands exposed as XAML object
        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            // Wrapped the same way as ResendCommand.
            set => SetValue(CancelCommandProperty, value);
        }

        public ICommand ReplyCommand
        {
            get => (ICommand)GetValue(ReplyCommandProperty);
            // When set through ReplyClickHandler, executing this requires a CommentViewModel
            // parameter for the event args.
            set => SetValue(ReplyCommandProperty, value);
        }

        public ICommand EmbeddedVideoClickCommand
        {
            get => (ICommand)GetValue(EmbeddedVideoClickCommandProperty);
            // Filled either by OnEmbeddedVideoClickCommand from the handler or by rewrapping a
            // host command.
            set => SetValue(EmbeddedVideoClickCommandProperty, value);
        }

        public ICommand ConfirmAttendingCommand
        {
            get => (ICommand)GetValue(ConfirmAttendingCommandProperty);
            // Filled either from ConfirmAttendingHandler or by rewrapping a host command.
            set => SetValue(ConfirmAttendingCommandProperty, value);
        }

        public ICommand AcceptParticipationCommand
        {
            get => (ICommand)GetValue(AcceptParticipationCommandProperty);
            // Filled either from AcceptParticipationHandler or by rewrapping a host command.
            set => SetValue(AcceptParticipationCommandProperty, value);
        }
        public ICommand RejectParticipationCommand
        {
            get => (ICommand)GetValue(RejectParticipationCommandProperty);
            // Filled either from RejectParticipationHandler or by rewrapping a host command.
            set => SetValue(RejectParticipationCommandProperty, value);
        }
        public ICommand CarouselChangedCommand
        {
            get => (ICommand)GetValue(CarouselChangedCommandProperty);
            // Stored without any conversion, since its property has no change callback.
            set => SetValue(CarouselChangedCommandProperty, value);
        }

        // Exposes activity post tapped event as XAML object
        public static readonly BindableProperty PostTappedProperty = BindableProperty
            .Create(propertyName: nameof(PostTapped), typeof(EventHandler), typeof(ContentView),
            propertyChanged: OnPostTapped);

        // Binds to activity post tapped event exposed as XAML object
        public EventHandler PostTapped
        {
            // OnPostTapped does nothing, so changing this has no side effect; PostTap reads the
            // current value each time it fires.
            get => (EventHandler)GetValue(PostTappedProperty);
            set => SetValue(PostTappedProperty, value);
        }

        // Exposes activity post selected event as XAML object.
        public static readonly BindableProperty PostSelectedProperty = BindableProperty
            .Create(propertyName: nameof(PostSelected), typeof(EventHandler), typeof(ContentView),
            propertyChanged: OnPostSelected);

        // Binds to activity post selected event exposed as XAML object.
        public EventHandler PostSelected
        {
            // OnPostSelected does nothing; PostSelect reads the current value on every selection
            // change.
            get => (EventHandler)GetValue(PostSelectedProperty);
            set => SetValue(PostSelectedProperty, value);
        }

        // Exposes activity post load more event as XAML object.
        public static readonly BindableProperty LoadMoreEventHandlerProperty = BindableProperty
            .Create(propertyName: nameof(LoadMore), returnType: typeof(ICommand), declaringType: typeof(ContentView),
            propertyChanged: OnLoadMore);

        // Binds to activity post load more event exposed as XAML object.
        public ICommand LoadMore
        {
            // Registered with an ICommand return type and an empty OnLoadMore callback, so storing
            // it triggers no wiring here.
            get => (ICommand)GetValue(LoadMoreEventHandlerProperty);
            set => SetValue(LoadMoreEventHandlerProperty, value);
        }
        #endregion

        /// <summary>
        /// True only while a handler callback assigns its command. Without it, setting a handler
        /// would build a command whose callback builds a handler calling that command, whose
        /// callback builds another command, and so on; the flag makes the command callback skip
        /// that step.
        /// </summary>
        private bool _isSyncingCommand;

        public NewsFeedListView()
        {
            // Loads the XAML part first, so the code-built template below is the one in effect
            // when construction ends.
            InitializeComponent();
            // DataTemplate calls LoadDataTemplate each time it needs content for an item, so every
            // item gets its own grid, labels and image.
            ItemTemplate = new DataTemplate(LoadDataTemplate);
        }


        /// <summary>
        /// Handles the Syncfusion list's item tap; items that are not a PostViewModel are ignored
        /// entirely.
        /// </summary>
        private void StackLayout_Tapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.DataItem is PostViewModel post)
            {
                // The post is marked busy before the video stop is scheduled, and cleared only
                // once that stop has completed.
                post.IsBusy = true;

                // Marshals the awaited video stop onto the UI thread, which the post's view state
                // changes need.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await StopContentVideosAsync(post);
                    post.IsBusy = false;
                });

                // Double-tap test: same post as last time and within
                // NewsFeedHelper.DoubleTapThreshold ms. Example with threshold T: tap at 0 records
                // the post; a second tap on it before T has passed matches and clears the record,
                // so a third tap starts a new window.
                if (post == _lastTappedPost && (DateTime.Now - _lastTapTime) < TimeSpan.FromMilliseconds(NewsFeedHelper.DoubleTapThreshold))
                {
                    _lastTappedPost = null; // Reset on double tap.
                }
                else
                {
                    // A tap on a different post, or one after the threshold, restarts the window
                    // from this tap.
                    _lastTapTime = DateTime.Now;
                    _lastTappedPost = post;
                }
            }
        }

        // Triggers tap event on users tap activity post.
        private void PostTap(object sender, SelectionChangedEventArgs args)
        {
            // Forwards the selection event unchanged; nothing happens when no handler is set.
            PostTapped?.Invoke(sender, args);
        }

        // Triggers selected event when users taps on activity post.
        private void PostSelect(object sender, SelectionChangedEventArgs args)
        {
            // Same forwarding as PostTap but to PostSelected, so hosts can listen to either.
            PostSelected?.Invoke(sender, args);
        }

        /// <summary>
        /// Method triggered when then ActivityPost click event handler is called.
        /// If the command is not null, execute the command.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnPostClickedCommand(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value fails the type test, so clearing the command leaves the previously
            // installed handler in place, still running the old command.
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).PostClickEventHandler = new EventHandler((sender, e) =>
                {
                    // The event's sender is both the CanExecute and the Execute parameter; the
                    // event args are dropped.
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Command-to-handler half of the double-click pair; skipped while OnPostDoubleClicked is
        /// assigning its own command.
        /// </summary>
        static void OnPostDoubleClickedCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).PostDoubleClickedHandler = new EventHandler((sender, e) =>
                {
                    // Runs the host command only when it accepts the sender; otherwise the click
                    // is silently ignored.
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Command-to-handler half of the record-info pair, guarded by the sync flag like the
        /// others.
        /// </summary>
        static void OnShowRecordInfoCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).ShowRecordHandler = new EventHandler((sender, e) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Unlike its neighbours, the handler built here calls Execute directly without a
        /// CanExecute check.
        /// </summary>
        static void OnOpenReactionsCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).OpenReactionsHandler = new EventHandler((sender, e) =>
                {
                    command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Command-to-handler half of the add-reaction pair.
        /// </summary>
        static void OnAddReactionCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).AddReactionHandler = new EventHandler((sender, e) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Command-to-handler half of the view-reaction pair.
        /// </summary>
        static void OnViewReactionCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).ViewReactionHandler = new EventHandler((sender, e) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Command-to-handler half of the navigate pair; its name differs from OnNavigateCommand,
        /// which is the handler-to-command half.
        /// </summary>
        static void OnNavigateCommandCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).NavigateHandler = new EventHandler((sender, e) =>
                {
                    // Both branches call Execute, and command cannot be null after the type test,
                    // so the command runs whatever CanExecute returns.
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                    else if (command != null)
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Method triggered when the ActivityPost comment click command is set.
        /// </summary>
        static void OnLoadCommentsCommand(BindableObject bindable, object oldValue, object newValue)
        {
            // Command-to-handler half of the comment-loading pair, skipped while OnLoadComments is
            // assigning.
            if (newValue is ICommand command && !(bindable as NewsFeedListView)._isSyncingCommand)
            {
                (bindable as NewsFeedListView).LoadCommentsHandler = new EventHandler((sender, e) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute(sender);
                });
            }
        }

        /// <summary>
        /// Wrap-once callback: assigning the wrapper re-enters this method, which then stops
        /// because the value is a Command.
        /// </summary>
        static void OnGetPostReactionsCommand(BindableObject bindable, object oldValue, object newValue)
        {
            // Excluding Command is what ends the recursion; a host command that already derives
            // from Command is stored without wrapping.
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).GetPostReactionsCommand = new Command((sender) =>
                {
                    // The wrapper's parameter is handed to both CanExecute and Execute of the host
                    // command.
                    if (command.CanExecute(sender))
                        command.Execute((sender));

                });
            }
        }

        /// <summary>
        /// Same wrap-once scheme as OnGetPostReactionsCommand.
        /// </summary>
        static void OnGetCommentReactionsCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).GetCommentReactionsCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));

                });
            }
        }


        /// <summary>
        /// Commands from OnEditClicked are Command instances and skip this; only outside ICommands
        /// are wrapped.
        /// </summary>
        static void OnEditCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).EditCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));

                });
            }
        }

        /// <summary>
        /// OnComment's Command passes the type test untouched, so its editor-focus step is kept.
        /// </summary>
        static void OnCommentCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).CommentCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the share command.
        /// </summary>
        static void OnShareCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).ShareCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the delete command.
        /// </summary>
        static void OnDeleteCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).DeleteCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the resend command.
        /// </summary>
        static void OnResendCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).ResendCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the cancel command.
        /// </summary>
        static void OnCancelCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).CancelCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the reply command.
        /// </summary>
        static void OnReplyCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).ReplyCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }
        /// <summary>
        /// Wrap-once callback for EmbeddedVideoClickCommandProperty; distinct from
        /// OnEmbeddedVideoClickCommand, which builds the command from the handler.
        /// </summary>
        static void OnEmbededVideoClickCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).EmbeddedVideoClickCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Wrap-once callback for the attendance command.
        /// </summary>
        static void OnConfirmAttendingCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).ConfirmAttendingCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }
        /// <summary>
        /// Wrap-once callback for the accept-participation command.
        /// </summary>
        static void OnAcceptParticipationCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).AcceptParticipationCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }
        /// <summary>
        /// Wrap-once callback for the reject-participation command.
        /// </summary>
        static void OnRejectParticipationCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ICommand command && !(newValue is Command))
            {
                (bindable as NewsFeedListView).RejectParticipationCommand = new Command((sender) =>
                {
                    if (command.CanExecute(sender))
                        command.Execute((sender));
                });
            }
        }

        /// <summary>
        /// Method triggered when the post click event handler is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnPostClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).PostClickedCommand = new Command((post) =>
            {
                // The control is resolved at execution time, so the handler invoked is the current
                // one, not the one present when the command was built.
                var control = (bindable as NewsFeedListView);
                control.PostClickEventHandler?.Invoke(post, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Builds a command that toggles the post's play button and cycles its playback flags; the
        /// parameter must be a PostViewModel, otherwise the as cast yields null and the first
        /// property access throws.
        /// </summary>
        static void OnPostDoubleClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).PostDoubleClickedCommand = new Command(async (post) =>
            {
                // All video is stopped through the helper before this post's flags are changed.
                NewsFeedHelper.StopVideo();

                (post as PostViewModel).DisplayPlayButton = !(post as PostViewModel).DisplayPlayButton;

                (post as PostViewModel).IsLooping = false;
                (post as PostViewModel).IsPaused = true;

                // Example: DisplayPlayButton was false, becomes true, so the helper is called here
                // with its default opacity and again below with 0.4; had it been true, it becomes
                // false and both opacity calls are skipped.
                if ((post as PostViewModel).DisplayPlayButton)
                    NewsFeedHelper.SetPlayerIconOpacity((post as PostViewModel));

                (post as PostViewModel).IsGestureBtnClicked = true;
                
                (post as PostViewModel).IsLooping = true;
                (post as PostViewModel).IsPaused = false;


                // Runs after the pause-then-resume sequence, so 0.4 is the opacity left in place
                // when the play button is shown.
                if ((post as PostViewModel).DisplayPlayButton)
                    NewsFeedHelper.SetPlayerIconOpacity((post as PostViewModel), 0.4);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }


        /// <summary>
        /// Handler-to-command half of the record-info pair, raising the sync flag around the
        /// assignment.
        /// </summary>
        static void OnShowRecordInfo(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).ShowRecordInfoCommand = new Command((post) =>
            {
                var control = (bindable as NewsFeedListView);
                // The command parameter becomes the handler's sender.
                control.ShowRecordHandler?.Invoke(post, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Method triggered when then ActivityPost click event handler is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnOpenReactions(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).OpenReactionsCommand = new Command((post) =>
            {
                // The handler is looked up when the command executes; a null handler makes
                // execution a no-op.
                var control = (bindable as NewsFeedListView);
                control.OpenReactionsHandler?.Invoke(post, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Handler-to-command half of the add-reaction pair.
        /// </summary>
        static void OnAddReaction(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).AddReactionCommand = new Command((sender) =>
            {
                var control = (bindable as NewsFeedListView);
                // The command parameter, named sender here, is forwarded as the handler's sender.
                control.AddReactionHandler?.Invoke(sender, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Handler-to-command half of the view-reaction pair.
        /// </summary>
        static void OnViewReaction(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).ViewReactionCommand = new Command((sender) =>
            {
                var control = (bindable as NewsFeedListView);
                control.ViewReactionHandler?.Invoke(sender, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Handler-to-command half of the navigate pair, guarded by the sync flag.
        /// </summary>
        static void OnNavigateCommand(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).NavigateCommand = new Command((sender) =>
            {
                var control = (bindable as NewsFeedListView);
                control.NavigateHandler?.Invoke(sender, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }


        /// <summary>
        /// Method triggered when the ActivityPost comment click event handler is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnLoadComments(BindableObject bindable, object oldValue, object newValue)
        {

            (bindable as NewsFeedListView)._isSyncingCommand = true;
            (bindable as NewsFeedListView).LoadCommentsCommand = new Command((sender) =>
            {
                // The comment-loading handler receives the command parameter as sender.
                var control = (bindable as NewsFeedListView);
                control.LoadCommentsHandler?.Invoke(sender, EventArgs.Empty);
            });
            (bindable as NewsFeedListView)._isSyncingCommand = false;
        }

        /// <summary>
        /// Method to be triggered when the activitypost edit click event is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnEditClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).EditCommand = new Command((post) =>
            {
                // No sync flag is needed here because OnEditCommand ignores values that are
                // already Command instances.
                var control = (bindable as NewsFeedListView);
                control.EditClickHandler?.Invoke(post, EventArgs.Empty);
            });
        }


        /// <summary>
        /// Builds EditCommentCommand; its parameter must be a CommentViewModel, since IsBusy,
        /// CommentId and PostId are read from it.
        /// </summary>
        static void OnEditCommentClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).EditCommentCommand = new Command((comment) =>
            {
                // A comment already marked busy ignores the request, so a second execution during
                // the handler call is dropped.
                if ((comment as CommentViewModel).IsBusy)
                    return;

                (comment as CommentViewModel).IsBusy = true;
                var control = (bindable as NewsFeedListView);
                // The handler is called synchronously, so IsBusy is reset right after it returns;
                // work the handler starts asynchronously is not covered by the flag.
                control.EditCommentClickHandler?.Invoke((comment as CommentViewModel), new EditCommentEventArgs((comment as CommentViewModel).CommentId, (comment as CommentViewModel).PostId));
                (comment as CommentViewModel).IsBusy = false;
            });
        }

        /// <summary>
        /// Method to be triggered when the activitypost add comment click event is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnComment(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).CommentCommand = new Command(async (post) =>
            {
                // The handler runs first; the focus step below applies only when the post exposes
                // a PelberiaCustomEditor.
                var control = (bindable as NewsFeedListView);
                control.CommentHandler?.Invoke(post, EventArgs.Empty);

                // Any other CommentEditor value, including null, skips the focus step.
                if ((post as PostViewModel).CommentEditor is PelberiaCustomEditor editor)
                {
                    // An editor that already holds text keeps its focus and cursor untouched.
                    if (editor.Text != null && editor.Text.Length > 0)
                        return;

                    // Waits 100 ms after invoking the handler, so focus is not requested in the
                    // same pass as the tap.
                    await Task.Delay(100);
                    // Focus is set before the cursor so the cursor moves to the start of the empty
                    // editor.
                    editor.Focus();
                    editor.CursorPosition = 0;
                }

            });
        }

        /// <summary>
        /// Method to be triggered when the activitypost share click event is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnShare(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).ShareCommand = new Command(async (post) =>
            {
                // Forwards the post to ShareHandler; a null handler makes execution a no-op.
                var control = (bindable as NewsFeedListView);
                control.ShareHandler?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Method to be triggered when the activitypost delete click event is called.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnDeleteClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).DeleteCommand = new Command((post) =>
            {
                // Forwards the post to DeleteClickHandler when the command executes.
                var control = (bindable as NewsFeedListView);
                control.DeleteClickHandler?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Method to be triggered when the resend button on activitypost is clicked.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnResendClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).ResendCommand = new Command((post) =>
            {
                // Forwards the post to the ResendClicked delegate when the command executes.
                var control = (bindable as NewsFeedListView);
                control.ResendClicked?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Method to be triggered when the cancel button on the activitypost is clicked.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnCancelClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).CancelCommand = new Command((post) =>
            {
                // Forwards the post to CancelClickHandler when the command executes.
                var control = (bindable as NewsFeedListView);
                control.CancelClickHandler?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Builds ReplyCommand; the parameter must be a CommentViewModel because its ids are read
        /// for the event args.
        /// </summary>
        static void OnReplyClicked(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).ReplyCommand = new Command((comment) =>
            {
                var control = (bindable as NewsFeedListView);
                // The args are built before the null-conditional check applies only to the invoke,
                // so a non-comment parameter fails even when no handler is set.
                control.ReplyClickHandler?.Invoke(comment, new ReplyClickedEventArgs((comment as CommentViewModel).CommentId, (comment as CommentViewModel).PostId));
            });
        }

        /// <summary>
        /// Handler-to-command half for embedded videos; the resulting Command passes
        /// OnEmbededVideoClickCommand's type test unchanged.
        /// </summary>
        static void OnEmbeddedVideoClickCommand(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).EmbeddedVideoClickCommand = new Command((post) =>
            {
                var control = (bindable as NewsFeedListView);
                // Forwards the post to EmbeddedVideoClickHandler.
                control.EmbeddedVideoClickHandler?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Handler-to-command half for attendance confirmation.
        /// </summary>
        static void OnConfirmAttending(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).ConfirmAttendingCommand = new Command((post) =>
            {
                var control = (bindable as NewsFeedListView);
                control.ConfirmAttendingHandler?.Invoke(post, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Handler-to-command half for accepting participation; the parameter is passed through as
        /// is.
        /// </summary>
        static void OnAcceptParticipation(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).AcceptParticipationCommand = new Command((param) =>
            {
                var control = (bindable as NewsFeedListView);
                control.AcceptParticipationHandler?.Invoke(param, EventArgs.Empty);
            });
        }
        /// <summary>
        /// Handler-to-command half for rejecting participation; the parameter is passed through as
        /// is.
        /// </summary>
        static void OnRejectParticipation(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).RejectParticipationCommand = new Command((param) =>
            {
                var control = (bindable as NewsFeedListView);
                control.RejectParticipationHandler?.Invoke(param, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Method to be triggered when the show more button on the activitypost is clicked.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnShowMoreOptions(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).ShowMoreOptionsCommand = new Command((post) =>
            {
                // The handler is read at execution time, so replacing ShowMoreOptions later needs
                // no new command.
                var control = (bindable as NewsFeedListView);
                control.ShowMoreOptions?.Invoke(post, EventArgs.Empty);

            });
        }

        /// <summary>
        /// Method to be triggered when the activitypost title is clicked.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler.</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnPostTapped(BindableObject bindable, object oldValue, object newValue)
        { }

        /// <summary>
        /// Method to be triggered when the activitypost is selected.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler.</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnPostSelected(BindableObject bindable, object oldValue, object newValue)
        { }

        /// <summary>
        /// Method to be triggered when teh column view displays all its available contents.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler.</param>
        /// <param name="newValue">The new event hanlder.</param>
        static void OnLoadMore(BindableObject bindable, object oldValue, object newValue)
        { }


        /// <summary>
        /// Method trigerred when the carousel changes the items it is displaying.
        /// </summary>
        /// <param name="bindable">The bindble control.</param>
        /// <param name="oldValue">The old event handler.</param>
        /// <param name="newValue">The new event hanlder</param>
        static void OnCarouselChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NewsFeedListView).CarouselChangedCommand = new Command((data) =>
            {
                // The carousel's command parameter becomes the handler's sender with
                // EventArgs.Empty.
                var control = (bindable as NewsFeedListView);
                control.CarouselChangeChangedHandler?.Invoke(data, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Builds one item's layout: a 50-unit avatar column and an auto-width column holding name
        /// and username, all bound relative to the item's BindingContext.
        /// </summary>
        object LoadDataTemplate()
        {
            // Column 0 is fixed at 50 to match the 50x50 avatar frame; column 1 sizes to its
            // labels.
            Grid mainGrid = new Grid() { ColumnDefinitions = { new ColumnDefinition { Width = 50 }, new ColumnDefinition { Width = GridLength.Auto } } };

            // A 50x50 frame with corner radius 25, half its side, renders as a circle with a light
            // grey border.
            Xamarin.Forms.PancakeView.PancakeView profilePictureView = new Xamarin.Forms.PancakeView.PancakeView()
            {
                BackgroundColor = Color.White,
                Border = new Xamarin.Forms.PancakeView.Border { Color = Color.FromHex("#CCCCCC"), Thickness = 4 },
                CornerRadius = 25, HeightRequest = 50, WidthRequest = 50, HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };


            // Holds both the placeholder label and the image; the bindings below make exactly one
            // of them visible.
            StackLayout profilePictureStack = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

            // Placeholder icon shown when there is no profile picture; its glyph comes from the
            // FontAwesomeIconFill style, looked up through a resource key that must exist or the
            // indexer throws.
            Label initialLbl = new Label()
            {
                TextColor = Color.FromHex("#CCCCCC"),
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["FontAwesomeIconFill"],
                Text = "\uF007"
            };

            // The negating converter shows this label only when HasProfilePicture is false.
            initialLbl.SetBinding(Label.IsVisibleProperty, new Binding("HasProfilePicture", converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));

            profilePictureStack.Children.Add(initialLbl);

            // Caching is turned off on this image source, so its cache is not used for the avatar.
            UriImageSource profileImageSource = new UriImageSource() { CachingEnabled = false };
            // The image URI comes from the item's ProfilePicture property.
            profileImageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfilePicture"));

            // AspectFill lets the image cover the round frame, with overflow cropped.
            Image profileImage = new Image()
            {
                StyleId = "profileImage",
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };

            // Visible only when HasProfilePicture is true, the opposite of the placeholder label.
            profileImage.SetBinding(Image.IsVisibleProperty, new Binding("HasProfilePicture"));

            profilePictureStack.Children.Add(profileImage);

            profilePictureView.Content = profilePictureStack;

            // Added without a column setting, so the avatar frame lands in column 0.
            mainGrid.Children.Add(profilePictureView);

            StackLayout userInfoStack = new StackLayout();
            // The name stack goes into column 1, beside the avatar.
            Grid.SetColumn(userInfoStack, 1);
            
            mainGrid.Children.Add(userInfoStack);

            // Name and username are aligned to End and Start respectively, so the two lines sit
            // against each other in the stack.
            Label userNameLbl = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"], TextColor = Color.Black, VerticalTextAlignment = TextAlignment.End };
            userNameLbl.SetBinding(Label.TextProperty, new Binding("CompleteName"));

            Label titleLbl = new Label { FontFamily = (string)Application.Current.Resources["Montserrat-Regular"], TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Start };
            // The second label shows the item's Username, under CompleteName.
            titleLbl.SetBinding(Label.TextProperty, new Binding("Username"));

            userInfoStack.Children.Add(userNameLbl);
            userInfoStack.Children.Add(titleLbl);

            // The grid becomes the item's content; DataTemplate calls this method again for each
            // new item.
            return mainGrid;
        }
    }
}
