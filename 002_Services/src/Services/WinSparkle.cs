/*
 * Binds the native WinSparkle updater and wraps it in a disposable service. The constructor sets
 * the appcast feed, the app details and, when configured, the signing key, turns off automatic
 * checks and only then calls init. CheckForUpdates shows the library's update UI on demand, and
 * Dispose runs cleanup once. Every native call is wrapped so that a missing or failing DLL leaves
 * the application running without updates.
 */
using System.Runtime.InteropServices;

namespace link70Manager.Services;

/// <summary>
/// P/Invoke wrapper for WinSparkle.dll (automatic updates).
/// </summary>
public static class WinSparkle
{
    /// <summary>
    /// Every entry point uses cdecl; strings are passed as ANSI except the app details, which are
    /// marshalled as UTF-16.
    /// </summary>
    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void win_sparkle_init();

    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void win_sparkle_cleanup();

    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern void win_sparkle_set_appcast_url(string url);

    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern void win_sparkle_set_app_details(string company_name, string app_name, string app_version);

    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern void win_sparkle_set_eddsa_public_key(string pubkey);

    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void win_sparkle_check_update_with_ui();

    /// <summary>
    /// Takes an int flag; the service passes 0.
    /// </summary>
    [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern void win_sparkle_set_automatic_check_for_updates(int state);
}

/// <summary>
/// Manages WinSparkle lifecycle for Windows.
/// </summary>
public class WinSparkleService : IDisposable
{
    private const string AppcastUrl = "https://updates.example/updates/optaManager-dotnet/appcast.xml";
    /// <summary>
    /// Checked before use, so the key call is made only when this is non-empty.
    /// </summary>
    private const string PublicKey = "";

    private bool _disposed;

    /// <summary>
    /// Any exception, DllNotFoundException for an absent DLL included, is swallowed, so later calls
    /// fail in turn and are swallowed as well.
    /// </summary>
    public WinSparkleService(string companyName, string appName, string appVersion)
    {
        try
        {
            WinSparkle.win_sparkle_set_appcast_url(AppcastUrl);
            WinSparkle.win_sparkle_set_app_details(companyName, appName, appVersion);

            if (!string.IsNullOrEmpty(PublicKey))
            {
                WinSparkle.win_sparkle_set_eddsa_public_key(PublicKey);
            }

            // Default: only check on user request
            WinSparkle.win_sparkle_set_automatic_check_for_updates(0);
            WinSparkle.win_sparkle_init();
        }
        catch (DllNotFoundException)
        {
            // WinSparkle.dll not found - silently skip updates
        }
        catch (Exception)
        {
            // Any other error - silently skip updates
        }
    }

    public void CheckForUpdates()
    {
        try
        {
            WinSparkle.win_sparkle_check_update_with_ui();
        }
        catch (Exception)
        {
            // Silently skip if WinSparkle is unavailable
        }
    }

    public void Dispose()
    {
        // The flag keeps a second Dispose from calling cleanup again.
        if (_disposed) return;
        _disposed = true;

        try
        {
            WinSparkle.win_sparkle_cleanup();
        }
        catch
        {
            // Ignore cleanup errors
        }
    }
}
