/*
 * Shows a modal window with two user settings as check boxes and six read-only team policies taken
 * from the current employment. The constructor builds the widgets, resolves the settings
 * repository and workflow, wires the buttons and then fills the values. Save stores the auto-start
 * flag, and the notification flag only when its box is enabled, under fixed keys, then destroys
 * the window. Cancel destroys it without writing. Fill turns policy numbers into display text,
 * where a zero interval, limit or pause becomes a word instead of a number.
 */
using System;
using Gtk;
using Mono.Unix;
using NLog;

namespace SM
{
    public class Settings : Gtk.Window
    {
        /// <summary>
        /// Key-value store read by Fill and written by Save under the keys AutoStartTracking and
        /// ShowScreenshotNotifications.
        /// </summary>
        private IVarsRepository _settings;
        /// <summary>
        /// Source of CurrentEmployment, whose policy fields drive every read-only label and the
        /// notification box.
        /// </summary>
        private IWorkflow _workflow;
        private IHotkeyManager _hotkeyManager;

        private Gtk.VBox vbox1;
        private Gtk.Frame frame1;
        private Gtk.Alignment GtkAlignment;
        private Gtk.VBox vbox2;
        private Gtk.CheckButton chAutoStart;
        private Gtk.CheckButton chNotify;
        private Gtk.Label GtkLabel8;
        private Gtk.Frame frame2;
        private Gtk.Alignment GtkAlignment1;
        private Gtk.Table table2;
        private Gtk.Fixed fixed1;
        private Gtk.Label label10;
        private Gtk.Label label11;
        private Gtk.Label label5;
        private Gtk.Label label6;
        private Gtk.Label label8;
        private Gtk.Label label9;
        private Gtk.Label lActivityTracking;
        private Gtk.Label lAppUrlTracking;
        private Gtk.Label lAutoPause;
        private Gtk.Label lOfflineTime;
        private Gtk.Label lScreenshots;
        private Gtk.Label lWeeklyLimit;
        private Gtk.Label GtkLabel9;
        private Gtk.HBox hbox3;
        private Gtk.Button bCancel;
        private Gtk.Button bSave;

        public Settings()
            : base(Gtk.WindowType.Toplevel)
        {
            // Must run first: it creates the buttons the handlers below attach to, and it already
            // shows the window.
            Build();
            
            this.Modal = true;

            // Resolved after Build and before Fill, which reads both services.
            _settings = SMApplication.Container.GetInstance<IVarsRepository>();
            _workflow = SMApplication.Container.GetInstance<IWorkflow>();

            // Both buttons end in Destroy; only Save writes to the repository.
            bSave.Clicked += (sender, e) => Save();
            bCancel.Clicked += (sender, e) => this.Destroy();

            Fill();
        }

        private void Fill()
        {
            // Auto-start is always loaded; unlike the notification box it has no policy gate.
            chAutoStart.Active = _settings.GetValue<bool>("AutoStartTracking");
            // When policy turns notifications off, the box is greyed and its Active state is not
            // loaded. This also makes Save skip writing that key.
            if (_workflow.CurrentEmployment.DisableScreenshotNotification)
            {
                chNotify.Sensitive = false;
            }
            else
            {
                chNotify.Sensitive = true;
                chNotify.Active = _settings.GetValue<bool>("ShowScreenshotNotifications");
            }
            // A disabled policy or an Interval of zero shows Do not take, which also keeps the
            // division from dividing by zero. Otherwise the rate is 60 divided by Interval, so an
            // Interval of 10 shows 6/hr.
            lScreenshots.Text = _workflow.CurrentEmployment.DisableScreenshots || _workflow.CurrentEmployment.Interval == 0 ? "Do not take" : String.Format( "{0}/hr", 60 / _workflow.CurrentEmployment.Interval);
            // Each Disable flag is inverted into the text shown: true gives No.
            lActivityTracking.Text = _workflow.CurrentEmployment.DisableAppActivity ? "No" : "Yes";
            lAppUrlTracking.Text = _workflow.CurrentEmployment.DisableAppTracking ? "No" : "Yes";
            lOfflineTime.Text = _workflow.CurrentEmployment.DisableOfflineTime ? "No" : "Yes";
            // A positive pause shows as minutes, so 15 gives 15 min. Zero, a negative value or a
            // null value shows Never.
            lAutoPause.Text = (_workflow.CurrentEmployment?.AutoPauseMinutes ?? 0) > 0 ? string.Format("{0} min", _workflow.CurrentEmployment?.AutoPauseMinutes) : "Never";
            // Zero shows No limit; any other value is shown in hours, so 40 gives 40 h.
            lWeeklyLimit.Text = _workflow.CurrentEmployment.WeeklyLimit == 0 ? "No limit" : string.Format("{0} h", _workflow.CurrentEmployment.WeeklyLimit);
        }

