// Stand-in for Xamarin.Forms: Device, DependencyService, MessagingCenter, commands, OnPlatform, animations (which end at once), platform configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";

        static readonly HashSet<Timer> timers = new HashSet<Timer>();

        // Set by the host head.
        public static string RuntimePlatform { get; set; } = Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        // There is no UI thread: the action runs at once on the caller's thread.
        public static void BeginInvokeOnMainThread(Action action) => action();

        // For the host and tests, on the main thread: waits until the async handlers that it started (a click whose work goes
        // on in the background) have ended, as a user waits for the screen; false when the timeout passes first.
        public static bool WaitForIdle(int millisecondsTimeout = 10000)
            => !(SynchronizationContext.Current is MainThreadSynchronizationContext context) || SpinWait.SpinUntil(() => context.Idle, millisecondsTimeout);

        /// <summary>
        /// Runs the action at once on the caller's thread and returns a task that has already
        /// completed, where Xamarin.Forms moves the action to the main thread when it is called
        /// from another thread.
        /// </summary>
        public static Task InvokeOnMainThreadAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        // Calls back every interval (on a pool thread) until the callback returns false.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // Xamarin.Forms runs this callback on the main thread, while this stub runs it on the
            // timer's thread and does not hand it over.
            timer = new Timer(_ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    lock (timers)
                    {
                        timers.Remove(timer);
                        timer.Dispose();
                    }
            });
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Returns fixed sizes that ignore targetElementType and RuntimePlatform, where
        /// Xamarin.Forms asks the platform for its font size for that element type. For example,
        /// Medium gives 17 on every platform, and NamedSize.Default falls through to 14.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Body:
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }
    }

    // The main thread's context: posted work runs as BeginInvokeOnMainThread runs it. It counts the async handlers (async void)
    // started on the main thread that have not ended yet.
    internal sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        private int running;

        public bool Idle => Volatile.Read(ref running) == 0;

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override void Post(SendOrPostCallback d, object state) => Device.BeginInvokeOnMainThread(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    // Implementations are registered by the app and the host head; Get finds the one registered for T (or one that implements T)
    // and creates each global instance once.
    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (types)
            {
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && instances.TryGetValue(typeof(T), out var o))
                    return (T)o;
                if (!types.TryGetValue(typeof(T), out var t))
                    t = types.Values.FirstOrDefault(typeof(T).IsAssignableFrom);
                if (t == null)
                    return null;
                var created = (T)Activator.CreateInstance(t);
                if (fetchTarget == DependencyFetchTarget.GlobalInstance)
                    instances[typeof(T)] = created;
                return created;
            }
        }

        public static void Register<T>() where T : class => Register<T, T>();

        public static void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
        {
            lock (types)
            {
                types[typeof(TInterface)] = typeof(TImplementation);
                instances.Remove(typeof(TInterface));
            }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (types)
            {
                types[typeof(T)] = instance.GetType();
                instances[typeof(T)] = instance;
            }
        }
    }

    /// <summary>
    /// Holds subscribers and callbacks by strong references until Unsubscribe, where Xamarin.Forms
    /// holds subscribers weakly. A null subscriber, sender or callback is not rejected here, while
    /// Xamarin.Forms throws ArgumentNullException.
    /// </summary>
    public class MessagingCenter
    {
        sealed class Subscription
        {
            public string Message;
            public Type Sender, Args;
            public object Subscriber, Source;
            public Action<object, object> Callback;
        }

        static readonly List<Subscription> subscriptions = new List<Subscription>();

        static void Add(object subscriber, string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            lock (subscriptions)
                subscriptions.Add(new Subscription { Subscriber = subscriber, Message = message, Sender = sender, Args = args, Source = source, Callback = callback });
        }

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == sender && s.Args == args);
        }

        static void Raise(object sender, string message, Type senderType, Type argsType, object args)
        {
            List<Subscription> matching;
            lock (subscriptions)
                matching = subscriptions.Where(s => s.Message == message && s.Sender == senderType && s.Args == argsType && (s.Source == null || s.Source == sender)).ToList();
            foreach (var s in matching)
                s.Callback(sender, args);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Raise(sender, message, typeof(TSender), typeof(TArgs), args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Raise(sender, message, typeof(TSender), null, null);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), typeof(TArgs));

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), null);
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public Command(Action execute, Func<bool> canExecute = null)
            : this(o => execute(), canExecute == null ? null : new Func<object, bool>(o => canExecute())) { }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;
        public void Execute(object parameter) => execute(parameter);
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// A parameter that is not a T is cast here and throws, where Xamarin.Forms treats such a
        /// parameter as not executable and skips the action.
        /// </summary>
        public Command(Action<T> execute, Func<T, bool> canExecute = null)
            : base(o => execute((T)o), canExecute == null ? null : new Func<object, bool>(o => canExecute((T)o))) { }
    }

    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        public IList<On> Platforms { get; } = new List<On>();
        public T Default { get; set; }

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(o => o.Platform?.Contains(Device.RuntimePlatform) == true);
            return on != null && TypeConversion.TryConvert(on.Value, typeof(T), out var v) ? (T)v : onPlatform.Default;
        }
    }

    [ContentProperty("Value")]
    public sealed class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// These easings carry no curve, and only two of the Xamarin.Forms easings exist here; the
    /// animation methods below ignore the easing anyway.
    /// </summary>
    public class Easing
    {
        public static readonly Easing SinInOut = new Easing();
        public static readonly Easing BounceOut = new Easing();
    }

    // Animations jump to their end value and complete at once.
    public static class ViewExtensions
    {
        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
        {
            view.Bounds = bounds;
            return Task.FromResult(true);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }
    }

    public interface IConfigPlatform { }

    public interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }

    public interface IPlatformElementConfiguration<out TConsumer, out TElement> : IConfigElement<TElement> where TConsumer : IConfigPlatform where TElement : Element { }

    internal sealed class PlatformElementConfiguration<TConsumer, TElement> : IPlatformElementConfiguration<TConsumer, TElement> where TConsumer : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) => Element = element;
        public TElement Element { get; }
    }
}
