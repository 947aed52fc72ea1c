/*
 * A note entry, a project button and Go and Stop buttons in one Gtk.Bin: Enter in the note or Go
 * raises GoClicked, Stop raises StopClicked. Every change of project, from the popup menu,
 * SetState, SetAvailableProjects or RunWithNoteAndProject, passes through SelectProject, so
 * SelectedProjectID is either null or an ID from the current list.
 */
using System;
using System.Linq;
using Gtk;
using Mono.Unix;

namespace SM
{
    /// <summary>
    /// The note entry, the chosen project and the Go and Stop buttons of the tracking screen.
    /// Go shows while not tracking, Stop while tracking.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class NoteAndButtons : Gtk.Bin
    {
        /// <summary>
        /// Starts as an empty array, not null, so SelectProject and ShowProjects can run before any
        /// list is given.
        /// </summary>
        private ProjectInfo[] projects = new ProjectInfo[0];

        private Gtk.HBox hbox1;
        private Gtk.Entry eNote;
        private Gtk.Button bProject;
        private ProjectButton projectButton;
        private Gtk.Button bGo;
        private Gtk.Button bStop;

        public event EventHandler GoClicked;
        public event EventHandler StopClicked;

        public NoteAndButtons()
        {
            // Build must come first: the handlers below attach to the widgets it creates.
            Build();
            eNote.Activated += (sender, e) => OnGoClicked();
            bGo.Clicked += (sender, e) => OnGoClicked();
            bStop.Clicked += (sender, e) => StopClicked?.Invoke(this, e);
            bProject.Clicked += (sender, e) => ShowProjects();
            // Starts as not tracking with an empty note and no project, so Go shows and Stop is
            // hidden.
            SetState(false, null, null);
        }

        public Gtk.Entry Note
        {
            get { return eNote; }
        }

        public Guid? SelectedProjectID { get; private set; }

        public void SetAvailableProjects(ProjectInfo[] available)
        {
            // A null list counts as empty; the kept selection is then checked against the new
            // list, so a project no longer offered falls back to no project.
            projects = available ?? new ProjectInfo[0];
            SelectProject(SelectedProjectID);
        }

        public void SetState(bool isTracking, string note, Guid? projectID)
        {
            eNote.Text = note ?? "";
            SelectProject(projectID);
            // Visibility is set only here; Build marks both buttons NoShowAll so a ShowAll
            // elsewhere does not undo it.
            bGo.Visible = !isTracking;
            bStop.Visible = isTracking;
        }

        /// <summary>
        /// Sets note and project, then raises GoClicked as a click on Go would; an ID not in the
        /// list ends as no project.
        /// </summary>
        public void RunWithNoteAndProject(string note, Guid? projectID)
        {
            eNote.Text = note ?? "";
            SelectProject(projectID);
            OnGoClicked();
        }

        private void OnGoClicked()
        {
            GoClicked?.Invoke(this, EventArgs.Empty);
        }

        private void SelectProject(Guid? projectID)
        {
            // A null ID matches no project, since a Guid never equals a null Guid?; the label then
            // reads No project and the colour is empty.
            var project = projects.FirstOrDefault(p => p.ProjectID == projectID);
            SelectedProjectID = project?.ProjectID;
            projectButton.ProjectName = project?.Name ?? Catalog.GetString("No project");
            projectButton.ProjectColor = project?.Color ?? "";
        }

        private void ShowProjects()
        {
            // The menu is rebuilt on each click from the current list, with a first item that
            // clears the choice.
            var menu = new Gtk.Menu();
            var none = new Gtk.MenuItem(Catalog.GetString("No project"));
            none.Activated += (sender, e) => SelectProject(null);
            menu.Add(none);
            foreach (var project in projects)
            {
                var projectID = project.ProjectID;
                var item = new Gtk.MenuItem(project.Name);
                item.Activated += (sender, e) => SelectProject(projectID);
                menu.Add(item);
            }
            menu.ShowAll();
            menu.Popup();
        }

        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            Stetic.BinContainer.Attach(this);
            this.Name = "SM.NoteAndButtons";

            hbox1 = new Gtk.HBox();
            hbox1.Name = "hbox1";
            hbox1.Spacing = 6;
            hbox1.BorderWidth = 5;

            eNote = new Gtk.Entry();
            eNote.CanFocus = true;
            eNote.Name = "eNote";
            eNote.IsEditable = true;
            // The entry keeps the default packing and so takes the spare width; the other three
            // are packed with Expand and Fill off.
            hbox1.Add(eNote);
            ((Gtk.Box.BoxChild)hbox1[eNote]).Position = 0;

            bProject = new Gtk.Button();
            bProject.CanFocus = true;
            bProject.Name = "bProject";
            // With FocusOnClick off, clicking the project button does not take focus away from the
            // note entry.
            bProject.FocusOnClick = false;
            bProject.Relief = Gtk.ReliefStyle.None;
            projectButton = new ProjectButton();
            bProject.Add(projectButton);
            hbox1.Add(bProject);
            var projectChild = (Gtk.Box.BoxChild)hbox1[bProject];
            projectChild.Position = 1;
            projectChild.Expand = false;
            projectChild.Fill = false;

            bGo = new Gtk.Button();
            bGo.WidthRequest = 70;
            bGo.CanFocus = true;
            bGo.Name = "bGo";
            bGo.Label = Catalog.GetString("Go");
            // NoShowAll keeps the ShowAll below from showing Go and Stop; SetState decides which
            // one appears.
            bGo.NoShowAll = true;
            hbox1.Add(bGo);
            var goChild = (Gtk.Box.BoxChild)hbox1[bGo];
            goChild.Position = 2;
            goChild.Expand = false;
            goChild.Fill = false;

            bStop = new Gtk.Button();
            bStop.WidthRequest = 70;
            bStop.CanFocus = true;
            bStop.Name = "bStop";
            bStop.Label = Catalog.GetString("Stop");
            bStop.NoShowAll = true;
            hbox1.Add(bStop);
            var stopChild = (Gtk.Box.BoxChild)hbox1[bStop];
            stopChild.Position = 3;
            stopChild.Expand = false;
            stopChild.Fill = false;

            this.Add(hbox1);
            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            this.Hide();
        }
    }
}
