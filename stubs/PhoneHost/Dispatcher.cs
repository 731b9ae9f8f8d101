// Stand-in for the phone's main thread: one thread that runs everything the app dispatches, with
// its SynchronizationContext, and that can tell when the app has gone idle.
using System.Collections.Concurrent;
using System.Diagnostics;

namespace PhoneHost;

class MainThread : IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> _queue = new();
    readonly Thread _thread;
    int _running;
    int _requestsInFlight;
    int _delayed;
    long _lastActivity = Environment.TickCount64;

    public MainThread()
    {
        _thread = new Thread(Loop) { IsBackground = true, Name = "Main" };
        _thread.Start();
        HttpRequests.Changed = delta => { Interlocked.Add(ref _requestsInFlight, delta); Touch(); };
        HttpRequests.Listen();
    }

    void Touch() => Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);

    void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(new Context(this));
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            Interlocked.Increment(ref _running);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"!! {ex.GetType().Name}: {ex.Message}");
            }
            Touch();
            Interlocked.Decrement(ref _running);
        }
    }

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public bool Dispatch(Action action)
    {
        Touch();
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref _delayed);
        Task.Delay(delay).ContinueWith(_ => { Dispatch(action); Interlocked.Decrement(ref _delayed); });
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
    public IDispatcher GetForCurrentThread() => this;

    /// <summary>Waits until nothing has run, been queued or been awaited over HTTP for a moment.</summary>
    public void WaitIdle(int quietMilliseconds = 300)
    {
        var limit = Stopwatch.StartNew();
        while (limit.Elapsed < TimeSpan.FromSeconds(30))
        {
            Thread.Sleep(20);
            if (_queue.Count == 0 && _running == 0 && _requestsInFlight == 0 && _delayed == 0
                && Environment.TickCount64 - Interlocked.Read(ref _lastActivity) > quietMilliseconds)
                return;
        }
    }

    /// <summary>Runs an action on the main thread and waits for that action alone.</summary>
    public void Invoke(Action action)
    {
        using var done = new ManualResetEventSlim();
        Exception error = null;
        Dispatch(() =>
        {
            try { action(); } catch (Exception ex) { error = ex; }
            done.Set();
        });
        done.Wait();
        if (error != null)
            throw error;
    }

    /// <summary>Runs an action on the main thread and waits for the app to go idle.</summary>
    public void Run(Action action)
    {
        Dispatch(action);
        WaitIdle();
    }

    class Context(MainThread thread) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => thread.Dispatch(() => callback(state));
        public override void Send(SendOrPostCallback callback, object state) => callback(state);
        public override SynchronizationContext CreateCopy() => this;
    }
}

/// <summary>Counts the HTTP requests under way, from the events that HttpClient publishes.</summary>
static class HttpRequests
{
    public static Action<int> Changed;
    static bool _listening;

    public static void Listen()
    {
        if (_listening)
            return;
        _listening = true;
        DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start") Changed?.Invoke(1);
                    else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Changed?.Invoke(-1);
                }), name => name.StartsWith("System.Net.Http.HttpRequestOut"));
        }));
    }

    class Observer<T>(Action<T> next) : IObserver<T>
    {
        public void OnCompleted() { }
        public void OnError(Exception error) { }
        public void OnNext(T value) => next(value);
    }
}
