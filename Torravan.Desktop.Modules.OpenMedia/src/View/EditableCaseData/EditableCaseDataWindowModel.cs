/*
 * Backs a dialog that edits the case data of one or more interactions at once. Values typed by the
 * user reach each CaseData through SetEditableCurrentValue, which revalidates the whole list
 * through the case data helper and updates CanCommitCaseData. Apply validates again, collects the
 * writable values and passes them, with every id in InteractionIds, to a chain of command resolved
 * by name. It then closes the window given as the command parameter; Cancel closes that window
 * without saving, and Unload drops the list.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.OpenMedia.View.EditableCaseData
{
    #region EditableCaseDataWindowModel class

    public class EditableCaseDataWindowModel : IEditableCaseDataWindowModel, INotifyPropertyChanged
    {
        private DelegateCommand<object> applyCommand;
        private DelegateCommand<object> cancelCommand;
        private readonly IUnityContainer container;

        /// <summary>
        /// Starts true and changes only in SetEditableCurrentValue, which raises CanCommitCaseData
        /// when the value flips.
        /// </summary>
        private bool _canCommitCaseData = true;

        private readonly ILogger log;

        private ICaseDataHelper caseDataHelper;

        #region Constructor

        public EditableCaseDataWindowModel(IUnityContainer container, ILogger logger,
                                            ICaseDataHelper caseDataHelper)
        {
            // Starts as an empty collection; Unload later sets it to null.
            this.ListOfCaseData = new ObservableCollection<CaseData>();

            this.applyCommand =
                new DelegateCommand<object>(this.ApplyCommandHandler);
            this.cancelCommand =
                new DelegateCommand<object>(this.CancelCommandHandler);
                
            this.container = container;

            this.caseDataHelper = caseDataHelper;

            log = logger.CreateChildLogger("EditableCaseDataWindowModel");
            log.Debug("EditableCaseDataWindowModel");
        }

        #endregion //Constructor

        #region Public properties

        public DelegateCommand<object> CancelCommand
        {
            get { return this.cancelCommand; }
        }

        public DelegateCommand<object> ApplyCommand
        {
            get { return this.applyCommand; }
        }
        
        /// <summary>
        /// Each id becomes a numbered parameter of the chain; with a null or empty list nothing is
        /// sent.
        /// </summary>
        public IList<string> InteractionIds { get; set; }
        /// <summary>
        /// Passed unchanged into the chain parameters.
        /// </summary>
        public object WorkbinsView { get; set;}

        private IList<CaseData> _ListOfCaseData;

        public IList<CaseData> ListOfCaseData
        {
            get
            {
                return this._ListOfCaseData;
            }
            set
            {
                this._ListOfCaseData = value;
                this.OnPropertyChanged("ListOfCaseData");
            }

        }

        /// <summary>
        /// Builds the update set from entries that are not read-only and whose DataValue is not
        /// null. An empty or null list returns before anything is resolved.
        /// </summary>
        public void SaveUpdateListOfCaseData()
        {
            if ( this.ListOfCaseData == null || this.ListOfCaseData.Count == 0)
                return;

            KeyValueCollection updateData = new KeyValueCollection();

            foreach(CaseData var in this.ListOfCaseData)
            {
                if (!var.ReadOnly && var.DataValue != null)
                {
                    // workaround for EnterpriseApi: RequestMakeContact will corrupt case data whose type is int, float, enum or date and not set when empty 
                    // do not keep modification for fields
                    if (var.DataValue == "" && var.AdvancedConfig != null && var.AdvancedConfig.ContainsKey("display-type"))
                    {
                        // An empty value with one of these display types is left out entirely, so
                        // that key is not sent and the stored value is left as it was.
                        string displayType = var.AdvancedConfig["display-type"] as string;
                        if (displayType == "enum" || displayType == "int" || displayType == "float" || displayType== "enum"
                            || displayType == "date")
                        continue;
                    }
                    // Stored as typed first; float entries may be overwritten just below.
                    updateData[var.Key] = var.DataValue;
                    // workaround for EnterpriseApi: remove '.' in order to not corrupt case data
                    // replace by customized float separator (if not '.')
                    if (var.DataValue != null && var.AdvancedConfig != null && var.AdvancedConfig.ContainsKey("display-type"))
                    {
                        // The value is rewritten only when the configured separator is exactly one
                        // character and the display type is float.
                        string floatSeparator = WindowsOptions.Default.CaseDataFloatSeparator;
                        string displayType = var.AdvancedConfig["display-type"] as string;
                        if (floatSeparator != null && floatSeparator.Length == 1
                            && displayType == "float")
                        {
                            string displayedFloat = var.DataValue.ToString();
                            if (displayedFloat != null)
                            {
                                // Replace changes every occurrence. Example: with a
                                // current-culture decimal separator of "." and a configured
                                // separator of ",", the value "3.5" is sent as "3,5".
                                updateData[var.Key] = displayedFloat.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, floatSeparator);
                            }
                        }
                    }
                }
            }

            // The chain runs only when at least one value survived the filters and at least one
            // interaction is selected.
            if (updateData.Count > 0 && InteractionIds != null && InteractionIds.Count > 0)
            {
                IChainOfCommand chain = container.Resolve<ICommandManager>().GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                Dictionary<string, object> p = new Dictionary<string, object>();
                p.Add("BasicActionNameDicoId", "Windows.InteractionManagement.MenuItemInteractionActionEditCaseData");
                p.Add("SingleActionChainOfCommandName", "InteractionManagementSetAttachedData");
                p.Add("DoNotAutoRefreshInteractionsList", "true");
                p.Add("UserData", updateData);
                p.Add("WorkbinsView", this.WorkbinsView); //used for preview
                // The count matches the numbered keys, which start at 0: ids "a" and "b" become
                // interactionId0 = "a" and interactionId1 = "b".
                p.Add("nbInteractions", InteractionIds.Count);
                int nbinter = 0;
                foreach(string currInteractionId in InteractionIds)
                {
                    p.Add("interactionId" + nbinter++, currInteractionId);
                }
                chain.Execute(p);
            }
        }

        /// <summary>
        /// After this, SaveUpdateListOfCaseData returns early and IsCaseDataListValid reports true,
        /// since both treat a null list as nothing to do.
        /// </summary>
        public void Unload()
        {
            if (this.ListOfCaseData != null )
            {
                this.ListOfCaseData.Clear();
                this.ListOfCaseData = null;
            }
        }

        public void SetEditableCurrentValue(CaseData caseData, object o)
        {
            // Writes GraphicDataValue, not DataValue, storing a null input as an empty string,
            // then revalidates the whole list.
            caseData.GraphicDataValue = o != null ? o.ToString() : "";
            bool canCommitCaseData = IsCaseDataListValid();

            // Raises the notification only when validity actually flips, so repeated valid edits
            // stay silent.
            if (canCommitCaseData != _canCommitCaseData)
            {
                _canCommitCaseData = canCommitCaseData;
                OnPropertyChanged("CanCommitCaseData");
            }
        }

        public bool CanCommitCaseData
        {
            get { return _canCommitCaseData; }
        }


        /// <summary>
        /// Wraps the list in a single-element array for the helper; a null list skips the check and
        /// counts as valid.
        /// </summary>
        public bool IsCaseDataListValid()
        { 
            if (this.ListOfCaseData != null)
            {
                bool valid = caseDataHelper.IsCaseDataListValid(new[] { this.ListOfCaseData });

                if (log.IsDebugEnabled)
                    log.DebugFormat("EditableCaseDataWindowModel::IsCaseDataListValid: {0}", valid);

                if (!(valid))
                    return false;
            }

            if (log.IsDebugEnabled)
                log.Debug("EditableCaseDataWindowModel::IsCaseDataListValid: nothing to check: true");

            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// An invalid list keeps the dialog open and saves nothing. A valid list is saved first,
        /// and the window is closed only if the parameter is a Window.
        /// </summary>
        private void ApplyCommandHandler(object parameter)
        {
            if (IsCaseDataListValid())
            {
                SaveUpdateListOfCaseData();
                Window window = parameter as Window;
                if (window != null)
                {
                    // DialogResult true tells the code that opened the dialog that the edit was
                    // applied.
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                    log.Debug("EditableCaseDataWindowModel::ApplyCommandHandler: cancel dialog closure by OK, invalid case data");
            }
        }

        /// <summary>
        /// Saves nothing; DialogResult false marks the dialog as cancelled.
        /// </summary>
        private void CancelCommandHandler(object parameter)
        {
            Window window = parameter as Window;
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        #endregion //Private methods

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }

    #endregion //EditableCaseDataWindowModel class
}
