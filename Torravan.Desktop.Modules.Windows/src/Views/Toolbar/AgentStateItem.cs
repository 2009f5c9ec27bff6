/*
 * Keeps a bindable view of one agent's current state for a toolbar: a translated label, the source
 * and resource-key strings for the status icon and its tooltip icon, and the time spent in the
 * state. The constructor subscribes to three change sources: the language context, the agent's
 * MyState object and this object's own PropertyChanged. Each source feeds the same helpers.
 * SetImageSource and SetImageToolTipSource look up the current Status in the key dictionaries and
 * translate the result, GetLanguageKey maps the Status to a text key, and SetLabel combines that
 * key with the cached actionCode. The fields languageKey and actionCode are shared state that the
 * handlers refresh before SetLabel runs.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// Current-state display: label, icon, tooltip icon and duration. It refreshes on language
    /// changes, on agent state changes and on assignment of its own key dictionaries.
    /// </summary>
    internal class AgentStateItem : IAgentStateItem, INotifyPropertyChanged
    {
        #region field

        protected string label;
        private readonly IAgent agent;
        protected ImageSource imageSource;
        protected string sourceStatus;
        protected string resourceKeyStatus;
        /// <summary>
        /// Maps each Status to a language key whose "Source" and "ResourceKey" entries give the
        /// icon strings. It stays null until assigned from outside, and while null SetImageSource
        /// does nothing.
        /// </summary>
        private IDictionary<Status, string> imageSourceKeys;
        protected string tooltipSourceStatus;
        protected string tooltipResourceKeyStatus;
        private IDictionary<Status, string> imageToolTipSourceKeys;
        protected ImageSource imageToolTipSource;
        /// <summary>
        /// Cached text key from GetLanguageKey, written by the constructor, a State event and
        /// ImageSourceKeys assignment; SetLabel reuses it between those points.
        /// </summary>
        protected string languageKey;
        /// <summary>
        /// Cached copy of agent.MyState.ActionCode that SetLabel passes to the formatter. It is
        /// written by the constructor, the State and ActionCode events and ImageSourceKeys
        /// assignment.
        /// </summary>
        protected string actionCode;
        /// <summary>
        /// Copied from agent.MyState.StateDuration only when a StateDuration event arrives; the
        /// constructor does not read it, so it starts at TimeSpan.Zero.
        /// </summary>
        protected TimeSpan stateDuration;

        #endregion

        #region properties

        public string Label
        {
            get { return label; }
            set
            {
                // Strings compare by value, so a retranslation that yields the same text raises no
                // event.
                if (label != value)
                {
                    label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    OnPropertyChanged("ImageSource");
                }
            }
        }

        public string SourceStatus
        {
            get { return sourceStatus; }
            set
            {
                if (sourceStatus != value)
                {
                    sourceStatus = value;
                    OnPropertyChanged("SourceStatus");
                }
            }
        }

        public string ResourceKeyStatus
        {
            get { return resourceKeyStatus; }
            set
            {
                if (resourceKeyStatus != value)
                {
                    resourceKeyStatus = value;
                    OnPropertyChanged("ResourceKeyStatus");
                }
            }
        }

        public IDictionary<Status, Uri> ImageSources { get; set; }

        public IDictionary<Status, string> ImageSourceKeys
        {
            get { return imageSourceKeys; }
            set
            {
                // IDictionary values compare by reference. Assigning a new dictionary with
                // identical contents still raises ImageSourceKeys and refreshes, but editing the
                // current dictionary in place raises nothing, and the icon stays as it was until
                // the next state or language change.
                if (imageSourceKeys != value)
                {
                    imageSourceKeys = value;
                    OnPropertyChanged("ImageSourceKeys");
                }
            }
        }

        public ImageSource ImageToolTipSource
        {
            get { return imageToolTipSource; }
            set
            {
                if (imageToolTipSource != value)
                {
                    imageToolTipSource = value;
                    OnPropertyChanged("ImageToolTipSource");
                }
            }
        }

        public string ToolTipSourceStatus
        {
            get { return tooltipSourceStatus; }
            set
            {
                if (tooltipSourceStatus != value)
                {
                    tooltipSourceStatus = value;
                    OnPropertyChanged("ToolTipSourceStatus");
                }
            }
        }

        public string ToolTipResourceKeyStatus
        {
            get { return tooltipResourceKeyStatus; }
            set
            {
                if (tooltipResourceKeyStatus != value)
                {
                    tooltipResourceKeyStatus = value;
                    OnPropertyChanged("ToolTipResourceKeyStatus");
                }
            }
        }

        public IDictionary<Status, Uri> ImageToolTipSources { get; set; }

        public IDictionary<Status, string> ImageToolTipSourceKeys
        {
            get { return imageToolTipSourceKeys; }
            set
            {
                // Same reference comparison; a raised change re-resolves only the tooltip strings.
                if (imageToolTipSourceKeys != value)
                {
                    imageToolTipSourceKeys = value;
                    OnPropertyChanged("ImageToolTipSourceKeys");
                }
            }
        }

        /// <summary>
        /// The condition is always true, so every assignment raises StateDuration, even with an
        /// unchanged value.
        /// </summary>
        public TimeSpan StateDuration
        {
            get { return stateDuration; }
            protected set
            {
                if (stateDuration != value ||
                    (value == stateDuration))

                {
                    stateDuration = value;
                    OnPropertyChanged("StateDuration");
                }
            }
        }

        #endregion

        #region event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// AgentStateItem_PropertyChanged is one of the listeners, so a name raised here can start
        /// a further refresh.
        /// </summary>
        protected void OnPropertyChanged(string info)

        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Only translations are redone here. languageKey depends on the state alone, so it is
        /// kept.
        /// </summary>
        private void LanguageContextInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetImageSource();
            SetImageToolTipSource();
            SetLabel();
        }

        /// <summary>
        /// State events can come from a non-UI thread. They are re-posted to the UI dispatcher at
        /// Send priority and handled there. With no Application the event is dropped. With no
        /// Dispatcher it is handled on the calling thread.
        /// </summary>
        private void MyState_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
            {
                return;
            }

            if (System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // The arguments arrive as (sender, e). The queued call reads agent.MyState only
                // when it runs, so it shows the values at that moment, not at the moment of the
                // event.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(MyState_PropertyChanged), sender, new object[] { e });
                return;
            }

            // languageKey and actionCode must be updated before SetLabel, which reads both.
            if ("State".Equals(e.PropertyName))
            {
                this.SetImageSource();
                this.SetImageToolTipSource();
                this.languageKey = GetLanguageKey();
                this.actionCode = agent.MyState.ActionCode;
                this.SetLabel();
                return;
            }

            // An action-code change alone leaves the icons and languageKey as they are; only the
            // {0} argument of the label changes.
            if ("ActionCode".Equals(e.PropertyName))
            {
                this.actionCode = agent.MyState.ActionCode;
                this.SetLabel();
                return;
            }

            // The setter raises StateDuration on every assignment, so each event from the source
            // reaches bindings.
            if ("StateDuration".Equals(e.PropertyName))
            {
                this.StateDuration = this.agent.MyState.StateDuration;
                return;
            }
        }

        /// <summary>
        /// Listens to its own PropertyChanged, so assigning ImageSourceKeys or
        /// ImageToolTipSourceKeys after construction resolves the icons and label at once.
        /// </summary>
        private void AgentStateItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ("ImageSourceKeys".Equals(e.PropertyName))
            {
                this.SetImageSource();
                this.languageKey = GetLanguageKey();
                // If MyState is null, GetLanguageKey yields an empty key and actionCode keeps its
                // earlier value.
                if (agent.MyState != null)
                {
                    this.actionCode = agent.MyState.ActionCode;
                }
                this.SetLabel();
                return;
            }

            // Tooltip keys affect only the tooltip strings, so the label and the main icon are not
            // refreshed.
            if ("ImageToolTipSourceKeys".Equals(e.PropertyName))
            {
                this.SetImageToolTipSource();
                return;
            }
        }
        #endregion

        /// <summary>
        /// agent.MyState must not be null here. The key dictionaries are still null at this point,
        /// so the two image calls do nothing until keys are assigned.
        /// </summary>
        public AgentStateItem(IAgent agent)
        {
            this.agent = agent;
            LanguageContext.Instance.PropertyChanged += LanguageContextInstance_PropertyChanged;
            this.agent.MyState.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MyState_PropertyChanged);
            // This self-subscription is what lets a later assignment of either key dictionary
            // start a refresh. The Label change that SetLabel raises below also passes through
            // this handler and is ignored.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AgentStateItem_PropertyChanged);

            this.SetImageSource();
            this.SetImageToolTipSource();

            languageKey = GetLanguageKey();

            actionCode = agent.MyState.ActionCode;
            SetLabel();
        }

        protected void SetImageSource()
        {
            // With no state, SourceStatus and ResourceKeyStatus keep their previous values.
            if (ImageSourceKeys != null && agent.MyState != null)
            {
                // The IDictionary indexer throws KeyNotFoundException for a missing key, so
                // ImageSourceKeys must hold an entry for every Status the agent can reach.
                this.SourceStatus = LanguageDictionary.Current.Translate<string>(ImageSourceKeys[agent.MyState.State], "Source");
                // Both strings come from one language key: for a state mapped to key K,
                // SourceStatus is K's "Source" entry and ResourceKeyStatus is K's "ResourceKey"
                // entry.
                this.ResourceKeyStatus = LanguageDictionary.Current.Translate<string>(ImageSourceKeys[agent.MyState.State], "ResourceKey");
            }
        }

        protected void SetImageToolTipSource()
        {
            if (ImageToolTipSourceKeys != null && agent.MyState != null)
            {
                // Same rule: ImageToolTipSourceKeys needs an entry for every reachable Status.
                ToolTipSourceStatus = LanguageDictionary.Current.Translate<string>(ImageToolTipSourceKeys[agent.MyState.State], "Source");
                ToolTipResourceKeyStatus = LanguageDictionary.Current.Translate<string>(ImageToolTipSourceKeys[agent.MyState.State], "ResourceKey");
            }
        }

        /// <summary>
        /// Translates languageKey's "Text" with the formatted action code as argument {0}. The
        /// formatter is resolved anew on each call and released afterwards.
        /// </summary>
        protected void SetLabel()
        {
            // Each call gets a new formatter, so no formatter state carries over between labels.
            // Release is called only after FormattedString has been read.
            IFormattedCfgActionCode formattedObject = ContainerAccessPoint.Container.Resolve<IFormattedCfgActionCode>();
            formattedObject.Name = actionCode;
            // Example: in state NotReadyActionCode, languageKey is
            // "State.Agent.NotReadyActionCode", and its translated "Text" receives the formatted
            // actionCode as {0}.
            this.Label = LanguageDictionary.Current.TranslateFormat(languageKey, "Text", new object[] { formattedObject.FormattedString });

            formattedObject.Release();
        }

        /// <summary>
        /// States not listed here, and a null state, give an empty key.
        /// </summary>
        protected string GetLanguageKey()
        {
            if (this.agent.MyState != null)
            {
                // Some key suffixes differ from the Status names. PartialReady gives
                // "PartiallyReady", LogoutDndOn gives "LogoutDnd" and NotReadyAfterCallWork gives
                // "AfterCallWork", so search for the key text rather than the status name.
                switch (this.agent.MyState.State)
                {
                    case Status.OutOfService:
                        {
                            return "State.Agent.OutOfService";
                        }
                    case Status.Logout:
                        {
                            return "State.Agent.Logout";
                        }
                    case Status.LogoutDndOn:
                        {
                            return "State.Agent.LogoutDnd";
                        }
                    case Status.Ready:
                        {
                            return "State.Agent.Ready";
                        }
                    case Status.PartialReady:
                        {
                            return "State.Agent.PartiallyReady";
                        }
                    case Status.NotReady:
                        {
                            return "State.Agent.NotReady";
                        }
                    case Status.NotReadyActionCode:
                        {
                            return "State.Agent.NotReadyActionCode";
                        }
                    case Status.DndOn:
                        {
                            return "State.Agent.Dnd";
                        }
                    case Status.NotReadyAfterCallWork:
                        {
                            return "State.Agent.AfterCallWork";
                        }
                }
            }

            return "";
        }

        ~AgentStateItem()
        {
            // Only the MyState subscription is removed here. It is removed from whatever state
            // object agent.MyState returns when the finalizer runs.
            this.agent.MyState.PropertyChanged -= MyState_PropertyChanged;
        }
    }
}
