/*
 * Exercise the Gtk pieces directly, each test initialising Gtk and pumping the event loop through
 * the Run helpers: the popup notice's timed hiding, the modal dialog's result, a global hotkey
 * pressed with xdotool, the hotkey editing control's model, and the NuGet updater against a local
 * folder feed. Private widgets are reached by field name with Run.Get, so renaming those fields
 * breaks these tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Gtk;
using Nuget;
using NuGet;
using SM;
using SM.Impl.UI.Forms.Core;
using SM.Impl.UI.Forms.GtkSharp;
using Xunit;

/// <summary>
/// The library parts: popup notices and dialogs, global hotkeys and their control, the NuGet updater.
/// </summary>
public class LibraryTests
{
    [Fact]
    public void NoticeShowsTheNoteAndProjectAndHidesItselfAfterItsSeconds()
    {
        Application.Init();
        var popups = new PopupMessageService();

        popups.ShowMessage("Tracking started", "Specs", new ProjectInfo { Name = "Website" }, PopupMessageKind.Info, 1, null);

        var notice = Run.Get<PopupWindow>(popups, "popup");
        System.Threading.Thread hiddenOn = null;
        // Records the thread that raises Hidden, to check that the timed hide arrives on the
        // test's own thread, the one pumping the loop.
        notice.Hidden += (sender, e) => hiddenOn = System.Threading.Thread.CurrentThread;
        Assert.True(notice.Visible);
        Assert.Equal("Specs (Website)", notice.Title);
        // A one-second notice has to be gone within four seconds of pumping.
        Run.PumpFor(4, () => !notice.Visible);
        Assert.False(notice.Visible);
        Assert.Same(System.Threading.Thread.CurrentThread, hiddenOn);

        // A notice shown once the earlier one's time has run out stays for its own seconds.
        popups.ShowMessage("Tracking started", "Specs", null, PopupMessageKind.Info, 1, null);
        // Sleeps without pumping, so the first notice's one-second timer runs out unhandled; the
        // three-second notice shown next must still be visible after one more second of pumping,
        // so the earlier timer must not hide it.
        System.Threading.Thread.Sleep(2500);
        popups.ShowMessage("Tracking stopped", "Specs", null, PopupMessageKind.Info, 3, null);
        Run.PumpFor(1, () => !notice.Visible);
        Assert.True(notice.Visible);
    }

    [Fact]
    public void DialogReportsWhetherOkWasChosen()
    {
        Application.Init();
        var popups = new PopupMessageService();
        var chosen = false;

        // AnswerDialog presses OK and returns the dialog's text, so chosen being true shows that
        // ShowDialog reports OK as true.
        var text = Run.AnswerDialog(() => chosen = popups.ShowDialog("Start tracking again?"));

        Assert.Equal("Start tracking again?", text);
        Assert.True(chosen);
    }

    [Fact]
    public void RegisteredHotkeyPressAnywhereCallsTheActionWithItsHotkeyAction()
    {
        Application.Init();
        var pressed = new System.Collections.Generic.List<HotkeyAction>();
        using (var register = new HotkeyRegister { Action = pressed.Add })
        {
            // Binds Ctrl+Alt+K to ShowHide, with the key and modifiers stored as ints from the Gdk
            // enums.
            var hotKey = new HotKeyInfo { HotKeyAction = (int)HotkeyAction.ShowHide, Key = (int)Gdk.Key.K, KeyModifier = (int)(Gdk.ModifierType.ControlMask | Gdk.ModifierType.Mod1Mask) };
            Assert.True(register.Register(hotKey));
            // Sync makes the X server handle the grab before xdotool sends any keys.
            Gdk.Display.Default.Sync();

            Process.Start("xdotool", "key ctrl+alt+k").WaitForExit();
            // Ctrl+K lacks Alt and must not trigger, so exactly one press of ShowHide is expected.
            Process.Start("xdotool", "key ctrl+k").WaitForExit();
            // The condition is always false, so all three seconds are pumped and both key events
            // get through.
            Run.PumpFor(3, () => false);

            Assert.Equal(HotkeyAction.ShowHide, Assert.Single(pressed));
        }
    }

    [Fact]
    public void HotKeyControlEditsItsModel()
    {
        Application.Init();
        var control = new HotKeyControl { Model = new HotKeyInfo { Key = (int)Gdk.Key.K, KeyModifier = (int)Gdk.ModifierType.ControlMask, IsEnabled = true } };
        Assert.Equal("K", Run.Get<Entry>(control, "eKey").Text);
        Assert.True(Run.Get<ToggleButton>(control, "tbCtrl").Active);

        // A key name typed into the entry, such as F5, must turn into the Gdk key value.
        Run.Get<Entry>(control, "eKey").Text = "F5";
        Run.Get<ToggleButton>(control, "tbAlt").Active = true;
        Run.Get<CheckButton>(control, "chEnabled").Active = false;

        var model = control.Model;
        Assert.Equal((int)Gdk.Key.F5, model.Key);
        Assert.Equal((int)(Gdk.ModifierType.ControlMask | Gdk.ModifierType.Mod1Mask), model.KeyModifier);
        Assert.False(model.IsEnabled);

        Run.Get<ToggleButton>(control, "tbCtrl").Active = false;
        // Clearing both toggles is expected to leave Alt in the model, the modifier still set just
        // before the last toggle went off.
        Run.Get<ToggleButton>(control, "tbAlt").Active = false;
        Assert.Equal((int)Gdk.ModifierType.Mod1Mask, control.Model.KeyModifier);

        // Each single toggle then maps to its own mask alone.
        Run.Get<ToggleButton>(control, "tbCtrl").Active = true;
        Assert.Equal((int)Gdk.ModifierType.ControlMask, control.Model.KeyModifier);
        Run.Get<ToggleButton>(control, "tbCtrl").Active = false;
        Run.Get<ToggleButton>(control, "tbAlt").Active = true;
        Assert.Equal((int)Gdk.ModifierType.Mod1Mask, control.Model.KeyModifier);

        var window = new Window("Hotkey");
        window.Add(control);
        window.ShowAll();
        Run.Get<Entry>(control, "eKey").GrabFocus();
        // Waits up to five seconds for the window to be mapped before the pointer is used on it.
        Run.PumpFor(5, () => window.GdkWindow.IsViewable);
        int x, y;
        window.GdkWindow.GetOrigin(out x, out y);
        // Clicks just inside the window's top-left corner and presses Return; the focused key
        // entry has to record Return as the hotkey's key.
        Run.Press(x + 5, y + 5, "key Return");
        Assert.Equal((int)Gdk.Key.Return, control.Model.Key);
        window.Destroy();
    }

    [Fact]
    public void NugetUpdaterFindsTheNewestVersionOnTheFeedAndUnpacksIt()
    {
        var root = Run.NewFolder();
        var feed = Directory.CreateDirectory(Path.Combine(root, "feed")).FullName;
        // The versions are out of order and 1.10 must beat 1.9 and 1.2, so comparison has to be
        // numeric, not by text.
        foreach (var version in new[] { "1.2.0.0", "1.10.0.0", "1.9.0.0" })
        {
            var builder = new PackageBuilder { Id = "Example.App", Version = SemanticVersion.Parse(version), Description = "Example" };
            builder.Authors.Add("Example");
            var content = Path.Combine(root, version + ".txt");
            File.WriteAllText(content, version);
            builder.Files.Add(new PhysicalPackageFile { SourcePath = content, TargetPath = "content/version.txt" });
            using (var stream = File.Create(Path.Combine(feed, "Example.App." + version + ".nupkg")))
                builder.Save(stream);
        }
        var updates = Directory.CreateDirectory(Path.Combine(root, "updates")).FullName;
        var updater = new NugetUpdater(updates, root, "Example.App", feed);

        Assert.Equal(new Version(1, 10, 0, 0), updater.GetLastVersion());
        updater.DownloadAndUnpack(new Version(1, 2, 0, 0));
        updater.DownloadAndUnpack();

        Assert.Equal(new Version(1, 10, 0, 0), updater.GetLastDownloadedVersion());
        // Each version is unpacked into a folder named after it, keeping the package's content
        // path.
        Assert.Equal("1.10.0.0", File.ReadAllText(Path.Combine(updates, "1.10.0.0", "content", "version.txt")));
        Assert.False(updater.Update(Path.Combine(root, "app"), NugetUpdater.OS.Mac));
    }
}
