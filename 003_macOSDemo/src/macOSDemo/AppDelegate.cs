/*
 * Registers the application delegate with Objective-C; its launch and terminate hooks do nothing.
 */
using Foundation;
using AppKit;

namespace OcaMacOSDemo;

[Register ("AppDelegate")]
public class AppDelegate : NSApplicationDelegate
{
    public override void DidFinishLaunching(NSNotification notification)
    {
    }

    public override void WillTerminate(NSNotification notification)
    {
    }
}
