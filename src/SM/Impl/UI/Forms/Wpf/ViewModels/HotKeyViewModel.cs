/*
 * Edits one hotkey setting in place on the assigned HotKeyInfo. A copy taken on assignment lets
 * IsChanged report whether the enabled flag, key or modifier differ from their values at that
 * time. Key and KeyModifier are stored as ints and exposed as WPF enum values, and every change
 * notice also refreshes IsChanged.
 */
using System.Windows.Input;

namespace SM.Impl.UI.Forms.Wpf.ViewModels
{
    public class HotKeyViewModel : ViewModelBase
    {
        private HotKeyInfo tmpModel;
        private bool error;
        private HotKeyInfo model;

        public HotKeyInfo Model
        {
            get { return model; }
            set
            {
                // Model must be assigned a non-null value before any other member is read, since
                // they all dereference model or tmpModel.
                model = value;
                tmpModel = new HotKeyInfo
                {
                    HotKeyAction = value.HotKeyAction,
                    Key = value.Key,
                    IsEnabled = value.IsEnabled,
                    KeyModifier = value.KeyModifier,
                };
            }
        }

        public bool IsChanged
        {
            get
            {
                // HotKeyAction is not compared. Example: with Key A in the snapshot, setting Key
                // to B gives true, and setting it back to A gives false again.
                return tmpModel.IsEnabled != model.IsEnabled || tmpModel.Key != model.Key ||
                       tmpModel.KeyModifier != model.KeyModifier;
            }
        }

        public Key Key
        {
            get { return (Key) model.Key; }
            set
            {
                model.Key = (int) value;
                OnPropertyChanged(nameof(Key));
            }
        }
        public string Name
        {
            get
            {
                switch (HotkeyAction)
                {
                    case HotkeyAction.StartStop:
                        return "Use start/stop shortcut:";
                    case HotkeyAction.ShowHide:
                        return "Use show/hide shortcut:";
                    default:
                        return "";
                }
            }
        }

        public KeyModifier KeyModifier
        {
            get { return (KeyModifier) model.KeyModifier; }
            set
            {
                model.KeyModifier = (int) value;
                OnPropertyChanged(nameof(KeyModifier));
            }
        }

        public HotkeyAction HotkeyAction
        {
            get { return (HotkeyAction) Model.HotKeyAction; }
        }

        public bool IsEnabled
        {
            get { return model.IsEnabled; }
            set
            {
                model.IsEnabled = value;
                // Error is recomputed only when IsEnabled is set: enabling with no key assigned
                // (Key.None) flags it, and disabling clears it. The settings screen then checks an
                // enabled row against the other rows.
                Error = value && Key == Key.None;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public bool Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Raised first so that bindings to IsChanged refresh on every property change,
            // including Error.
            base.OnPropertyChanged("IsChanged");
            base.OnPropertyChanged(propertyName);
        }
    }
}
