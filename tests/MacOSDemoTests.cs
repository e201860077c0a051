using Xunit;

// The demo runs as its own program on the AppKit stand-in: a line of input is a click, and each label is printed.
public class MacOSDemoTests
{
    static readonly string Demo = StandInProcess.Built("003_macOSDemo", "OcaMacOSDemo.dll");

    [Fact]
    public void ClickNamesTheAdvertisedDevice()
    {
        using var standIn = new StandInProcess("--name", "Demo Device", "--mdns");
        string output = StandInProcess.RunToEnd(Demo, "\n", TimeSpan.FromSeconds(30));
        Assert.Equal("Device name: Demo Device, revision 1.0 from ZalvaLix stand-in", LastLabel(output));
    }

    [Fact]
    public void ClickWithNoDeviceSaysSo()
    {
        string output = StandInProcess.RunToEnd(Demo, "\n", TimeSpan.FromSeconds(30));
        Assert.Equal("No devices found", LastLabel(output));
    }

    static string LastLabel(string output) =>
        output.Split('\n').Select(line => line.Trim())
              .Last(line => line.StartsWith("Device name:") || line.StartsWith("No devices") || line.StartsWith("Failed"));
}
