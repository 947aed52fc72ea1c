/*
 * One short example of each library part, doing the caller's part and no more:
 *   popup            a notice that hides itself, an alert, and an OK/Cancel dialog
 *   hotkey [seconds] a HotKeyControl whose hotkey (Ctrl+Alt+K) is registered with HotkeyRegister
 *   nuget            NugetUpdater against a local folder feed with two versions of a package
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Gtk;
using Nuget;
using NuGet;
using SM;
using SM.Impl.UI.Forms.Core;
using SM.Impl.UI.Forms.GtkSharp;

static class Examples
{
    static void Main(string[] args)
    {
        // With no arguments FirstOrDefault yields null, which falls to the usage line just like
        // any unknown word.
        switch (args.FirstOrDefault())
        {
            case "popup": Popup(); break;
            // The optional second argument goes through int.Parse, so a non-number throws; without
            // it seconds is 0 and the window stays until closed.
            case "hotkey": Hotkey(args.Length > 1 ? int.Parse(args[1]) : 0); break;
            case "nuget": Nuget(); break;
            default: Console.WriteLine("usage: Examples.exe popup | hotkey [seconds] | nuget"); break;
        }
    }

    static void Popup()
    {
        // Gtk must be initialised before the popup service creates any window.
        Application.Init();
        var popups = new PopupMessageService();
        var project = new ProjectInfo { Name = "Website", Color = "#3a87ad" };
        popups.ShowMessage("Tracking started", "Writing specs", project, PopupMessageKind.Info, 3, null);
        // The check at 5000 ms comes after the 3 seconds passed to ShowMessage, so the printed
        // Visible tells whether the notice had hidden itself by then.
        GLib.Timeout.Add(5000, () =>
        {
            // Single throws unless exactly one PopupWindow is open, so this relies on ShowMessage
            // having made that one window.
            var notice = Window.ListToplevels().OfType<PopupWindow>().Single();
            Console.WriteLine("Notice still shown after 5 seconds: {0}", notice.Visible);
            popups.ShowAlert("Tracking is paused.");
            Console.WriteLine("OK chosen: {0}", popups.ShowDialog("Start tracking again?"));
            Application.Quit();
            // Returning false removes the timeout, so this runs once.
            return false;
        });
        Application.Run();
    }

    static void Hotkey(int seconds)
    {
        Application.Init();
        var register = new HotkeyRegister { Action = action => Console.WriteLine("Hotkey pressed: {0}", action) };
        var control = new HotKeyControl
        {
            HotkeyName = "Start/Stop",
            Model = new HotKeyInfo
            {
                HotKeyAction = (int)HotkeyAction.StartStop,
                Key = (int)Gdk.Key.K,
                KeyModifier = (int)(Gdk.ModifierType.ControlMask | Gdk.ModifierType.Mod1Mask),
                IsEnabled = true
            }
        };
        var apply = new Button("Apply");
        // Apply reads control.Model when clicked, so whatever the control holds then is what gets
        // registered.
        apply.Clicked += (sender, e) => Apply(register, control.Model);
        var box = new HBox(false, 6) { BorderWidth = 10 };
        box.PackStart(control);
        box.PackStart(apply, false, false, 0);
        var window = new Window("Hotkey example") { Child = box };
        window.DeleteEvent += (sender, e) => Application.Quit();
        window.ShowAll();
        // Registering once at start makes the hotkey live before Apply is first pressed.
        Apply(register, control.Model);
        // Only a positive count sets the quit timer; 5 becomes 5000 ms.
        if (seconds > 0)
            GLib.Timeout.Add((uint)seconds * 1000, () => { Application.Quit(); return false; });
        Application.Run();
    }

    static void Apply(HotkeyRegister register, HotKeyInfo hotKey)
    {
        // Clearing first means a second Apply replaces the earlier hotkey instead of adding to it.
        register.UnregisterAll();
        if (hotKey.IsEnabled)
            Console.WriteLine("Registered {0}+{1}: {2}", (Gdk.ModifierType)hotKey.KeyModifier, (Gdk.Key)hotKey.Key, register.Register(hotKey));
    }

    static void Nuget()
    {
        // A fresh random folder under the temp path keeps separate runs apart.
        var root = Path.Combine(Path.GetTempPath(), "nuget-example-" + Guid.NewGuid().ToString("N"));
        var feed = Directory.CreateDirectory(Path.Combine(root, "feed")).FullName;
        var updates = Directory.CreateDirectory(Path.Combine(root, "updates")).FullName;
        var destination = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
        foreach (var version in new[] { "1.0.0.0", "1.1.0.0" })
            BuildPackage(feed, "Example.App", version);

        var updater = new NugetUpdater(updates, root, "Example.App", feed);
        Console.WriteLine("Newest version on the feed: {0}", updater.GetLastVersion());
        updater.DownloadAndUnpack();
        Console.WriteLine("Newest version downloaded: {0}", updater.GetLastDownloadedVersion());
        // Update hands the copying to Updater.exe, which runs as its own process, so the file
        // appears only later.
        updater.Update(destination, NugetUpdater.OS.Linux, false);
        var installed = Path.Combine(destination, "content", "version.txt");
        // Polls up to 100 times at 100 ms, about 10 seconds; if the file never appears,
        // ReadAllText below throws.
        for (var i = 0; i < 100 && !File.Exists(installed); i++)
            Thread.Sleep(100);
        Thread.Sleep(200);
        Console.WriteLine("Destination {0} holds: {1}", destination, File.ReadAllText(installed));
    }

    static void BuildPackage(string feed, string id, string version)
    {
        // The payload sits in the feed folder only until the package is saved, because Save reads
        // it from SourcePath; it is deleted afterwards.
        var content = Path.Combine(feed, "version-" + version + ".txt");
        File.WriteAllText(content, id + " " + version);
        var builder = new PackageBuilder { Id = id, Version = SemanticVersion.Parse(version), Description = "Example package" };
        builder.Authors.Add("Example");
        builder.Files.Add(new PhysicalPackageFile { SourcePath = content, TargetPath = "content/version.txt" });
        // Named id.version.nupkg, such as Example.App.1.1.0.0.nupkg.
        using (var stream = File.Create(Path.Combine(feed, id + "." + version + ".nupkg")))
            builder.Save(stream);
        File.Delete(content);
    }
}
