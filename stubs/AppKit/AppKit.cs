// Plain stand-in for Apple's AppKit/Foundation/ObjCRuntime host (not a rebuild of it);
// it only lets the demo's code run. Controls are plain objects; nothing is drawn.
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public class NSApplicationDelegate : NSObject
{
    public virtual void DidFinishLaunching(NSNotification notification) { }
    public virtual void WillTerminate(NSNotification notification) { }
}

public class NSWindow : NSObject
{
    public string Title { get; set; } = "";
}

public class NSView : NSObject
{
    public NSWindow Window { get; set; }
}

public class NSControl : NSView
{
    public string StringValue { get; set; } = "";
}

public class NSButton : NSControl { }

public class NSTextField : NSControl { }

public class NSViewController : NSObject
{
    protected internal NSViewController(NativeHandle handle) : base(handle) { }
    public NSView View { get; set; } = new NSView { Window = new NSWindow() };
    public virtual void ViewDidLoad() { }
}

public class NSApplication : NSObject
{
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Makes the calling thread the main thread (installs the main-loop SynchronizationContext).</summary>
    public static void Init() => MainLoop.Init();

    /// <summary>
    /// Does the host's part: creates the [Register]ed delegate and view controller, fills the
    /// [Outlet]s, calls DidFinishLaunching and ViewDidLoad, turns each stdin line into a click on
    /// the [Action] method, pumps the main loop, and at end of input calls WillTerminate.
    /// </summary>
    public static void Main(string[] args)
    {
        MainLoop.Init();
        var types = (Assembly.GetEntryAssembly() ?? throw new InvalidOperationException("No entry assembly."))
            .GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttribute<RegisterAttribute>() != null).ToList();
        Type Find<T>() => types.FirstOrDefault(t => t.IsSubclassOf(typeof(T)))
            ?? throw new InvalidOperationException($"No [Register]ed subclass of {typeof(T).Name} in the entry assembly.");

        var appDelegate = (NSApplicationDelegate)Activator.CreateInstance(Find<NSApplicationDelegate>(), nonPublic: true);
        var controller = (NSViewController)Activator.CreateInstance(Find<NSViewController>(), AnyInstance, null,
            new object[] { NativeHandle.Zero }, null);

        var outlets = new List<object>();
        foreach (var p in controller.GetType().GetProperties(AnyInstance).Where(p => p.IsDefined(typeof(OutletAttribute)) && p.CanWrite))
        {
            var control = Activator.CreateInstance(p.PropertyType, nonPublic: true);
            if (control is NSView view) view.Window = controller.View.Window;
            p.SetValue(controller, control);
            outlets.Add(control);
        }
        var action = controller.GetType().GetMethods(AnyInstance).FirstOrDefault(m => m.IsDefined(typeof(ActionAttribute)));

        appDelegate.DidFinishLaunching(new NSNotification());
        controller.ViewDidLoad();

        // Each stdin line becomes a click, queued in order on the main loop; a final item marks end of input.
        bool inputEnded = false;
        new Thread(() =>
        {
            while (Console.In.ReadLine() != null)
                MainLoop.Post(() => Click(controller, action, outlets));
            MainLoop.Post(() => inputEnded = true);
        }) { IsBackground = true, Name = "stdin" }.Start();

        while (!inputEnded)
            MainLoop.RunOne(Timeout.InfiniteTimeSpan);
        MainLoop.Drain();

        appDelegate.WillTerminate(new NSNotification());
    }

    static void Click(NSViewController controller, MethodInfo action, List<object> outlets)
    {
        if (action == null) return;
        var parameters = action.GetParameters();
        var args = parameters.Select(p => outlets.FirstOrDefault(p.ParameterType.IsInstanceOfType)
            ?? Activator.CreateInstance(p.ParameterType, nonPublic: true)).ToArray();
        try { action.Invoke(controller, args); }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
        }
    }
}
