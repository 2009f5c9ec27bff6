/*
 * Wraps one workbin item, either a KeyValueCollection or an IOpenMediaInteraction, and exposes its
 * attributes as typed properties. Setting content to an interaction copies its AllAttributes into
 * RawContent, which rebuilds CustomizedProperties as strings, and then fills SystemProperties
 * through ICaseDataHelper. Every attribute getter goes through GetInteractionAttributeObject,
 * which queries the interaction first and falls back to RawContent. UpdateSystemProperties later
 * refreshes SystemProperties from an InteractionProperties, under a lock on that dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    internal class WorkbinInteraction : IItemWorkbins, INotifyPropertyChanged
    {
        private KeyValueCollection rawContent;
        private object _content;
        private string actionResultToolTip;

        public KeyValueCollection RawContent
        {
            get
            {
                return rawContent;
            }
            set
            {
                rawContent = value;
                // The dictionary is created once and cleared on every assignment, so it mirrors
                // only the latest RawContent. A null value is stored as "", so every key of
                // rawContent gets an entry.
                if (CustomizedProperties == null)
                {
                    CustomizedProperties = new DictionarySafe();
                }
                CustomizedProperties.Clear();
                foreach (string key in rawContent.AllKeys)
                {
                    if (rawContent[key] != null && rawContent[key].ToString() != null)
                    {
                        CustomizedProperties.Add(key, rawContent[key].ToString());
                    }
                    else
                    {
                        CustomizedProperties.Add(key, "");
                    }
                }
            }
        }

        public DictionarySafe CustomizedProperties { get; private set; }

        public Dictionary<string, string> SystemProperties { get; private set; }

        public object content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                // Only interaction content fills RawContent and SystemProperties.
                // KeyValueCollection content leaves them unchanged, which is null on a new object,
                // and while SystemProperties is null, UpdateSystemProperties does nothing.
                if (_content is IOpenMediaInteraction)
                {
                    RawContent = ((IOpenMediaInteraction)_content).AllAttributes;
                    try
                    {
                        // A new dictionary replaces the old one. If resolving or converting
                        // throws, the error is logged and SystemProperties keeps whatever was
                        // added before the failure.
                        SystemProperties = new Dictionary<string, string>();
                        ICaseDataHelper caseDataHelper = ContainerAccessPoint.Container.Resolve<ICaseDataHelper>();
                        lock (((ICollection)SystemProperties).SyncRoot)
                        {
                            foreach (string property in caseDataHelper.GetAllSystemProperties())
                            {
                                // content and RawContent are already assigned at this point, so
                                // the lookup can use both the interaction and its attribute
                                // fallback.
                                string systemValue = caseDataHelper.GetCorrectSystemValue(GetInteractionAttributeObject(property));
                                // Properties whose converted value is null or empty are left out.
                                if (!string.IsNullOrEmpty(systemValue))
                                {
                                    SystemProperties[property] = systemValue;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ContainerAccessPoint.Container.Resolve<ILogger>().Error(string.Format("Filling SystemProperties for Workbin InteractionId : '{0}', Exception", InteractionId), ex);
                    }
                }
            }
        }

        public string Id { get; set; }

        public string InteractionId
        {
            get
            {
                // InteractionId is only another name for Id.
                return Id;
            }
            set
            {
                Id = value;
            }
        }

        public string From
        {
            get { return GetInteractionAttribute("FromAddress"); }
        }

        public string To
        {
            get { return GetInteractionAttribute("To"); }
        }

        public string ContactId
        {
            get { return GetInteractionAttribute("ContactId"); }
        }

        public string ParentId
        {
            get { return GetInteractionAttribute("ParentId"); }
        }

        public DateTime Received
        {
            get { return GetTimeAt("ReceivedAt"); }
        }

        public DateTime Submitted
        {
            get { return GetTimeAt("SubmittedAt"); }
        }

        public DateTime Delivered
        {
            get { return GetTimeAt("DeliveredAt"); }
        }

        public DateTime Queued
        {
            get { return GetTimeAt("PlacedInQueueAt"); }
        }

        public string Subject
        {
            get { return GetInteractionAttribute("Subject"); }
        }

        public string MediaType
        {
            get { return GetInteractionAttribute("MediaType"); }
        }

        public string Type
        {
            get { return GetInteractionAttribute("InteractionType"); }
        }

        public string SubType
        {
            get { return GetInteractionAttribute("InteractionSubType"); }
        }

        public string ActionResultToolTip
        {
            get
            {
                if (actionResultToolTip != null)
                {
                    // Never returns null. Assigning a value raises PropertyChanged so bound views
                    // refresh.
                    return actionResultToolTip;
                }
                return "";
            }
            set
            {
                actionResultToolTip = value;
                OnPropertyChanged("ActionResultToolTip");
            }
        }

        public WorkbinInteraction(string ID, object cnt)
        {
            // Id is set before content so that an error logged by the content setter names this
            // interaction.
            Id = ID;
            content = cnt;
        }

        private object GetInteractionAttributeObject(string Name)
        {
            object result = null;
            // KeyValueCollection content is indexed directly. Interaction content swallows lookup
            // exceptions and falls back to RawContent when it holds the name. Any other content
            // type yields null.
            if (content is KeyValueCollection)
            {
                KeyValueCollection collection = content as KeyValueCollection;
                result = collection[Name];
            }
            else if (content is IOpenMediaInteraction)
            {
                IOpenMediaInteraction interaction = content as IOpenMediaInteraction;
                try
                {
                    result = interaction.GetAttributeInteraction(Name);
                }
                catch (Exception)
                {
                    result = null;
                }
                if (result == null && RawContent != null && RawContent.Contains(Name))
                {
                    result = RawContent[Name];
                }
            }
            return result;
        }

        public string GetInteractionAttribute(string Name)
        {
            object attribute = GetInteractionAttributeObject(Name);
            if (attribute != null)
            {
                return attribute.ToString();
            }
            // Missing attributes come back as "", so callers such as the comparer never get null.
            return "";
        }

        public DateTime GetTimeAt(string Name)
        {
            string text = GetInteractionAttribute(Name);
            if (!string.IsNullOrEmpty(text))
            {
                // DateTime.Parse uses the current culture and throws FormatException on unreadable
                // text. Text without an offset parses as Unspecified, which ToLocalTime treats as
                // UTC and shifts.
                DateTime time = DateTime.Parse(text);
                return time.ToLocalTime();
            }
            // A missing or empty attribute gives default(DateTime), that is, DateTime.MinValue.
            return default(DateTime);
        }

        public void UpdateSystemProperties(InteractionProperties i)
        {
            if (SystemProperties != null)
            {
                try
                {
                    ICaseDataHelper caseDataHelper = ContainerAccessPoint.Container.Resolve<ICaseDataHelper>();
                    lock (((ICollection)SystemProperties).SyncRoot)
                    {
                        foreach (string property in caseDataHelper.GetAllSystemProperties())
                        {
                            string key = property;
                            // Names are looked up in i with an "Interaction" prefix, so "Subject"
                            // is checked as "InteractionSubject". The value is stored under the
                            // unprefixed name, matching the keys the content setter writes.
                            if (!key.StartsWith("Interaction"))
                            {
                                key = "Interaction" + key;
                            }
                            if (i.Contains(key))
                            {
                                string systemValue = caseDataHelper.GetCorrectSystemValue(i[key]);
                                // Empty values do not overwrite entries that already exist.
                                if (!string.IsNullOrEmpty(systemValue))
                                {
                                    SystemProperties[property] = systemValue;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ContainerAccessPoint.Container.Resolve<ILogger>().Error(string.Format("UpdateSystemProperties for Workbin InteractionId : '{0}', Exception", InteractionId), ex);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
