/*
 * Backs the settings screen. Each boolean option reads the stored value from the settings
 * repository unless a pending edit is held in the changes dictionary, so nothing is persisted
 * until Save runs. Auto-start uses its own nullable pending flag in the same way. Read-only text
 * properties describe the current employment's rules and are re-raised whenever the workflow
 * reports a new employment. Hotkey rows check each other for conflicts after every key edit, and
 * CanSave enables Save only when something is pending and no row is in error.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SM.Impl.UI.Forms.Wpf.ViewModels.Base;

namespace SM.Impl.UI.Forms.Wpf.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
        public HotKeyViewModel[] HotKeys { get; set; }

        /// <summary>
        /// Like the other boolean options, this returns the pending value when one is recorded and
        /// otherwise falls back to the stored value under the same name.
        /// </summary>
        public bool HotKeysEnabled
        {
            get
            {
                string name = "HotKeysEnabled";
                if (!changes.ContainsKey(name))
                    return settings.GetValue<bool>(name);
                return changes[name];
            }
            set
            {
                AddChanges("HotKeysEnabled", value);
            }
        }

        public bool AutoStartTracking
        {
            get
            {
                string name = "AutoStartTracking";

                if (!changes.ContainsKey(name))
                    return settings.GetValue<bool>(name);
                return changes[name];
            }
            set
            {
                AddChanges("AutoStartTracking", value);
            }
        }

        public bool IsAutoStart
        {
            // With no pending choice this reports the live state from AutoStartTool, so outside
            // changes show up until the user edits the option.
            get { return isAutoStart.HasValue ? isAutoStart.Value : AutoStartTool.IsAutoStart; }
            set
            {
                // Setting the value already pending clears it. For example, pending true and set
                // true gives null, and the getter falls back to AutoStartTool.
                if (isAutoStart.HasValue && isAutoStart.Value == value)
                {
                    isAutoStart = null;
                    return;
                }

                isAutoStart = value;
            }
        }

        public bool ShowScreenshotNotifications
        {
            get
            {
                string name = "ShowScreenshotNotifications";

                if (!changes.ContainsKey(name))
                    return settings.GetValue<bool>(name);
                return changes[name];

            }
            set
            {
                AddChanges("ShowScreenshotNotifications", value);
            }
        }

        public bool HideFromTaskBar
        {
            get
            {
                string name = "HideFromTaskBar";

                if (!changes.ContainsKey(name))
                    return settings.GetValue<bool>(name);
                return changes[name];
            }
            set
            {
                AddChanges("HideFromTaskBar", value);
            }
        }

        public bool? EnableScreenshotNotification
        {
            get
            {
                var employment = workflow.CurrentEmployment;
                // This is null when there is no employment. Otherwise it is the inverse of
                // DisableScreenshotNotification.
                return employment == null ? (bool?) null : !((EmploymentData) employment).DisableScreenshotNotification;
            }
        }

        public int? AutoPauseMinutes
        {
            // The null-conditional access yields null when there is no current employment.
            get { return ((EmploymentData) workflow.CurrentEmployment)?.AutoPauseMinutes; }
        }

        public string AutoPauseMinutesText
        {
            get
            {
                // A lifted int? comparison is false for null, so no employment, 0 or a negative
                // value all show "Never". A value of 5 shows "5 min".
                if (((EmploymentData) workflow.CurrentEmployment)?.AutoPauseMinutes > 0)
                    return string.Format("{0} min", ((EmploymentData) workflow.CurrentEmployment)?.AutoPauseMinutes);
                return "Never";
            }
        }

        public string Screenshots
        {
            get
            {
                // No employment, or an Interval of 0, shows "Do not take" too.
                if ((((EmploymentData) workflow.CurrentEmployment)?.DisableScreenshots ?? true)
                    || ((EmploymentData) workflow.CurrentEmployment).Interval == 0)
                    return "Do not take";
                // This uses integer division, so Interval 10 gives "6/hr" and Interval 7 gives
                // "8/hr".
                return string.Format("{0}/hr", 60 / ((EmploymentData) workflow.CurrentEmployment).Interval);
            }
        }

        public string AppAndUrlTracking
        {
            get { return (((EmploymentData) workflow.CurrentEmployment)?.DisableAppTracking ?? true) ? "No" : "Yes"; }
        }

        public string AllowAddingOfflineTime
        {
            get { return (((EmploymentData) workflow.CurrentEmployment)?.DisableOfflineTime ?? true) ? "No" : "Yes"; }
        }

        public string ActivityLevelTracking
        {
            get { return (((EmploymentData) workflow.CurrentEmployment)?.DisableAppActivity ?? true) ? "No" : "Yes"; }
        }

        public string WeekLimit
        {
            get
            {
                // WeeklyLimit 40 shows "40 h". Zero, or no employment, shows "No limit".
                if ((((EmploymentData) workflow.CurrentEmployment)?.WeeklyLimit ?? 0) != 0)
                    return string.Format("{0} h", ((EmploymentData) workflow.CurrentEmployment).WeeklyLimit);
                return "No limit";
            }
        }

        public ICommand Save { get; set; }
        public ICommand Cancel { get; set; }

        private readonly IWorkflow workflow;
        private IVarsRepository settings;
        /// <summary>
        /// Maps a property name to its unsaved value. A missing key means the stored setting is
        /// shown.
        /// </summary>
        private Dictionary<string, bool> changes = new Dictionary<string, bool>();
        /// <summary>
        /// Null means the user has made no pending auto-start change.
        /// </summary>
        private bool? isAutoStart;
        private IHotkeyManager hotkeyManager;

        public SettingsViewModel()
        {
            workflow = SMApplication.Container.GetInstance<IWorkflow>();
            settings = SMApplication.Container.GetInstance<IVarsRepository>();
            hotkeyManager = SMApplication.Container.GetInstance<IHotkeyManager>();
            // Each hotkey model is wrapped, and every wrapper's changes re-run conflict checking
            // across all rows.
            HotKeys = hotkeyManager.GetHotKeys().Select(c => new HotKeyViewModel() {Model = c}).ToArray();
            foreach (var hotKeyViewModel in HotKeys)
            {
                hotKeyViewModel.PropertyChanged += HotKeyViewModel_PropertyChanged;
            }
            // The employment-derived properties have no setters, so bindings refresh only through
            // these notifications.
            workflow.CurrentEmploymentChanged += (s, e) =>
            {
                OnPropertyChanged("AutoPauseMinutes");
                OnPropertyChanged("EnableScreenshotNotification");
                OnPropertyChanged("AppAndUrlTracking");
                OnPropertyChanged("AutoPauseMinutesText");
                OnPropertyChanged("ActivityLevelTracking");
                OnPropertyChanged("AllowAddingOfflineTime");
                OnPropertyChanged("Screenshots");
                OnPropertyChanged("WeekLimit");
            };
            Save = new RelayCommand(CanSave, SaveExecute);
            Cancel = new RelayCommand(CanCancel, CancelExecute);
        }

        /// <summary>
        /// On a Key, KeyModifier or IsEnabled edit, every enabled row is re-checked. A row is in error if it
        /// has no key, or if any other action, enabled or not, uses the same key and modifier. For
        /// example, two actions both on Ctrl+S are both flagged. Disabled rows keep their previous
        /// Error value.
        /// </summary>
        private void HotKeyViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "KeyModifier" || e.PropertyName == "Key" || e.PropertyName == "IsEnabled")
            {
                foreach (var hotKey in HotKeys)
                {
                    if (hotKey.IsEnabled)
                    {
                        if (hotKey.Key == System.Windows.Input.Key.None)
                            hotKey.Error = true;
                        else if (HotKeys.Any(
                            c => c.Key == hotKey.Key && c.KeyModifier == hotKey.KeyModifier && c.HotkeyAction != hotKey.HotkeyAction))
                        {
                            hotKey.Error = true;
                        }
                        else hotKey.Error = false;
                    }
                }
            }
        }

        private bool CanCancel(object obj)
        {
            return true;
        }

        private void CancelExecute(object obj)
        {
        }

        /// <summary>
        /// Changed hotkeys are applied first. Each pending option is then written to the
        /// repository, with HotKeysEnabled also passed to the hotkey manager. The auto-start choice
        /// is applied last.
        /// </summary>
        private void SaveExecute(object obj)
        {
            foreach (var hotKeyViewModel in HotKeys.Where(c => c.IsChanged))
            {
                hotkeyManager.SetHotkey(hotKeyViewModel.Model);
            }
            foreach (var change in changes)
            {
                settings.SetValue(change.Key, change.Value);
                switch (change.Key)
                {
                    case "HotKeysEnabled":
                        hotkeyManager.SwitchHotKeySetting(change.Value);
                        break;

                }
            }

            if (isAutoStart.HasValue)
            {
                AutoStartTool.SetAutoStat(isAutoStart.Value);
            }
        }

        /// <summary>
        /// Save needs at least one pending option, auto-start choice or hotkey change, and no
        /// hotkey row may be in error.
        /// </summary>
        private bool CanSave(object obj)
        {
            if (changes.Count > 0 || isAutoStart.HasValue || HotKeys.Any(c => c.IsChanged))
                return !HotKeys.Any(c => c.Error);
            return false;
        }

        /// <summary>
        /// If the same value is already pending, the entry is removed, so the getter falls back to
        /// the stored setting. Raising PropertyChanged makes bindings re-read through that getter.
        /// </summary>
        void AddChanges(string name, bool value)
        {
            if (changes.ContainsKey(name) && changes[name] == value)
                changes.Remove(name);
            else if (changes.ContainsKey(name))
                changes[name] = value;
            else changes.Add(name, value);
            OnPropertyChanged(name);
        }
    }
}