        private void Save()
        {
            _settings.SetValue<bool>("AutoStartTracking", chAutoStart.Active);
            // Guarded so a value hidden by policy is not overwritten with the box's unloaded
            // default.
            if (chNotify.Sensitive)
                _settings.SetValue<bool>("ShowScreenshotNotifications", chNotify.Active);
            this.Destroy();
        }

        /// <summary>
        /// Creates and packs every widget and sets the window properties. It ends by calling Show,
        /// before the constructor has run Fill.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            this.Name = "SM.Settings";
            this.Title = Catalog.GetString("Settings");
            // Loaded from a resource embedded in the assembly under this manifest name.
            this.Icon = Gdk.Pixbuf.LoadFromResource("SM.Properties.icon_16x16.png");
            this.WindowPosition = Gtk.WindowPosition.CenterOnParent;
            this.Modal = true;
            this.Resizable = false;

            // Three stacked rows: the user frame at position 0, the team frame at 1 and the button
            // row at 2, none of them expanding.
            vbox1 = new Gtk.VBox();
            vbox1.Name = "vbox1";
            vbox1.Spacing = 6;
            vbox1.BorderWidth = 5;

            frame1 = new Gtk.Frame();
            frame1.Name = "frame1";

            // Zero alignment with full scale lets the check boxes fill the frame, and the padding
            // insets them from its border.
            GtkAlignment = new Gtk.Alignment(0f, 0f, 1f, 1f);
            GtkAlignment.Name = "GtkAlignment";
            GtkAlignment.LeftPadding = 10;
            GtkAlignment.TopPadding = 10;
            GtkAlignment.RightPadding = 10;
            GtkAlignment.BottomPadding = 5;

            vbox2 = new Gtk.VBox();
            vbox2.Name = "vbox2";
            vbox2.Spacing = 5;

            chAutoStart = new Gtk.CheckButton();
            chAutoStart.CanFocus = true;
            chAutoStart.Name = "chAutoStart";
            chAutoStart.Label = Catalog.GetString("Automatically start tracking when I launch the");
            chAutoStart.DrawIndicator = true;
            chAutoStart.UseUnderline = true;
            // Positions 0 and 1 order the two check boxes top to bottom, and neither takes extra
            // height.
            vbox2.Add(chAutoStart);
            var autoStartChild = (Gtk.Box.BoxChild)vbox2[chAutoStart];
            autoStartChild.Position = 0;
            autoStartChild.Expand = false;
            autoStartChild.Fill = false;

            chNotify = new Gtk.CheckButton();
            chNotify.CanFocus = true;
            chNotify.Name = "chNotify";
            chNotify.Label = Catalog.GetString("Display notification then screenshot is taken");
            chNotify.DrawIndicator = true;
            chNotify.UseUnderline = true;
            vbox2.Add(chNotify);
            var notifyChild = (Gtk.Box.BoxChild)vbox2[chNotify];
            notifyChild.Position = 1;
            notifyChild.Expand = false;
            notifyChild.Fill = false;

            GtkAlignment.Add(vbox2);
            frame1.Add(GtkAlignment);

