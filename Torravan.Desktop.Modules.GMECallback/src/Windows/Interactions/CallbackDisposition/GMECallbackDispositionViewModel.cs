/*
 * Backs the callback disposition panel. It builds the list of call result labels, the URL to
 * notify when the callback is done, and a countdown that limits how long a call result may be set.
 * Setting Interaction moves its property handler and records this model in the interaction's
 * bundle UserData; Load and a late BundleId change do the same. InitializeGMEDisposition reads
 * display data, response options, config and timeout from Interaction.UserData and starts the
 * timer, which clears IsItPossibleToSetCallResult when it runs out. SetGMECallbackDisposition
 * posts a completed disposition to that URL while the flag is still set, and the chosen index is
 * mirrored into Interaction.ViewData so the view can restore it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Services; // CallResult
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Platform.Commons.Collections;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition
{
    /// <summary>
    /// A view model corresponding to one allowed disposition
    /// </summary>
    public class GMECallbackDispositionViewModel : IGMECallbackDispositionViewModel
    {
        #region Constants

        /// <summary>
        /// Key in the display data whose value is a comma-separated list of call result labels.
        /// </summary>
        private const string CompletedDispositionsKey = "completed_dispositions";

        /// <summary>
        /// The done URL is read from the response options at the path done, then url.
        /// </summary>
        private const string GME_CALLBACK_DONE_ACTION_KEY = "done";
        private const string GME_CALLBACK_URL_ACTION_KEY = "url";
        /// <summary>
        /// Must match the view's constant of the same name, because the view watches ViewData for
        /// this key.
        /// </summary>
        private const string ViewDataKey_SelectedIndexCallResult = "GMECallbackDispositionView_SelectedIndexCallResult";

        #endregion Constants

        #region factory and ctor

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IInteractionManager interactionManager;

        public GMECallbackDispositionViewModel(IUnityContainer container, ILogger log, IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("GMECallbackDispositionViewModel");
            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("GMECallbackDispositionViewModel()");
            }
            this.interactionManager = interactionManager;
        }

        #endregion factory and ctor

        #region properties and fields

        protected List<CallResult?> CallResultsValues;

        /// <summary>
        /// Done URL with its $name$ placeholders already filled from config; when it is null or
        /// empty, SetGMECallbackDisposition posts nothing.
        /// </summary>
        private string GmeCallbackDoneUrl;

        public string Header
        {
            get
            {
                // Looked up on every read, from the dictionary of the current UI culture.
                var CurrentDictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
                return CurrentDictionary.Translate("GMECallback.DispositionView.Header", "String", "Callback", typeof(String)) as String;
            }
        }

        private string[] callResultsStringValues;

        public string[] CallResultsStringValues
        {
            get { return callResultsStringValues; }
            set
            {
                // Compares array references, so assigning a new array with the same labels still
                // raises the change.
                if (callResultsStringValues != value)
                {
                    callResultsStringValues = value;
                    OnPropertyChanged("CallResultsStringValues");
                }
            }
        }

        private int selectedIndexCallResult = -1;

        public int SelectedIndexCallResult
        {
            get { return selectedIndexCallResult; }
            set
            {
                // The equality check matters: the view writes this value back when ViewData
                // changes, and without the check the ViewData write and the view's restore could
                // keep re-triggering each other.
                if (selectedIndexCallResult != value)
                {
                    selectedIndexCallResult = value;
                    // The value is stored in ViewData before notifying; nothing is stored while
                    // Interaction is null.
                    updateInteractionViewDataDictionary(ViewDataKey_SelectedIndexCallResult, selectedIndexCallResult);
                    OnPropertyChanged("SelectedIndexCallResult");
                }
            }
        }

        #endregion properties

        #region ctrl events

        private IInteractionsBundle bundle;

        private IInteraction interaction;

        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                // Reassigning the same interaction does nothing. A different interaction first
                // detaches this model's handler from the old one, so only the current interaction
                // reaches interaction_PropertyChanged.
                if (interaction != value)
                {
                    if (interaction != null)
                    { // detach
                        interaction.PropertyChanged -= interaction_PropertyChanged;
                    }

                    interaction = value;

                    if (interaction != null)
                    { // attach
                        Interaction.PropertyChanged += interaction_PropertyChanged;
                    }
                    // The bundle lookup needs a BundleId; if it is still empty here,
                    // interaction_PropertyChanged finishes the lookup once BundleId is set.
                    if (interaction != null && !string.IsNullOrEmpty(interaction.BundleId))
                    {
                        bundle = interactionManager.GetBundleById(interaction.BundleId);
                        if (bundle != null && bundle.UserData != null)
                        {
                            // Registers this model in the bundle's UserData under its class name,
                            // overwriting any earlier entry for that key.
                            bundle.UserData["GMECallbackDispositionViewModel"] = this;
                            log.Debug("[.GMECallback.Dispo.] SetInteraction... bundle.UserData[GMECallbackDispositionViewModel] = this");
                        }
                    }

                    UpdateRecordFromInteraction();
                    OnPropertyChanged("Interaction");
                }
            }
        }

        /// <summary>
        /// Repeats the bundle registration from the Interaction setter, which covers the case where
        /// GetBundleById returned null when Interaction was set.
        /// </summary>
        public void Load()
        {
            if (Interaction != null && !string.IsNullOrEmpty(Interaction.BundleId))
            {
                bundle = interactionManager.GetBundleById(Interaction.BundleId);
                if (bundle != null && bundle.UserData != null)
                {
                    log.Debug("[.GMECallback.Dispo.] Load... Interaction.UserData[GMECallbackDispositionViewModel] = this");
                    bundle.UserData["GMECallbackDispositionViewModel"] = this;
                }
            }
            else
            {
                log.Debug("[.GMECallback.Dispo.] Load... Interaction is NULL");
            }

        }

        /// <summary>
        /// Setting Interaction to null detaches the handler; the timer is then unregistered so no
        /// further tick runs for this model.
        /// </summary>
        public void Unload()
        {
            Interaction = null;
            ResetDispositionTimer();
        }

        #endregion ctrl events

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members

        #region Events from model
        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only acts while no bundle is known, so once a bundle has been found, later BundleId
            // changes are ignored.
            if ((e.PropertyName == "BundleId") && (bundle == null))
            {
                var interaction = sender as IInteraction;
                if (interaction == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(interaction.BundleId))
                {
                    bundle = interactionManager.GetBundleById(Interaction.BundleId);
                    if (bundle != null && bundle.UserData != null)
                    {
                        bundle.UserData["GMECallbackDispositionViewModel"] = this;
                        log.Debug("[.GMECallback.Dispo.] interaction_PropertyChanged... bundle.UserData[GMECallbackDispositionViewModel] = this");
                    }
                }
            }
        }

        #endregion Events from model

        #region logic

        private int dispositionTimerParamaterValue;
        /// <summary>
        /// Absolute deadline; each tick measures against it, so late or skipped ticks do not
        /// stretch the countdown.
        /// </summary>
        private DateTime dispositionEndDate;
        /// <summary>
        /// Whole seconds left, truncated; it is -1 until a timeout is read and 0 once the countdown
        /// has elapsed.
        /// </summary>
        private int dispositionTimerDuration = -1;
        private ISecondTimer dispositionTimer;

        // true if a disposition timer was started and did not elapse yet
        private bool isAwaitingDispositionTimer;

        private TimeSpan dispositionTimeLeft;

        /// <summary>
        /// Set as soon as the display-data check passes, so any later call returns early.
        /// </summary>
        private bool initDone = false;

        public void InitializeGMEDisposition()
        {
            log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition...");
            // Only the presence of the display data is checked here; the config, response options
            // and timeout entries read further down are used as they come.
            if (Interaction == null
                || Interaction.UserData == null
                || !Interaction.UserData.ContainsKey("IW_GMECallbackDispositionDisplayData")
                )
            {
                log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition... no IWGMECallbackDispositionDisplayData in Interaction.UserData... RETURN !!");
                return;
            }

            if (initDone)
            {
                log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition... init already done... RETURN !!");
                return;
            }
            initDone = true;
            var displayData = Interaction.UserData["IW_GMECallbackDispositionDisplayData"] as KeyValueCollection;
            if (displayData.ContainsKey(CompletedDispositionsKey))
            { // Means the dispositionlist will be displayed in this View
                log.Debug("InitializeGMEDisposition... initialize call result list from DisplayData");
                var completed_dispositions_list_string = displayData.GetAsString(CompletedDispositionsKey);
                if (!String.IsNullOrEmpty(completed_dispositions_list_string))
                {
                    var disposition_results_string = new List<string>();

                    // Labels are kept exactly as split, without trimming, so "A, B" yields "A" and
                    // " B".
                    foreach (string gmeCompletedDisposition in completed_dispositions_list_string.Split(','))
                    {
                        disposition_results_string.Add(gmeCompletedDisposition);
                        log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition...      + " + gmeCompletedDisposition);
                    }


                    // With completed dispositions "A,B,C": an empty default option gives
                    // NONE,A,B,C with index 0; default "B" gives A,B,C with index 1; default "X"
                    // gives X,A,B,C with index 0. The selected index therefore points at the
                    // default or at NONE.
                    var defaultCallResultIndex = 0;
                    // Check if defaultcallResult is empty string or not in the result list
                    if (String.IsNullOrEmpty(GMECallbackOptions.Default.GMECallbackCallResultAutomaticallySelected))
                    {
                        // Add by default "NONE" option
                        disposition_results_string.Insert(0, "NONE");
                    }
                    else if (!disposition_results_string.Contains(GMECallbackOptions.Default.GMECallbackCallResultAutomaticallySelected))
                    {
                        disposition_results_string.Insert(0, GMECallbackOptions.Default.GMECallbackCallResultAutomaticallySelected);
                    }
                    else
                    {
                        defaultCallResultIndex = disposition_results_string.IndexOf(GMECallbackOptions.Default.GMECallbackCallResultAutomaticallySelected);
                    }



                    //---> Filling in the appropriate data sources.
                    CallResultsStringValues = disposition_results_string.ToArray();

                    // Setting the index also writes it to ViewData and raises a change
                    // notification.
                    if (CallResultsStringValues.Length > 0)
                    {
                        SelectedIndexCallResult = defaultCallResultIndex;

                    }
                }
            }

            var configOptions = Interaction.UserData["IW_GMECallbackDispositionConfig"] as KeyValueCollection;
            var respOptions = Interaction.UserData["IW_GMECallbackDispositionResponseOptions"] as KeyValueCollection;

            // Do not access ResponseOptions["close"] as this contains done and reschedule urls with URLs that work for the Close-Completed command, but not from plugin
            if (respOptions.ContainsKey(GME_CALLBACK_DONE_ACTION_KEY))
            {
                // Means the Done list will be displayed in this View

                log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition... initialize done URL list from ResponseOptions and Config");

                // If doneOptions is null or has no url entry, GmeCallbackDoneUrl keeps its
                // previous value.
                var doneOptions = respOptions.GetAsKeyValueCollection(GME_CALLBACK_DONE_ACTION_KEY);

                if (doneOptions != null && doneOptions.ContainsKey(GME_CALLBACK_URL_ACTION_KEY))
                {
                    // Placeholders in the URL are resolved against the interaction's config
                    // collection.
                    GmeCallbackDoneUrl = replaceMatchVariable(configOptions, doneOptions.GetAsString(GME_CALLBACK_URL_ACTION_KEY));
                }

                log.Debug("[.GMECallback.Dispo.] InitializeGMEDisposition... initialize done URL list from ResponseOptions and Config GmeCallbackDoneUrl = " + GmeCallbackDoneUrl);
            }

            // For Disposition Timer
            InitializeDispositionTimer((int)Interaction.UserData["IW_GMECallbackDispositionTimeout"]);
        }

        /// <summary>
        /// Fills $name$ placeholders from configOptions. For "$host$/cb/$id$" with host set to "h"
        /// and no id, the result is "h/cb/$id$", and id is logged as unresolved. Matches come from
        /// the original text and Replace swaps every occurrence at once, so a repeated name finds
        /// nothing left to replace the second time.
        /// </summary>
        private string replaceMatchVariable(KeyValueCollection configOptions, string inputText)
        {
            // \w+ allows only letters, digits and underscore, so names containing other characters
            // are left as typed.
            Regex rgx = new Regex(@"\$(\w+)\$");
            Match gmeMatch;
            for (gmeMatch = rgx.Match(inputText); gmeMatch.Success; gmeMatch = gmeMatch.NextMatch())
            {
                Group group = gmeMatch.Groups[1];
                var gmeVariable = group.Value;
                var confValue = configOptions.GetAsString(gmeVariable);
                if (confValue != null)
                {
                    inputText = inputText.Replace("$" + gmeVariable + "$", confValue);
                }
                else
                {
                    log.Debug("[.GMECallback.Dispo.] replaceMatchVariable... No value replacement for variable: " + gmeVariable);
                }
            }
            log.Debug("[.GMECallback.Dispo.] replaceMatchVariable... Formatted URL for Done POST request is : " + inputText);
            return inputText;
        }

        public bool SetGMECallbackDisposition()
        {
            // The timer clears this flag when it runs out, so the post is refused after the
            // deadline.
            if (!Interaction.IsItPossibleToSetCallResult)
            {
                log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... returns because IsItPossibleToSetCallResult = false (" + dispositionTimerDuration + ")");
                return false;
            }

            if (!String.IsNullOrEmpty(GmeCallbackDoneUrl))
            {
                var disposition_result_label = CallResultsStringValues[SelectedIndexCallResult];

                var configOptions = GMECallbackOptions.CreateNewInstance(interaction.ContextualConfigManager);
                // The body is the fixed JSON {"disposition":"completed"}.
                var strPostData = "{\"disposition\":\"completed\"";
                strPostData += "}";
                try
                {
                    byte[] Post = System.Text.Encoding.UTF8.GetBytes(strPostData);
                    var request = (HttpWebRequest)WebRequest.Create(GmeCallbackDoneUrl);

                    request.Method = "POST";
                    request.ContentType = "application/json";
                    // ContentLength is the UTF-8 byte count, which must match the bytes written to
                    // the stream.
                    request.ContentLength = Post.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(Post, 0, Post.Length);
                    }

                    log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... request Uri: " + request.RequestUri);
                    log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... request parameters: " + strPostData);

                    // The response body is only logged. A network failure or an HTTP error status
                    // raises a WebException, which is caught below and logged at debug level.
                    var Response = request.GetResponse();
                    using (var Stream = Response.GetResponseStream())
                    {
                        var Reader = new StreamReader(Stream);
                        var Data = Reader.ReadToEnd();
                        Reader.Close();
                        log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... Response from GMS: " + Data);
                    }
                }
                catch (Exception ex)
                {
                    log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... Exception occurred while contacting GMS: " + ex.Message);
                }
            }
            else
            {
                log.Debug("[.GMECallback.Dispo.] SetGMECallbackDisposition... SetCallResultUrl is Null or Empty... nothing done!");
            }
            // Returns false on every path, including after a completed POST.
            return false;
        }

        protected void UpdateRecordFromInteraction()
        {

        }

        /// <summary>
        /// Writes only when an interaction with ViewData is present.
        /// </summary>
        public void updateInteractionViewDataDictionary(string key, object value)
        {
            if (Interaction != null && Interaction.ViewData != null)
            {
                Interaction.ViewData[key] = value;
            }
        }

        #endregion logic


        #region Disposition Timer 
        /// <summary>
        /// A timeout of 30 sets the deadline 30 seconds from now and registers a per-second tick. A
        /// timeout of 0 or less starts nothing and clears IsItPossibleToSetCallResult at once. The
        /// flag is set to true only when call result labels exist, and the view re-evaluates
        /// visibility when this flag changes.
        /// </summary>
        private void InitializeDispositionTimer(int dispositionTimeout)
        {
            // While a countdown is pending, a repeated initialisation keeps the existing deadline.
            if (isAwaitingDispositionTimer)
            {
                log.Debug("[.GMECallback.Dispo.] InitializeDispositionTimer... returns... disposition timer already initialized");
                return;
            }


            dispositionTimerDuration = dispositionTimeout;

            if (dispositionTimerDuration > 0)
            {
                if (CallResultsStringValues != null && CallResultsStringValues.Length > 0)
                {
                    Interaction.IsItPossibleToSetCallResult = true;
                }

                log.Debug("[.GMECallback.Dispo.] InitializeDispositionTimer... dispositionTimeout = " + dispositionTimeout + "... start timer!! and set IsItPossibleToSetCallResult = true");

                dispositionTimerParamaterValue = dispositionTimerDuration;

                // end date prediction for granularity of seconds
                dispositionEndDate = DateTime.Now.AddSeconds(dispositionTimerDuration);

                dispositionTimeLeft = TimeSpan.FromSeconds(dispositionTimerDuration);
                isAwaitingDispositionTimer = true;
                // A timer is resolved from the container for each countdown and this tick handler
                // is registered on it; ResetDispositionTimer unregisters it.
                dispositionTimer = container.Resolve<ISecondTimer>();
                dispositionTimer.Register(dispositionTimer_Tick);
            }
            else
            {
                if (dispositionTimerDuration <= 0)
                {
                    log.Debug("[.GMECallback.Dispo.] InitializeDispositionTimer... dispositionTimeout = " + dispositionTimeout + "... do not start timer!! and set IsItPossibleToSetCallResult = false");
                }
                Interaction.IsItPossibleToSetCallResult = false;
            }
        }

        private void dispositionTimer_Tick(object state)
        {
            TimeSpan remainingTime = dispositionEndDate - DateTime.Now;
            // TotalSeconds is truncated: 29.6 s left gives 29, and 0.4 s gives 0, which ends the
            // countdown on that tick.
            dispositionTimerDuration = (int)remainingTime.TotalSeconds;

            if (dispositionTimerDuration > 0)
            {
                dispositionTimeLeft = remainingTime;
                return;
            }

            dispositionTimerDuration = 0;
            dispositionTimeLeft = TimeSpan.Zero;

            // Unregistered before elapsing, so this handler is not called again.
            dispositionTimer.Unregister(dispositionTimer_Tick);

            DispositionTimerHasElapsed();
        }

        private void ResetDispositionTimer()
        {
            if (dispositionTimer != null)
            {
                dispositionTimer.Unregister(dispositionTimer_Tick);
            }
        }

        /// <summary>
        /// The view re-evaluates visibility when IsItPossibleToSetCallResult changes, and
        /// SetGMECallbackDisposition refuses to post once the flag is false.
        /// </summary>
        private void DispositionTimerHasElapsed()
        {
            log.Debug("[.GMECallback.Dispo.] DispositionTimerHasElapsed... set Interaction.IsItPossibleToSetCallResult = false");
            ResetDispositionTimer();
            Interaction.IsItPossibleToSetCallResult = false;
        }

        #endregion Disposition Timer
    }
}
