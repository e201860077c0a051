/*
 * Initializes AppKit, then runs the native application event loop until exit.
 */
using AppKit;

class Program {
    static void Main(string[] args) {
        NSApplication.Init();
        NSApplication.Main(args);
    }
}
