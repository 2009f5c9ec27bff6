/*
 * Presents a single StatisticObject to a gadget view, turning its error and warning flags into a
 * background brush and, for a KPI, its EvaluationValue into a clamped percentage text and bar
 * width. Assigning ObjectStat moves the event subscriptions from the old statistic to the new one,
 * recolors, evaluates the KPI and asks the view to refresh, so View must be assigned before that.
 * The view calls SetColors before it assigns the statistic, and calls Unload when it is destroyed.
 * Property changes go out through a custom event whose add and remove accessors use a
 * compare-and-swap loop.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Statistics.KPIs;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Statistics.CallCenterStatistics;
using System.ComponentModel;
using System.Windows;
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Statistics.Gadget.Views.SingleStat
{
    internal class GadgetSingleStatPresenter : IGadgetSingleStatPresenter, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Logger for the class
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// Notifies of properties values changes
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// View Interface
        /// </summary>
        private IGadgetSingleStatView view;

        /// <summary>
        /// Statistic
        /// </summary>
        private StatisticObject objectStat;
        /// <summary>
        /// Shown before any KPI evaluation; after one, the width always lies between 0 and 100.
        /// </summary>
        private string agentResult = "N/A";
        private int agentResultWidth = 100;
        /// <summary>
        /// Default background color
        /// </summary>
        private SolidColorBrush backgroundColor;

        /// <summary>
        /// Tagging is allowed and untagging is not, until the view's context supplies other values.
        /// </summary>
        private bool isItPossibleToTagStat = true;

        private bool isItPossibleToUntagStat;
        #endregion

        #region Constructors

        public GadgetSingleStatPresenter(ILogger logger)
        {
            log = logger;
            // Replaces the injected logger with a child logger named for this class.
            log = log.CreateChildLogger("GadgetSingleStatPresenter");
            log.Debug("GadgetSingleStatPresenter()");
             

            //Initialize default colors
            BackgroundColor = GadgetBrushes.BrushOK;
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Each accessor reads the current delegate and builds the combined or reduced list.
        /// CompareExchange installs it only if the field still holds what was read; otherwise the
        /// loop retries with the newer value, so concurrent subscriptions are not lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, original);
                } while (current != original);
            }
            remove
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, remaining, original);
                } while (current != original);
            }
        }



        private void OnPropertyChanged(string info)
        {
            // Copying to a local means an unsubscribe between the null check and the call cannot
            // leave the call on null.
            PropertyChangedEventHandler h = propertyChanged;
            if (h != null)
            {
                h(this,new
PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Properties definition

        public IGadgetSingleStatView View
        {
            get { return view; }
            set { view = value; }
        }

        public void SetColors(FrameworkElement frameworkElement)
        {
            GadgetBrushes.SetColors(frameworkElement);
            // Loading theme brushes is followed by a reset to the OK brush; ObjectStat's setter
            // then recolors from the statistic's state.
            BackgroundColor = GadgetBrushes.BrushOK;
        }

        /// <summary>
        /// Only a KPI is evaluated. For example, 42.567 gives "42.57%" (current-culture format) and
        /// a width of 42, because the cast truncates. A value of 150 is clamped to "100%"/100, and
        /// 0 or the -1 "no score" value gives "0%"/0.
        /// </summary>
        private void EvaluateKPI()
        {
            KPI kpi = objectStat as KPI;

            if (kpi == null)
            {
                return;
            }

            if (kpi.EvaluationValue > 0)
            {
                if (kpi.EvaluationValue < 100)
                {
                    AgentResult = string.Format(CultureInfo.CurrentCulture, "{0:0.##}", kpi.EvaluationValue) + "%";
                    AgentResultWidth = (int)kpi.EvaluationValue;
                }
                else
                {
                    AgentResult = "100%";
                    AgentResultWidth = 100;
                }
            }
            else
            {
                AgentResult = "0%";
                AgentResultWidth = 0;
            }
        }

        public StatisticObject ObjectStat
        {
            get { return objectStat; }
            set
            {
                // Reassigning the same instance does nothing, including no view refresh.
                if (objectStat != value)
                {
                    if (objectStat != null)
                    {
                        objectStat.StatisticWarningUpdated -= objectStat_StatisticWarningUpdated;
                        objectStat.StatisticErrorUpdated -= objectStat_StatisticErrorUpdated;
                        objectStat.PropertyChanged -= kpi_PropertyChanged;
                    }

                    objectStat = value;

                    if (objectStat != null)
                    {
                        // Setting null skips this, so the background keeps its previous brush.
                        UpdateBackground();

                        objectStat.StatisticWarningUpdated += objectStat_StatisticWarningUpdated;
                        objectStat.StatisticErrorUpdated += objectStat_StatisticErrorUpdated;

                        if (objectStat is KPI)
                        {
                            // Only a KPI gets a PropertyChanged subscription, since only its
                            // EvaluationValue feeds AgentResult.
                            objectStat.PropertyChanged += kpi_PropertyChanged;
                            EvaluateKPI();
                        }
                    }

                    OnPropertyChanged("ObjectStat");
                    // Requires View to be set already; the view's constructor does this.
                    View.Refresh();
                }
            }
        }

        /// <summary>
        /// Other property names are ignored, so only score changes redo the percentage.
        /// </summary>
        void kpi_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EvaluationValue")
            {
                EvaluateKPI();
            }
        }

        public SolidColorBrush BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    OnPropertyChanged("BackgroundColor");
                }
            }
        }

        public string AgentResult
        {
            get { return agentResult; }
            set
            {
                if (agentResult != value)
                {
                    agentResult = value;
                    OnPropertyChanged("AgentResult");
                }
            }
        }

        public int AgentResultWidth
        {
            get
            {
                return agentResultWidth;
            }
            set
            {
                if (agentResultWidth != value)
                {
                    agentResultWidth = value;
                    OnPropertyChanged("AgentResultWidth");
                }
            }
        }

        public bool IsItPossibleToTagStat
        {
            get { return isItPossibleToTagStat; }
            set
            {
                if (isItPossibleToTagStat != value)
                {
                    isItPossibleToTagStat = value;
                    OnPropertyChanged("IsItPossibleToTagStat");
                }
            }
        }

        public bool IsItPossibleToUntagStat
        {
            get { return isItPossibleToUntagStat; }
            set
            {
                if (isItPossibleToUntagStat != value)
                {
                    isItPossibleToUntagStat = value;
                    OnPropertyChanged("IsItPossibleToUntagStat");
                }
            }
        }
        #endregion

        #region Members definition

        #region Events

        /// <summary>
        /// Error is tested first because an error also sets IsWarning; with the order reversed,
        /// errors would show the warning brush.
        /// </summary>
        private void UpdateBackground()
        {
            if (objectStat != null)
            {
                if (objectStat.IsError)
                {
                    BackgroundColor = GadgetBrushes.BrushCritical;
                }
                else if (objectStat.IsWarning)
                {
                    BackgroundColor = GadgetBrushes.BrushWarning;
                }
                else
                {
                    BackgroundColor = GadgetBrushes.BrushOK;
                }
            }
        }


        private void objectStat_StatisticWarningUpdated(StatisticObject statObj)
        {
            UpdateBackground();
        }

        private void objectStat_StatisticErrorUpdated(StatisticObject objectStat)
        {
            UpdateBackground();
        }
        #endregion

        #region Unload

        /// <summary>
        /// Detaches the warning and error handlers, drops the statistic and clears every subscriber
        /// to this presenter's PropertyChanged.
        /// </summary>
        public void Unload()
        {
            if (objectStat != null)
            {
                objectStat.StatisticWarningUpdated -= objectStat_StatisticWarningUpdated;
                objectStat.StatisticErrorUpdated -= objectStat_StatisticErrorUpdated;
            }

            objectStat = null;
            propertyChanged = null;
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
    }
}
