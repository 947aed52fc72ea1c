/*
 * Edits one hotkey through a row of widgets: an enable check box, Ctrl and Alt toggle buttons, and
 * a text entry that shows the key name. Assigning Model copies its enabled flag, key and modifier
 * mask into the widgets through Set. Reading Model runs Save, which writes the widget state back
 * into that same object and returns it. The modifier field carries the mask between those two
 * calls, so mask bits other than Ctrl and Mod1 survive a round trip.
 */
using System;
using Gtk;
using Mono.Unix;

namespace SM
{
    [System.ComponentModel.ToolboxItem(true)]
    public class HotKeyControl : Gtk.Bin
    {
        /// <summary>
        /// Holds the object passed to the Model setter. Save writes into it in place, so Model must
        /// be assigned before it is read.
        /// </summary>
        private HotKeyInfo model;
        private Gdk.ModifierType modifier;

        private Gtk.HBox hbox1;
        private Gtk.CheckButton chEnabled;
        private Gtk.ToggleButton tbCtrl;
        private Gtk.Label label1;
        private Gtk.ToggleButton tbAlt;
        private Gtk.Label label2;
        private Gtk.Entry eKey;

        public string HotkeyName
        {
            get
            {
                return chEnabled.Label;
            }
            set
            {
                chEnabled.Label = value;
            }
        }

        public bool Enabled { get; set; }
        public HotkeyAction HotkeyAction { get; set; }

        public HotKeyInfo Model
        {
            get
            {
                Save();
                return model;
            }
            set
            {
                model = value;
                Set(model);
            }
        }

        public HotKeyControl()
        {
            Build();
            // Build ends by hiding the control, so ShowAll is needed for it to appear.
            this.ShowAll();
            // Attached after Build because eKey does not exist before it. On each release the
            // entry text becomes the key's name, upper-cased only when it is one character:
            // releasing a shows A, while F5 stays F5.
            this.eKey.KeyReleaseEvent += (object o, KeyReleaseEventArgs args) => 
            {
                var name = args.Event.Key.ToString();
                eKey.Text = name.Length == 1 ? name.ToUpper() : name;
            };
        }

        private void Set(HotKeyInfo model)
        {
            chEnabled.Active = model.IsEnabled;
            // The stored key is a keysym number shown by its Gdk.Key name, which is the form Save
            // parses back.
            eKey.Text = ((Gdk.Key)model.Key).ToString();
            // Keeps the whole mask, including bits the two toggles do not show.
            this.modifier = (Gdk.ModifierType)model.KeyModifier;
            tbCtrl.Active = (this.modifier & Gdk.ModifierType.ControlMask) != 0;
            tbAlt.Active = (this.modifier & Gdk.ModifierType.Mod1Mask) != 0;
        }

        private void Save()
        {
            model.IsEnabled = chEnabled.Active;
            // Enum.Parse throws ArgumentException when the entry text is not a Gdk.Key member
            // name.
            model.Key = (int)Enum.Parse(typeof(Gdk.Key), eKey.Text);
            SetFlag(Gdk.ModifierType.ControlMask, tbCtrl.Active);
            SetFlag(Gdk.ModifierType.Mod1Mask, tbAlt.Active);
            model.KeyModifier = (int)modifier;
        }

        /// <summary>
        /// Sets or clears one flag in modifier. If clearing leaves no bits at all and neither
        /// toggle is on, the flag is put back. For example, with mask Ctrl and both toggles off,
        /// Save clears Ctrl to None, restores Ctrl, and then clearing Mod1 leaves Ctrl. Save
        /// therefore never stores a None mask.
        /// </summary>
        private void SetFlag(Gdk.ModifierType modifierType, bool value)
        {
            if (value)
            {
                modifier = modifier | modifierType;
            }
            else
            {
                modifier = modifier & ~modifierType;
            }
            if (this.modifier == Gdk.ModifierType.None && !tbCtrl.Active && !tbAlt.Active)
            {
                modifier = modifier | modifierType;
            }
        }

        /// <summary>
        /// Creates the row at box positions 0 to 5: check box, Ctrl, plus, Alt, plus, entry. The
        /// check box keeps the default packing and takes any spare width, while every other child
        /// has Expand and Fill off.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            Stetic.BinContainer.Attach(this);
            this.Name = "SM.HotKeyControl";

            hbox1 = new Gtk.HBox();
            hbox1.Name = "hbox1";
            hbox1.Spacing = 6;

            chEnabled = new Gtk.CheckButton();
            chEnabled.CanFocus = true;
            chEnabled.Name = "chEnabled";
            chEnabled.Label = Catalog.GetString("Open/Hide");
            chEnabled.DrawIndicator = true;
            chEnabled.UseUnderline = true;
            chEnabled.Relief = Gtk.ReliefStyle.None;
            hbox1.Add(chEnabled);
            ((Gtk.Box.BoxChild)hbox1[chEnabled]).Position = 0;

            tbCtrl = new Gtk.ToggleButton();
            tbCtrl.CanFocus = true;
            tbCtrl.Name = "tbCtrl";
            tbCtrl.UseUnderline = true;
            tbCtrl.Label = Catalog.GetString("Ctrl");
            hbox1.Add(tbCtrl);
            var ctrlChild = (Gtk.Box.BoxChild)hbox1[tbCtrl];
            ctrlChild.Position = 1;
            ctrlChild.Expand = false;
            ctrlChild.Fill = false;

            label1 = new Gtk.Label();
            label1.Name = "label1";
            label1.LabelProp = Catalog.GetString("+");
            hbox1.Add(label1);
            var firstPlusChild = (Gtk.Box.BoxChild)hbox1[label1];
            firstPlusChild.Position = 2;
            firstPlusChild.Expand = false;
            firstPlusChild.Fill = false;

            tbAlt = new Gtk.ToggleButton();
            tbAlt.CanFocus = true;
            tbAlt.Name = "tbAlt";
            tbAlt.UseUnderline = true;
            tbAlt.Label = Catalog.GetString("Alt");
            hbox1.Add(tbAlt);
            var altChild = (Gtk.Box.BoxChild)hbox1[tbAlt];
            altChild.Position = 3;
            altChild.Expand = false;
            altChild.Fill = false;

            label2 = new Gtk.Label();
            label2.Name = "label2";
            label2.LabelProp = Catalog.GetString("+");
            hbox1.Add(label2);
            var secondPlusChild = (Gtk.Box.BoxChild)hbox1[label2];
            secondPlusChild.Position = 4;
            secondPlusChild.Expand = false;
            secondPlusChild.Fill = false;

            eKey = new Gtk.Entry();
            eKey.WidthRequest = 100;
            eKey.CanFocus = true;
            eKey.Name = "eKey";
            eKey.IsEditable = true;
            eKey.InvisibleChar = '•';
            hbox1.Add(eKey);
            var keyChild = (Gtk.Box.BoxChild)hbox1[eKey];
            keyChild.Position = 5;
            keyChild.Expand = false;
            keyChild.Fill = false;

            this.Add(hbox1);
            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            this.Hide();
        }
    }
}
