/*
 * Presents the call center statistics shown in the toolbar and tracks the stat server connection,
 * user filters and warning changes. AllStatistics holds every statistic configured in
 * CCStatsInMainView, while the bound ObjectStatistics holds the subset currently shown. The
 * constructor resolves the configuration, binds itself to the view and, when a stat server is
 * named and statistics are configured, fills both lists and subscribes to warning and connection
 * events. Show, hide and warning-filter calls, warning updates and connection loss or reopening
 * then edit the shown subset, marshalled to the WPF dispatcher when called off its thread.
 * UpdateObjectStatistics rebuilds both lists after configuration changes. ClearObjectStatistics
 * detaches everything and leaves the lists null.
 */
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Microsoft.Practices.Unity;
using System;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using System.ComponentModel;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows.Threading;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure.ViewManager;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
	public class StatisticPresentationModel : IMyCallCenterStatisticsPresenter, INotifyPropertyChanged, IDisposable
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;

		private readonly IAgent agent;

		private IMyCallCenterStatisticsView view;
		/// <summary>
		/// Resolved in the constructor. If resolution throws, a container singleton is registered,
		/// so later presenters share the same instance.
		/// </summary>
		private IStatisticsConfiguration statisticsConfiguration;

		// Service, that is working with StatServer
		private IStatServerService statSession;
		/// <summary>
		/// The shown subset, bound by the view. It stays null if the constructor returns early, and
		/// becomes null after ClearObjectStatistics.
		/// </summary>
		public ObservableCollection<CallCenterStatistic> ObjectStatistics { get; private set; }
		/// <summary>
		/// When true, statistic_statisticWarningUpdated adds statistics that become warnings and
		/// removes those that stop being warnings.
		/// </summary>
		private bool showWarningOnly = false;
		/// <summary>
		/// Every configured statistic, whatever the connection state or filter. It is the source
		/// that ShowAllStatistics, ShowWarningOnly and AddStatServerObjectStatistics restore from.
		/// </summary>
		private List<CallCenterStatistic> AllStatistics = new List<CallCenterStatistic>();

		/// <summary>
		/// These delegate types let the handlers below pass methods to Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void AddStatServerObjectStatisticsDelegate();

		private delegate void ClearStatServerObjectStatisticsDelegate(string errorMessage);

		private delegate void AddWarningStatisticDelegate(CallCenterStatistic objStat);

		private delegate void RemoveWarningStatisticDelegate(CallCenterStatistic objStat);

		#region Properties

		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				// Raises PropertyChanged only when the value really changes.
				if (errorMessage != value)
				{
					errorMessage = value;
					OnPropertyChanged("ErrorMessage");
				}
			}
		}

		/// <summary>
		/// Mirrors ErrorMessage with an "Error=" prefix. AddErrorMessage and
		/// AddStatServerObjectStatistics set the two together.
		/// </summary>
		private string errorMessageAutomationProperty = "";
		public string ErrorMessageAutomationProperty
		{
			get
			{
				return errorMessageAutomationProperty;
			}
			set
			{
				if (errorMessageAutomationProperty != value)
				{
					errorMessageAutomationProperty = value;
					OnPropertyChanged("ErrorMessageAutomationProperty");
				}
			}
		}

		private string errorMessage;

		public string Header
		{
			get
			{
				return header;
			}
			private set
			{
				// Unlike the error properties, this setter raises PropertyChanged even when the
				// value is unchanged.
				header = value;
				OnPropertyChanged("Header");
			}
		}

		private string header;

		public int RefreshRate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		public IMyCallCenterStatisticsView View
		{
			get { return view; }
			set { view = value; }
		}

		#endregion

		public StatisticPresentationModel(IUnityContainer container
			, ILogger log
			, IAgent agent
			, IMyCallCenterStatisticsView view
			, IStatServerService statServerService)
		{
			this.container = container;
			RefreshRate = 10;

			this.log = log.CreateChildLogger("StatisticPresentationModel");
			if (log.IsDebugEnabled) this.log.Debug("StatisticPresentationModel()");

			try
			{
				// The catch below covers the case where resolution throws.
				statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
			}
			catch (Exception)
			{
				container.RegisterType<IStatisticsConfiguration, StatisticsConfiguration>(new ContainerControlledLifetimeManager());
				statisticsConfiguration = container.Resolve<IStatisticsConfiguration>();
			}
			// This return and the ConfPerson one leave the view unbound and ObjectStatistics and
			// statSession null.
			if (statisticsConfiguration == null)
			{
				log.Error("Can't get the IStatisticsConfiguration object.");
				return;
			}

			this.agent = agent;

			if (agent.ConfPerson == null)
			{
				log.Error("ConfPerson is null, it is not possible to determine EmployeeID of agent");
				return;
			}
			this.view = view;
			view.Model = this;

			// Re-translates Header when the language context changes, through
			// Instance_PropertyChanged.
			Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

			InitHeader();

			ObjectStatistics = new ObservableCollection<CallCenterStatistic>();

			statSession = statServerService;

			ErrorMessage = "";
			ErrorMessageAutomationProperty = "Error=";

			// An empty server name shows the no-server message. A named server with configured
			// statistics fills the lists, and adds a not-started message if the session is down. A
			// named server with no configured statistics does neither, so no connection events are
			// subscribed and the context menu is not filled.
			if (!string.IsNullOrEmpty(statSession.StatServerName))
			{
				if (statisticsConfiguration.CCStatsInMainView != null && statisticsConfiguration.CCStatsInMainView.Count > 0)
				{
					GetObjectStatistics();
					if (!statSession.IsStarted)
					{
						AddErrorMessage(String.Format(LanguageDictionary.Current.Translate<string>("StatisticServer.StatisticServerNotStarted", "Text"), statSession.StatServerName));
					}
				}
			}
			else
			{
				AddErrorMessage(LanguageDictionary.Current.Translate<string>("StatisticServer.NoStatisticServerInConnection", "Text"));
			}

			// Reached on every path that passes the ConfPerson check.
			view.CalcMinSize();
		}

		#region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path releases anything, by calling ClearObjectStatistics.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ClearObjectStatistics();
			}
		}

		#endregion

		#region Object Bussines Attributes

		/// <summary>
		/// Subscribes to connection events once, then gives each configured statistic a warning
		/// handler. Every statistic goes into AllStatistics, but into ObjectStatistics only while
		/// the session is started. For example, with three configured statistics and a stopped
		/// server, AllStatistics holds 3 and ObjectStatistics 0 until a reopened connection copies
		/// all three across.
		/// </summary>
		private void GetObjectStatistics()
		{
			if (statisticsConfiguration.CCStatsInMainView != null && statisticsConfiguration.CCStatsInMainView.Count > 0)
			{
				statSession.StatServerConnectionEnded += new EventHandler(statSession_StatServerConnectionEnded);
				statSession.StatServerConnectionReopened += new EventHandler(statSession_StatServerConnectionReopened);

				foreach (CallCenterStatistic obj in statisticsConfiguration.CCStatsInMainView)
				{
					obj.StatisticWarningUpdated += new StatisticObject.StatisticWarningUpdatedDelegate(statistic_statisticWarningUpdated);
					if (statSession.IsStarted)
						ObjectStatistics.Add(obj);
					AllStatistics.Add(obj);
				}
			}
			view.FillStatisticContextMenu();
		}

		/// <summary>
		/// Undoes GetObjectStatistics. Every step is null-checked, so it also completes after an
		/// early constructor return or an earlier call. The module calls it at logout, and Dispose
		/// calls it too.
		/// </summary>
		public void ClearObjectStatistics()
		{
			if (log.IsDebugEnabled) log.Debug("ClearObjectStatistics()");
			if (statisticsConfiguration != null && statisticsConfiguration.CCStatsInMainView != null && statisticsConfiguration.CCStatsInMainView.Count > 0)
			{
				foreach (CallCenterStatistic obj in statisticsConfiguration.CCStatsInMainView)
				{
					// Works with a new delegate because delegate equality compares target and
					// method.
					obj.StatisticWarningUpdated -= new StatisticObject.StatisticWarningUpdatedDelegate(statistic_statisticWarningUpdated);
				}
			}
			if (statSession != null)
			{
				statSession.StatServerConnectionEnded -= new EventHandler(statSession_StatServerConnectionEnded);
				statSession.StatServerConnectionReopened -= new EventHandler(statSession_StatServerConnectionReopened);
				statSession = null;
			}
			if (ObjectStatistics != null)
			{
				ObjectStatistics.Clear();
			}
			if (AllStatistics != null)
			{
				AllStatistics.Clear();
			}
			ObjectStatistics = null;
			AllStatistics = null;
		}

        /// <summary>
        /// Handlers are removed from the current CCStatsInMainView entries before the reload or
        /// update. They are added to the entries present afterwards, so each ends with one
        /// subscription.
        /// </summary>
        public void UpdateObjectStatistics(Boolean isStatisticIdsChanged)
		{
			if (!string.IsNullOrEmpty(statSession.StatServerName) && statisticsConfiguration != null)
			{

                if (statisticsConfiguration.CCStatsInMainView != null && statisticsConfiguration.CCStatsInMainView.Count > 0)
                {
                    foreach (CallCenterStatistic obj in statisticsConfiguration.CCStatsInMainView)
                    {
                        obj.StatisticWarningUpdated -= new StatisticObject.StatisticWarningUpdatedDelegate(statistic_statisticWarningUpdated);
                    }
                }

                ObjectStatistics.Clear();
                AllStatistics.Clear();


                Boolean needReAddGadgetStat = false;

				IViewManager viewManager = container.Resolve<IViewManager>();

                // When the ids change, the single gadget window found is removed and its model
                // disposed before the reload. It is recreated only after the lists are rebuilt.
                if (isStatisticIdsChanged)
                {

                    // find the opened gadget window and remove it
                    object[] gadgets = viewManager.GetAllShellViews("IGadgetStatisticsWindow");
                    if (gadgets.Length == 1)
                    {
                        // Entries from GetAllShellViews are cast to a name and view pair. The
                        // gadget is removed and recreated by the shell name
                        // "GadgetStatisticsWindow".
                        KeyValuePair<string, IView> gadgetPair = (KeyValuePair<string, IView>)gadgets[0];
                        Torravan.Desktop.Modules.Statistics.Gadget.Views.IGadgetStatisticsWindow gadgetView = gadgetPair.Value as Torravan.Desktop.Modules.Statistics.Gadget.Views.IGadgetStatisticsWindow;
                        if (gadgetView != null)
                        {
                            viewManager.RemoveShell("GadgetStatisticsWindow");
                            gadgetView.Model.Dispose();
                            needReAddGadgetStat = true;
                        }
                    }
                    statisticsConfiguration.ReloadCallCenterStatistics();
                }
                else
                {
                    statisticsConfiguration.UpdateCallCenterStatistics();
                }

                if (statisticsConfiguration.CCStatsInMainView != null && statisticsConfiguration.CCStatsInMainView.Count > 0)
                {
                    foreach (CallCenterStatistic obj in statisticsConfiguration.CCStatsInMainView)
                    {
                        obj.StatisticWarningUpdated += new StatisticObject.StatisticWarningUpdatedDelegate(statistic_statisticWarningUpdated);
                        // As in GetObjectStatistics, statistics are shown only while the session
                        // is started, but every one is kept in AllStatistics.
                        if (statSession.IsStarted)
                            ObjectStatistics.Add(obj);
                        AllStatistics.Add(obj);
                    }
                }

                // Updates the existing context menu rather than filling it again as
                // GetObjectStatistics does.
                view.UpdateStatisticContextMenu();

                if (needReAddGadgetStat)
                {
                    viewManager.InstantiateShell("RootGadgetStatisticsRegion", "GadgetStatisticsWindow", "GadgetStatisticsWindow", null);
                }
			}
		}
        #endregion

		#region Localization
		private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only culture or dictionary changes affect the translated Header.
			if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
				InitHeader();
		}

		private void InitHeader()
		{
			Header = LanguageDictionary.Current.Translate<string>("Statistics.CallCenterStatisticsView.Statistics", "String");
		}

		#endregion

		#region Stat Server routines
		private void statSession_StatServerConnectionReopened(object sender, EventArgs e)
		{
			// Connection events can arrive off the UI thread, and the bound collection must be
			// changed on the dispatcher thread. Send is the highest dispatcher priority.
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddStatServerObjectStatisticsDelegate(AddStatServerObjectStatistics));
				return;
			}
			AddStatServerObjectStatistics();
		}

		private void statSession_StatServerConnectionEnded(object sender, EventArgs e)
		{
			// Translated on the calling thread, then passed to the queued call as its argument.
			string errorMessage = LanguageDictionary.Current.Translate<string>("StatisticServer.ConnectionClosed", "Text");
			if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ClearStatServerObjectStatisticsDelegate(ClearStatServerObjectStatistics), errorMessage);
				return;
			}
			ClearStatServerObjectStatistics(errorMessage);
		}
		#endregion


		#region ObjectStatistic Routines

		/// <summary>
		/// Does nothing if the statistic is not shown. Unlike the warning paths, it leaves the menu
		/// check state alone.
		/// </summary>
		public void HideStatistic(CallCenterStatistic objStat)
		{
			if (ObjectStatistics.Contains(objStat))
			{
				ObjectStatistics.Remove(objStat);
				view.Refresh();
			}
		}

		/// <summary>
		/// Inserts at the index equal to the number of shown statistics with a lower Position,
		/// which keeps the shown list ordered by Position. For example, shown positions 1, 4 and 7
		/// plus a new statistic at 5 give index 2, so the list becomes 1, 4, 5, 7.
		/// </summary>
		public void ShowStatistic(CallCenterStatistic objStat)
		{
			try
			{
				if (!ObjectStatistics.Contains(objStat))
				{
					int realObjectIndex = 0;
					if (ObjectStatistics.Count == 0)
					{
						ObjectStatistics.Add(objStat);
					}
					else
					{
						foreach (CallCenterStatistic obj in ObjectStatistics)
						{
							if (obj.Position < objStat.Position)
							{
								realObjectIndex++;
							}
						}
						ObjectStatistics.Insert(realObjectIndex, objStat);
					}
					view.Refresh();
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("ArgumentOutOfRangeException in ShowStatistic. Exception is " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Removes every shown statistic that is not a warning and unchecks its menu item.
		/// Iterating AllStatistics while removing from ObjectStatistics does not change the
		/// collection being enumerated. The flag makes later warning changes update the list.
		/// </summary>
		public void ShowWarningOnly()
		{
			try
			{
				if (log.IsDebugEnabled) log.Debug("ShowWarningOnly()");
				showWarningOnly = true;
				foreach (CallCenterStatistic stat in AllStatistics)
				{
					if (!stat.IsWarning && ObjectStatistics.Contains(stat))
					{
						ObjectStatistics.Remove(stat);
						view.CheckStatisticMenuItem(stat.Description, false);
					}
				}
				view.Refresh();
			}
			catch (InvalidOperationException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("InvalidOperationException in FilterWarningStatistic(). Exception is " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Re-adds missing statistics in AllStatistics order, using Position directly as the index
		/// when it is below Count and appending otherwise. For example, with two shown and Position
		/// 1 the statistic goes to index 1, while Position 5 is appended.
		/// </summary>
		public void ShowAllStatistics()
		{
			try
			{
				if (log.IsDebugEnabled) log.Debug("ShowAllStatistics()");
				showWarningOnly = false;

				foreach (CallCenterStatistic stat in AllStatistics)
				{
					if (!ObjectStatistics.Contains(stat))
					{
						if (stat.Position < ObjectStatistics.Count)
						{
							ObjectStatistics.Insert(stat.Position, stat);
						}
						else
						{
							ObjectStatistics.Add(stat);
						}

						view.CheckStatisticMenuItem(stat.Description, true);
					}
				}
				view.Refresh();
			}
			catch (InvalidOperationException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("InvalidOperationException in ShowAllStatistics(). Exception is " + ex.Message);
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("ArgumentOutOfRangeException in ShowAllStatistics(). Exception is " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Appends at the end instead of by Position, unlike ShowStatistic.
		/// </summary>
		private void AddWarningStatistic(CallCenterStatistic objStat)
		{
			ObjectStatistics.Add(objStat);
			view.CheckStatisticMenuItem(objStat.Description, true);
			view.Refresh();
		}

		private void RemoveWarningStatistic(CallCenterStatistic objStat)
		{
			ObjectStatistics.Remove(objStat);
			view.CheckStatisticMenuItem(objStat.Description, false);
			view.Refresh();
		}

		// Status of statistic is changed 
		private void statistic_statisticWarningUpdated(StatisticObject statObj)
		{
			// Warning changes alter the list only while showWarningOnly is set. Otherwise the
			// shown subset is left as the user chose.
			CallCenterStatistic statistic = statObj as CallCenterStatistic;
			if (statistic == null)
					return;
			if (showWarningOnly)
			{
				if (!ObjectStatistics.Contains(statistic) && statistic.IsWarning)
				{

					if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
					{
						System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddWarningStatisticDelegate(AddWarningStatistic), statistic);
						return;
					}
					AddWarningStatistic(statistic);
				}
				else if (ObjectStatistics.Contains(statistic) && !statistic.IsWarning)
				{
					if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
					{
						System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new RemoveWarningStatisticDelegate(RemoveWarningStatistic), statistic);
						return;
					}
					RemoveWarningStatistic(statistic);
				}
			}
		}

		// Statistics should be cleared when Stat Server connection was closed
		// So after ClearStatServerObjectStatistics call ObjectStatistics should be empty
		private void ClearStatServerObjectStatistics(string errorMessage)
		{
			try
			{
				AddErrorMessage(errorMessage);
				if (ObjectStatistics.Count > 0)
				{
					// Only shown statistics are reset and lose their menu items. Statistics hidden
					// by a filter keep their values and menu entries.
					foreach (CallCenterStatistic objStat in ObjectStatistics)
					{
						objStat.StatisticValue = "";
						objStat.FormattedStatisticValue = "N/A";

						view.RemoveStatisticMenuItem(objStat);
					}
					// Cleared after the loop, because removing inside the foreach would throw
					// InvalidOperationException.
					ObjectStatistics.Clear();
				}

			}
			catch (InvalidOperationException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("Exception in ClearStatServerObjectStatistics(). Exception is " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Clears the error, then restores every statistic from AllStatistics, in that order and
		/// regardless of showWarningOnly. A menu item is added for each one, including statistics
		/// that were already shown.
		/// </summary>
		private void AddStatServerObjectStatistics()
		{
			try
			{
				ErrorMessage = "";
				ErrorMessageAutomationProperty = "Error=";
				foreach (CallCenterStatistic objStat in AllStatistics)
				{
					if (!ObjectStatistics.Contains(objStat))
					{
						ObjectStatistics.Add(objStat);
					}

					view.AddStatisticMenuItem(objStat);
				}
				view.Refresh();
			}
			catch (InvalidOperationException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("Exception in AddStatServerObjectStatistics(). Exception is " + ex.Message);
				}
			}
		}

		#endregion

		/// <summary>
		/// Keeps both error properties in step. For example, "X" gives ErrorMessage "X" and
		/// ErrorMessageAutomationProperty "Error=X".
		/// </summary>
		private void AddErrorMessage(String errorMessage)
		{
			ErrorMessage = errorMessage;
			ErrorMessageAutomationProperty = "Error=" + errorMessage;
		}

	}

}
