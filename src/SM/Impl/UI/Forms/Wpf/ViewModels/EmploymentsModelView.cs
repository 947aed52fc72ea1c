/*
 * Keeps the current account's employments and the selected one in step with the workflow service
 * taken from the container. Both Items and SelectedItem load themselves on first read. Workflow
 * events reload the list and re-select the workflow's current employment. Selecting an item only
 * asks the workflow to switch; the selection then follows workflow.CurrentEmployment.
 */
using System.Linq;
using System.Windows.Input;

namespace SM.Impl.UI.Forms.Wpf.ViewModels
{
    public class EmploymentsModelView : ViewModelBase
    {
        private EmploymentInfo selectedItem;
        private readonly IWorkflow workflow;
        private EmploymentInfo[] items;

        public bool CanChangeEmployment
        {
            get { return Items != null && Items.Length > 1; }
        }

        public string EmploymentName
        {
            get { return ((EmploymentData)SelectedItem)?.Name; }
        }

        public EmploymentInfo[] Items
        {
            get
            {
                // Reading Items may trigger a load, which goes through the setter and raises
                // change notices from inside this getter.
                if (items == null) LoadEmployments();
                return items;
            }
            set
            {
                // Arrays compare by reference, so every reload, which makes a new array through
                // ToArray, raises notices even when the contents are the same.
                if (Equals(value, items)) return;
                items = value;
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(CanChangeEmployment));
            }
        }

        public ICommand SelectEmploymentCommand { get; set; }

        public EmploymentInfo SelectedItem
        {
            get
            {
                // An empty selection is filled from the workflow on first read.
                if (selectedItem == null) CheckAndSetEmployment();
                return selectedItem;
            }
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(EmploymentName));
            }
        }

        public EmploymentsModelView()
        {
            workflow = SMApplication.Container.GetInstance<IWorkflow>();
            workflow.CurrentEmploymentChanged += (sender, args) =>
            {
                WorkflowCurrentEmploymentChanged();
            };
            workflow.CurrentAccountInfoChanged += (sender, args) =>
            {
                LoadEmployments();
                SelectedItem = workflow.CurrentEmployment;
            };
            workflow.MultipleCompaniesAppeared += (sender, args) =>
            {
                LoadEmployments();
                CheckAndSetEmployment();
            };
            SelectEmploymentCommand = new RelayCommand(CanSelectEmployment, SelectEmployment);
        }

        private bool CanSelectEmployment(object obj)
        {
            return obj != null;
        }

        private void WorkflowCurrentEmploymentChanged()
        {
            CheckAndSetEmployment();
        }

        private void CheckAndSetEmployment()
        {
            // Reloads when the current employment is not in the list, for example after a switch
            // to one added since the last load.
            if (Items != null && Items.All(c => c.EmploymentID != workflow.CurrentEmployment.EmploymentID)) LoadEmployments();
            SelectedItem = workflow.CurrentEmployment;
        }


        private void LoadEmployments()
        {
            var account = workflow.CurrentAccount;
            // Removed employments are dropped unless one is the current employment; a null account
            // leaves Items null, so CanChangeEmployment is false.
            Items = account?.Employments.Where(c => !c.Removed || c.EmploymentID == workflow.CurrentEmployment.EmploymentID).ToArray();
        }

        private void SelectEmployment(object param)
        {
            // SelectedItem is not set here; it updates when the workflow raises
            // CurrentEmploymentChanged.
            var employment = param as EmploymentInfo;
            if (employment != null)
                workflow.SwitchEmployment(employment.EmploymentID);
        }
    }
}
