/*
 * Keeps alerts grouped into one observable collection per section name and fills them from the
 * event aggregator. AlertEvent messages go through AddAlert and AlertResetEvent messages empty a
 * section through ResetSection, and both are delivered on the UI thread. A section's collection is
 * created on first use and then kept. A view that fetched it through GetOrCreateSection therefore
 * keeps seeing later alerts and resets. All three members lock on the dictionary's SyncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torravan.Platform.Commons.Logging;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Sounds;

namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    internal class AlertManager : IAlertManager
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;

        public AlertManager(IUnityContainer container, ILogger log, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AlertManager");
            this.log.Debug( "AlertManager()"  );
            this.eventAggregator = eventAggregator;

            AlertsBySectionName = new Dictionary<string, ObservableCollection<Alert>>();
            // The third argument makes the aggregator hold a strong reference to the handler, so
            // this instance stays subscribed as long as the aggregator lives.
            this.eventAggregator.GetEvent<AlertEvent>().Subscribe(AlertEventHandler, ThreadOption.UIThread, true);
            this.eventAggregator.GetEvent<AlertResetEvent>().Subscribe(AlertResetEventHandler, ThreadOption.UIThread, true);   
        }

        ~AlertManager()
        {
            this.eventAggregator.GetEvent<AlertEvent>().Unsubscribe(AlertEventHandler);
            this.eventAggregator.GetEvent<AlertResetEvent>().Unsubscribe(AlertResetEventHandler);
        }


     

        #region Implementation of IAlertManager

        /// <summary>
        /// Keys are section names; collections are cleared by ResetSection but never removed, so
        /// handed-out instances stay valid.
        /// </summary>
        public IDictionary<string, ObservableCollection<Alert>> AlertsBySectionName { get; private set; }


        public void AddAlert(Alert alert)
        {
            // Any exception inside, including one from a null alert, is logged and swallowed, so a
            // failed add does not reach the publisher.
            lock (((ICollection)AlertsBySectionName).SyncRoot)
            {
                try
                {
                    if (string.IsNullOrEmpty(alert.Section))
                    {
                        // A null or empty section is treated as the public section, and the alert
                        // object itself is changed to say so.
                        alert.Section = AlertSection.Public;
                    }
                    ObservableCollection<Alert> section;
                    if (!AlertsBySectionName.TryGetValue(alert.Section, out section))
                    {
                        AlertsBySectionName[alert.Section] = section = new ObservableCollection<Alert>();
                    }
                    section.Add(alert);
                    // Only Error and Warning ring the bell. It rings after the alert is already in
                    // its collection, so a failing jukebox is logged but the alert stays added.
                    if ((Torravan.Desktop.Infrastructure.Events.SeverityType.Error ==alert.Severity) ||(Torravan.Desktop.Infrastructure.Events.SeverityType.Warning == alert.Severity))
                    {
                        container.Resolve<IJukebox>().PlaySong(CoreOptions.Default.AccessibilityWarningMessageBell, true);
                    }
                }
                catch(Exception exception)
                {
                    log.Error("AddAlert ,Exception",exception);
                }
            }
        }

        public void ResetSection(string namesection)
        {
            lock (((ICollection)AlertsBySectionName).SyncRoot)
            {
                ObservableCollection<Alert> section;
                if (AlertsBySectionName.TryGetValue(namesection, out section))
                {
                    // Cleared rather than removed, so bound views keep the same instance; an
                    // unknown section name is ignored.
                    section.Clear();
                }
            }
        }
        /// <summary>
        /// Returns the very collection AddAlert later fills, creating it empty if needed, so a view
        /// can bind before the first alert of that section arrives.
        /// </summary>
        public ObservableCollection<Alert> GetOrCreateSection(string sectionName)
        {
            lock (((ICollection)AlertsBySectionName).SyncRoot)
            {
                ObservableCollection<Alert> section;
                if (!AlertsBySectionName.TryGetValue(sectionName, out section))
                {
                    AlertsBySectionName[sectionName] = section = new ObservableCollection<Alert>();
                }
                return section;
            }
        }

        #endregion

        private void AlertEventHandler(Alert alert)
        {
            AddAlert(alert);
        }

        private void AlertResetEventHandler(string section)
        {
            ResetSection(section);
        }
        
    }
}
