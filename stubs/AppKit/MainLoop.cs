// Plain stand-in for Apple's AppKit/Foundation/ObjCRuntime host (not a rebuild of it);
// it only lets the demo's code run. This is its whole "run loop": one queue of actions
// that only the main thread (the one that called NSApplication.Init/Main) executes.
using System.Collections.Concurrent;

namespace Foundation;

internal static class MainLoop
{
    // End of input: keep pumping while an async void method started on the main thread (e.g. the
    // [Action]) is still running, and then until nothing has arrived for IdleGrace, but never
    // longer than MaxDrain in total. IdleGrace is 3 s rather than 1 s because the demo's connect
    // step (2 s timeout) runs after the [Action] method has already returned.
    static readonly TimeSpan IdleGrace = TimeSpan.FromSeconds(3);
    static readonly TimeSpan MaxDrain = TimeSpan.FromSeconds(20);

    static readonly BlockingCollection<Action> queue = new();
    static readonly MainLoopContext context = new();
    static Thread mainThread;
    static int pendingAsyncVoid;

    public static void Init()
    {
        mainThread ??= Thread.CurrentThread;
        if (Thread.CurrentThread == mainThread) SynchronizationContext.SetSynchronizationContext(context);
    }

    public static void Post(Action action) => queue.Add(action);

    /// <summary>Runs inline on the main thread; from another thread, queues and waits until done.</summary>
    public static void Send(Action action)
    {
        if (mainThread == null || Thread.CurrentThread == mainThread) { action(); return; }
        using var done = new ManualResetEventSlim();
        queue.Add(() => { try { action(); } finally { done.Set(); } });
        done.Wait();
    }

    /// <summary>Runs one queued action if one arrives within <paramref name="timeout"/>. Exceptions propagate (the app crashes, as on macOS).</summary>
    public static bool RunOne(TimeSpan timeout)
    {
        if (!queue.TryTake(out var action, timeout)) return false;
        action();
        return true;
    }

    public static void Drain()
    {
        var start = DateTime.UtcNow;
        var lastActivity = start;
        while (DateTime.UtcNow - start < MaxDrain)
        {
            if (RunOne(TimeSpan.FromMilliseconds(50))) lastActivity = DateTime.UtcNow;
            else if (Volatile.Read(ref pendingAsyncVoid) == 0 && DateTime.UtcNow - lastActivity >= IdleGrace) break;
        }
    }

    sealed class MainLoopContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => MainLoop.Send(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref pendingAsyncVoid);
        public override void OperationCompleted() => Interlocked.Decrement(ref pendingAsyncVoid);
    }
}
