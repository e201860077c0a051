/*
 * Runs a one-window demo that, on each button click, browses mDNS for OCA services and connects to
 * the first one found. CountClicked bumps a counter in the window title and starts FindAllDevices,
 * which turns every advertised service into an address, port and transport tuple. It then hands
 * that list to ConnectToFirstDevice. Progress and errors reach the label through updateLabel,
 * which moves the write onto the main thread.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using System.Threading.Tasks;
using Zeroconf;
using System.Net;
using ZalvaLix.AES70.Controller;
using ObjCRuntime;
using System.Net.NetworkInformation;
using System.Diagnostics;


namespace OcaMacOSDemo;

public partial class ViewController : NSViewController {

    /// <summary>
    /// Holds the most recently connected device; each successful connection overwrites it.
    /// </summary>
    Device device;

    protected internal ViewController (NativeHandle handle) : base (handle) {}
    /// <summary>
    /// Read before incrementing, so the first click shows 0 in the title.
    /// </summary>
    int Count { get; set; }    

   
    public override void ViewDidLoad ()
    {
        // Routes Trace output to the console as well.
        Trace.Listeners.Add(new ConsoleTraceListener());

        base.ViewDidLoad ();
        CountLabel.StringValue = "Not Connected.";
    }


    private void updateLabel(String s){

         // AppKit controls must be changed on the main thread, and some callers run inside task
         // continuations off that thread.
         InvokeOnMainThread(() => {            
            Console.WriteLine(s);
            CountLabel.StringValue = s;
        });
    }
 
    private async void ConnectToFirstDevice(List<Tuple<IPAddress, int, string>> devices){
        // Null and empty lists are both reported as no devices.
        if(devices == null || devices.Count == 0){

            updateLabel("No devices found");
            return;
        }

        // Only the first entry is tried; the others are ignored.
        Tuple<IPAddress, int, string> device_target = devices[0];
        Console.WriteLine("Found device {0}: {1} {2}", device_target.Item1, device_target.Item2, device_target.Item3); 

        // Item3 is the transport string; FindAllDevices only produces "tcp".
        if(device_target.Item3 != "tcp"){
            updateLabel("We don't support " + device_target.Item3 + " devices yet");   
            return;
        }     

        var connect_t = Device.Connect(device_target.Item1, device_target.Item2, 1000u);
        // Races the connect against a 2-second timer; if the timer wins, the connect task keeps
        // running and its result is dropped.
        if(await Task.WhenAny(connect_t, Task.Delay(2000)) != connect_t){
            updateLabel("Failed to connect.");
            return;
        }

        try{
            // Awaiting here rethrows any exception the connect task ended with.
            device = await connect_t;
        }catch(Exception){
            updateLabel("Failed to connect.");
            return;
        }

        Console.WriteLine("Connected!");

        var devname = await device.DeviceManager.GetDeviceName();

        var model = await device.DeviceManager.GetModelDescription();
        updateLabel(String.Format("Device name: {0}, revision {1} from {2}", devname, model.Version, model.Manufacturer));
    }
    
    public static async Task<IReadOnlyList<IZeroconfHost>> ProbeForOcaDevices()
    {
        // Browses for three seconds and returns every host that answered.
        IReadOnlyList<IZeroconfHost> results = await ZeroconfResolver.ResolveAsync("_oca._tcp.local.", scanTime: TimeSpan.FromSeconds(3));
        Console.WriteLine("OCA devices found:");
        return results;
    }

    /// <summary>
    /// Yields one tuple per advertised service, so a host with two services produces two entries
    /// sharing its address.
    /// </summary>
    public static async Task<List<Tuple<IPAddress, int, string>>> FindAllDevices(){
        Console.WriteLine("FindAllDevices");
        var targets = new List<Tuple<IPAddress, int, string>>();
        var devs = await ProbeForOcaDevices();
        Console.WriteLine("Found {0} devices.", devs.Count);
        foreach (var dev in devs)
        {
            Console.WriteLine("device: {0}", dev.IPAddress);  
            foreach (KeyValuePair<string, IService> srv in dev.Services)
            {
                Console.WriteLine("{0}", srv.Value.Port);
                // IPAddress.Parse throws on a malformed string, which faults the whole search.
                targets.Add(Tuple.Create(IPAddress.Parse(dev.IPAddress), srv.Value.Port, "tcp"));
            }
        }
        return targets;
    }


    [Outlet] NSButton CountButton { get; set; }
    [Outlet] NSTextField CountLabel { get; set; }    
    
    [Action ("CountClicked:")]
    async void CountClicked(NSButton sender){

        Console.WriteLine("Startclicked.");
        if(View.Window != null){
            View.Window.Title = $"🧛\u200D\uFE0F { Count++ }... Muhahaha!";
        }

        
        
        updateLabel("Searching for Devices.");

        // Checking Status turns any search failure into a label message. ConnectToFirstDevice is
        // not awaited, so "Endclicked." can print before the connection finishes.
        await FindAllDevices().ContinueWith(a => {
            if(a.Status != TaskStatus.RanToCompletion){
                updateLabel("Failed to search for devices.");
                return;
            }
            ConnectToFirstDevice(a.Result);
        });


        Console.WriteLine("Endclicked.");
    }



    /// <summary>
    /// Disposes the storyboard controls and clears the outlets; the null checks make a repeated
    /// call do nothing.
    /// </summary>
    void ReleaseDesignerOutlets (){
        if (CountLabel != null) {
            CountLabel.Dispose ();
            CountLabel = null;
        }
        if (CountButton != null) {
            CountButton.Dispose ();
            CountButton = null;
        }
    }
}
