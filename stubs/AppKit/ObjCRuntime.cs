// Plain stand-in for Apple's AppKit/Foundation/ObjCRuntime host (not a rebuild of it);
// it only lets the demo's code run. There is no Objective-C runtime behind it.
namespace ObjCRuntime;

/// <summary>Stand-in for the native object handle; here just an opaque pointer-sized value.</summary>
public readonly record struct NativeHandle(IntPtr Handle)
{
    public static readonly NativeHandle Zero = default;
}