            GtkLabel8 = new Gtk.Label();
            GtkLabel8.Name = "GtkLabel8";
            GtkLabel8.Xalign = 0f;
            GtkLabel8.LabelProp = Catalog.GetString("User settings");
            // UseMarkup lets the frame caption carry Pango markup.
            GtkLabel8.UseMarkup = true;
            frame1.LabelWidget = GtkLabel8;

            vbox1.Add(frame1);
            var userFrameChild = (Gtk.Box.BoxChild)vbox1[frame1];
            userFrameChild.Position = 0;
            userFrameChild.Expand = false;
            userFrameChild.Fill = false;

            frame2 = new Gtk.Frame();
            frame2.Name = "frame2";

            GtkAlignment1 = new Gtk.Alignment(0f, 0f, 1f, 1f);
            GtkAlignment1.Name = "GtkAlignment1";
            GtkAlignment1.LeftPadding = 12;
            GtkAlignment1.TopPadding = 10;
            GtkAlignment1.RightPadding = 10;
            GtkAlignment1.BottomPadding = 10;

            // Three rows by five columns, not homogeneous. Columns 0 and 3 hold captions, 1 and 4
            // their values, and column 2 a spacer. The rows are screenshots and offline time,
            // auto-pause and activity, then weekly limit and app tracking.
            table2 = new Gtk.Table(3, 5, false);
            table2.Name = "table2";
            table2.RowSpacing = 3;
            table2.ColumnSpacing = 10;

            // Empty 30-pixel spacer at column 2, row 0, between the two caption and value pairs.
            // Along X it keeps the Expand that Table.Add gives by default, unlike the labels, so
            // spare width goes to this column.
            fixed1 = new Gtk.Fixed();
            fixed1.WidthRequest = 30;
            fixed1.Name = "fixed1";
            // Has no GdkWindow of its own; it only takes space.
            fixed1.HasWindow = false;
            table2.Add(fixed1);
            var fixedChild = (Gtk.Table.TableChild)table2[fixed1];
            fixedChild.LeftAttach = 2;
            fixedChild.RightAttach = 3;
            fixedChild.YOptions = Gtk.AttachOptions.Fill;

            label10 = new Gtk.Label();
            label10.Name = "label10";
            // Xalign 0 left-aligns each caption and value inside its cell.
            label10.Xalign = 0f;
            label10.LabelProp = Catalog.GetString("Auto-pause tracking:");
            // Table.Add places a child in cell 0 to 1 on both axes with Expand and Fill. Each
            // child below sets only the edges and options that differ, so no TopAttach means row 0
            // and no LeftAttach means column 0.
            table2.Add(label10);
            var autoPauseCaptionChild = (Gtk.Table.TableChild)table2[label10];
            autoPauseCaptionChild.TopAttach = 1;
            autoPauseCaptionChild.BottomAttach = 2;
            // Fill without Expand keeps the caption and value columns at the width their text
            // requests.
            autoPauseCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            autoPauseCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            label11 = new Gtk.Label();
            label11.Name = "label11";
            label11.Xalign = 0f;
            label11.LabelProp = Catalog.GetString("Screenshots:");
            table2.Add(label11);
            var screenshotsCaptionChild = (Gtk.Table.TableChild)table2[label11];
            // The screenshots caption keeps the default cell, row 0 and column 0.
            screenshotsCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            screenshotsCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            label5 = new Gtk.Label();
            label5.Name = "label5";
            label5.Xalign = 0f;
            label5.LabelProp = Catalog.GetString("Activity level tracking:");
            table2.Add(label5);
            var activityCaptionChild = (Gtk.Table.TableChild)table2[label5];
            activityCaptionChild.TopAttach = 1;
            activityCaptionChild.BottomAttach = 2;
            activityCaptionChild.LeftAttach = 3;
            activityCaptionChild.RightAttach = 4;
            activityCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            activityCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            label6 = new Gtk.Label();
            label6.Name = "label6";
            label6.Xalign = 0f;
            label6.LabelProp = Catalog.GetString("App and Url tracking:");
            table2.Add(label6);
            // Sits at row 2, column 3, beside its value in column 4.
            var appUrlCaptionChild = (Gtk.Table.TableChild)table2[label6];
            appUrlCaptionChild.TopAttach = 2;
            appUrlCaptionChild.BottomAttach = 3;
            appUrlCaptionChild.LeftAttach = 3;
            appUrlCaptionChild.RightAttach = 4;
            appUrlCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            appUrlCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            label8 = new Gtk.Label();
            label8.Name = "label8";
            label8.Xalign = 0f;
            label8.LabelProp = Catalog.GetString("Allow adding offline time:");
            table2.Add(label8);
            var offlineCaptionChild = (Gtk.Table.TableChild)table2[label8];
            offlineCaptionChild.LeftAttach = 3;
            offlineCaptionChild.RightAttach = 4;
            offlineCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            offlineCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            label9 = new Gtk.Label();
            label9.Name = "label9";
            label9.Xalign = 0f;
            label9.LabelProp = Catalog.GetString("Weekly time limit:");
            table2.Add(label9);
            var weeklyCaptionChild = (Gtk.Table.TableChild)table2[label9];
            weeklyCaptionChild.TopAttach = 2;
            weeklyCaptionChild.BottomAttach = 3;
            weeklyCaptionChild.XOptions = Gtk.AttachOptions.Fill;
            weeklyCaptionChild.YOptions = Gtk.AttachOptions.Fill;

