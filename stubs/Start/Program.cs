// Start program (stand-in for Android's launcher): loads the app and hands it to the text device.
// Usage: Start [--data DIR] [--offline]; commands are read from standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Runtime;

class Start
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        string data = Path.GetFullPath(i >= 0 ? args[i + 1] : "device-data");
        // The app keeps its files in its Personal folder, which .NET takes from HOME (HOME/Documents).
        Environment.SetEnvironmentVariable("HOME", data);
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", null);
        Directory.CreateDirectory(Path.Combine(data, "Documents"));
        DeviceHost.DataDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        DeviceHost.Connected = !args.Contains("--offline");
        // The app's own console lines go to standard error, like a device log; the screen keeps standard output.
        var screen = Console.Out;
        Console.SetOut(Console.Error);
        var assembly = typeof(belreria.Vacancies).Assembly;
        var app = (Application)Activator.CreateInstance(assembly.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        var launcher = assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Device.Run(app, launcher, Console.In, screen);
    }
}
