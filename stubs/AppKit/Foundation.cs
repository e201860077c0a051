// Plain stand-in for Apple's AppKit/Foundation/ObjCRuntime host (not a rebuild of it);
// it only lets the demo's code run. Attributes are markers read by NSApplication.Main.
using ObjCRuntime;

namespace Foundation;

/// <summary>Names a class for the host; NSApplication.Main looks for these.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public sealed class RegisterAttribute : Attribute
{
    public RegisterAttribute() { }
    public RegisterAttribute(string name) => Name = name;
    public string Name { get; set; }
}

/// <summary>Marks a property the host fills with a control instance.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class OutletAttribute : Attribute
{
    public OutletAttribute() { }
    public OutletAttribute(string name) => Name = name;
    public string Name { get; set; }
}

/// <summary>Marks a method the host calls when the button is clicked (one stdin line = one click).</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class ActionAttribute : Attribute
{
    public ActionAttribute() { }
    public ActionAttribute(string selector) => Selector = selector;
    public string Selector { get; set; }
}

public class NSObject : IDisposable
{
    public NSObject() { }
    protected internal NSObject(NativeHandle handle) => Handle = handle;
    public NativeHandle Handle { get; private set; }

    /// <summary>Runs <paramref name="action"/> on the main loop and waits for it (inline when already there).</summary>
    public void InvokeOnMainThread(Action action) => MainLoop.Send(action);

    public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    protected virtual void Dispose(bool disposing) => Handle = NativeHandle.Zero;
}

public class NSNotification : NSObject { }