            // Value labels start empty; Fill sets their text after Build.
            lActivityTracking = new Gtk.Label();
            lActivityTracking.Name = "lActivityTracking";
            lActivityTracking.Xalign = 0f;
            table2.Add(lActivityTracking);
            var activityValueChild = (Gtk.Table.TableChild)table2[lActivityTracking];
            activityValueChild.TopAttach = 1;
            activityValueChild.BottomAttach = 2;
            activityValueChild.LeftAttach = 4;
            activityValueChild.RightAttach = 5;
            activityValueChild.XOptions = Gtk.AttachOptions.Fill;
            activityValueChild.YOptions = Gtk.AttachOptions.Fill;

            lAppUrlTracking = new Gtk.Label();
            lAppUrlTracking.Name = "lAppUrlTracking";
            lAppUrlTracking.Xalign = 0f;
            table2.Add(lAppUrlTracking);
            var appUrlValueChild = (Gtk.Table.TableChild)table2[lAppUrlTracking];
            appUrlValueChild.TopAttach = 2;
            appUrlValueChild.BottomAttach = 3;
            appUrlValueChild.LeftAttach = 4;
            appUrlValueChild.RightAttach = 5;
            appUrlValueChild.XOptions = Gtk.AttachOptions.Fill;
            appUrlValueChild.YOptions = Gtk.AttachOptions.Fill;

            lAutoPause = new Gtk.Label();
            lAutoPause.Name = "lAutoPause";
            lAutoPause.Xalign = 0f;
            table2.Add(lAutoPause);
            var autoPauseValueChild = (Gtk.Table.TableChild)table2[lAutoPause];
            autoPauseValueChild.TopAttach = 1;
            autoPauseValueChild.BottomAttach = 2;
            autoPauseValueChild.LeftAttach = 1;
            autoPauseValueChild.RightAttach = 2;
            autoPauseValueChild.XOptions = Gtk.AttachOptions.Fill;
            autoPauseValueChild.YOptions = Gtk.AttachOptions.Fill;

            lOfflineTime = new Gtk.Label();
            lOfflineTime.Name = "lOfflineTime";
            lOfflineTime.Xalign = 0f;
            table2.Add(lOfflineTime);
            var offlineValueChild = (Gtk.Table.TableChild)table2[lOfflineTime];
            offlineValueChild.LeftAttach = 4;
            offlineValueChild.RightAttach = 5;
            offlineValueChild.XOptions = Gtk.AttachOptions.Fill;
            offlineValueChild.YOptions = Gtk.AttachOptions.Fill;

            // The screenshots value sits at row 0, column 1, beside its caption.
            lScreenshots = new Gtk.Label();
            lScreenshots.Name = "lScreenshots";
            lScreenshots.Xalign = 0f;
            table2.Add(lScreenshots);
            var screenshotsValueChild = (Gtk.Table.TableChild)table2[lScreenshots];
            screenshotsValueChild.LeftAttach = 1;
            screenshotsValueChild.RightAttach = 2;
            screenshotsValueChild.XOptions = Gtk.AttachOptions.Fill;
            screenshotsValueChild.YOptions = Gtk.AttachOptions.Fill;

            // The weekly limit value sits at row 2, column 1.
            lWeeklyLimit = new Gtk.Label();
            lWeeklyLimit.Name = "lWeeklyLimit";
            lWeeklyLimit.Xalign = 0f;
            table2.Add(lWeeklyLimit);
            var weeklyValueChild = (Gtk.Table.TableChild)table2[lWeeklyLimit];
            weeklyValueChild.TopAttach = 2;
            weeklyValueChild.BottomAttach = 3;
            weeklyValueChild.LeftAttach = 1;
            weeklyValueChild.RightAttach = 2;
            weeklyValueChild.XOptions = Gtk.AttachOptions.Fill;
            weeklyValueChild.YOptions = Gtk.AttachOptions.Fill;

            GtkAlignment1.Add(table2);
            frame2.Add(GtkAlignment1);

            GtkLabel9 = new Gtk.Label();
            GtkLabel9.Name = "GtkLabel9";
            GtkLabel9.Xalign = 0f;
            GtkLabel9.LabelProp = Catalog.GetString("Team settings (set by company manager)");
            GtkLabel9.UseMarkup = true;
            frame2.LabelWidget = GtkLabel9;

            vbox1.Add(frame2);
            var teamFrameChild = (Gtk.Box.BoxChild)vbox1[frame2];
            teamFrameChild.Position = 1;
            teamFrameChild.Expand = false;
            teamFrameChild.Fill = false;

            // Button row. Both buttons pack from the end, so Cancel at position 0 sits rightmost
            // and Save at position 1 sits to its left.
            hbox3 = new Gtk.HBox();
            hbox3.Name = "hbox3";
            hbox3.Spacing = 6;

            bCancel = new Gtk.Button();
            // Requests a fixed 100 by 30 size, while Save requests only the width.
            bCancel.WidthRequest = 100;
            bCancel.HeightRequest = 30;
            bCancel.CanFocus = true;
            bCancel.Name = "bCancel";
            bCancel.UseUnderline = true;
            bCancel.Label = Catalog.GetString("Cancel");
            hbox3.Add(bCancel);
            var cancelChild = (Gtk.Box.BoxChild)hbox3[bCancel];
            cancelChild.PackType = Gtk.PackType.End;
            cancelChild.Position = 0;
            cancelChild.Expand = false;
            cancelChild.Fill = false;

            bSave = new Gtk.Button();
            bSave.WidthRequest = 100;
            // CanDefault lets Save become the window's default widget.
            bSave.CanDefault = true;
            bSave.CanFocus = true;
            bSave.Name = "bSave";
            bSave.UseUnderline = true;
            bSave.Label = Catalog.GetString("Save");
            hbox3.Add(bSave);
            var saveChild = (Gtk.Box.BoxChild)hbox3[bSave];
            saveChild.PackType = Gtk.PackType.End;
            saveChild.Position = 1;
            saveChild.Expand = false;
            saveChild.Fill = false;

            vbox1.Add(hbox3);
            var buttonsChild = (Gtk.Box.BoxChild)vbox1[hbox3];
            buttonsChild.Position = 2;
            buttonsChild.Expand = false;
            buttonsChild.Fill = false;

            this.Add(vbox1);
            // ShowAll on the child makes the packed widgets visible before the window itself is
            // shown below.
            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            // Default size in pixels for the first showing.
            this.DefaultWidth = 430;
            this.DefaultHeight = 253;
            this.Show();
        }
    }
}
