/*
 * Loads emoticon lists per business attribute from the configuration service, caches them, and
 * hands them to subscribers on the WPF dispatcher. Callers set the business attribute first, then
 * call RequestEmoticons. A cached list is raised at once. Otherwise a delegate queued on the
 * AsyncDelegatePublisher runs LoadEmoticons, which reads the enabled values of the configuration
 * enumerator named by the attribute, builds Emoticon objects from each value's
 * interaction-workspace code and url, and caches a non-empty result before the event is raised.
 * Problems are logged and, when an alert section is known, published as AlertWarning events;
 * Release stops the publisher and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
  internal class EmoticonManager : IEmoticonManager
  {
    private readonly IUnityContainer container;
    private readonly ILogger log;
    private IConfigurationService configurationService;
    private AsyncDelegatePublisher asyncDelegatePublisher;
    /// <summary>
    /// Backing delegate for EmoticonsLoaded, kept so OnEmoticonsLoaded can test for subscribers and
    /// pass the delegate itself to Dispatcher.BeginInvoke.
    /// </summary>
    private EventHandler<EventArgs<ObservableCollection<IEmoticon>>> _emoticonsLoaded;
    /// <summary>
    /// Cache keyed by business attribute name; only non-empty lists are stored, so a failed or
    /// empty load is retried on the next request.
    /// </summary>
    private IDictionary<string, ObservableCollection<IEmoticon>> Emoticons;
    /// <summary>
    /// Alert section from the latest RequestEmoticons call; when null or empty, configuration
    /// problems are only logged, with no AlertWarning published.
    /// </summary>
    private string AlertSection { get; set; }

    private string businessAttributte;

    #region Constructor

    public EmoticonManager(IUnityContainer container, ILogger log)
    {
      this.container = container;
      this.log = log.CreateChildLogger("EmoticonManager");
      configurationService = container.Resolve<IConfigurationService>();
      asyncDelegatePublisher = new AsyncDelegatePublisher();
      Emoticons = new Dictionary<string, ObservableCollection<IEmoticon>>();
    }

    public string Name { get; set; }

    #endregion Constructor

    #region Event and Event Method

    public event EventHandler<EventArgs<ObservableCollection<IEmoticon>>> EmoticonsLoaded
    {
      add { _emoticonsLoaded += value; }
      remove { _emoticonsLoaded -= value; }
    }

    #endregion Event and Event Method

    #region public Method

    public void SetBusinessAttributte(string newBusinessAttribute)
    {
      businessAttributte = newBusinessAttribute;
    }

    /// <summary>
    /// Always ends in an EmoticonsLoaded notification, immediately for a cached attribute or a
    /// missing attribute, or after the queued load otherwise.
    /// </summary>
    public void RequestEmoticons(string alertSection)
    {
      AlertSection = alertSection;
      if (!string.IsNullOrEmpty(businessAttributte))
      {
        if (Emoticons.ContainsKey(businessAttributte))
        {
          OnEmoticonsLoaded(businessAttributte);
        }
        else
        {
          // Copies the field so the queued delegate loads the attribute in force at request time,
          // even if SetBusinessAttributte changes it before the delegate runs.
          var theBusinessAttributte = businessAttributte;
          asyncDelegatePublisher.Handle(() =>
                        {
                          LoadEmoticons(theBusinessAttributte);
                          OnEmoticonsLoaded(theBusinessAttributte);
                        });
        }
      }
      else
      {
        log.Error("BusinessAttribureNotDefined");
        if (!string.IsNullOrEmpty(AlertSection))
        {
          container.Resolve<IEventAggregator>()
                  .GetEvent<AlertEvent>()
                  .Publish(new AlertWarning(AlertSection)
                              {
                                Id = "Windows.EmoticonsViewer.BusinessAttributeNotDefined"
                                ,
                                Target = "Text"
                                ,
                                Parameters = new object[0]
                              });
        }

        // Still notifies subscribers, and they receive an empty collection because the attribute
        // is null or empty.
        OnEmoticonsLoaded(businessAttributte);
      }
    }

    public void Release()
    {
      asyncDelegatePublisher.Stop();
      Emoticons.Clear();
    }

    #endregion public Method

    #region Private Method

    /// <summary>
    /// Substitutes a new empty collection when the attribute is missing or not cached; a cached
    /// list is passed as the same instance held in Emoticons. BeginInvoke returns at once, so
    /// handlers run later on the UI thread even when this is called from the publisher's worker.
    /// Exceptions are logged, never rethrown.
    /// </summary>
    private void OnEmoticonsLoaded(string business)
    {
      try
      {
        if (_emoticonsLoaded != null)
        {
          var emoticons = new ObservableCollection<IEmoticon>();
          if (!string.IsNullOrEmpty(business)
                            && Emoticons.ContainsKey(business))
          {
            emoticons = Emoticons[business];
          }

          Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                _emoticonsLoaded, this,
                new EventArgs<ObservableCollection<IEmoticon>>(emoticons));
        }

      }
      catch (Exception e)
      {
        log.Error(string.Format("OnEmoticonsLoaded [{0}] ,E", Name), e);
      }
    }

    #endregion Private Method

    #region Utilities Methods

    private void LoadEmoticons(string business)
    {
      try
      {
        var query = new CfgEnumeratorQuery
        {
          TenantDbid = configurationService.WorkingTenant,
          Name = business
        };
        var enumerator = configurationService.RetrieveObject<CfgEnumerator>(query);

        if (enumerator != null)
        {
          // Restricts the values to enabled ones of this enumerator in the working tenant.
          var queryValues = new CfgEnumeratorValueQuery
          {
            EnumeratorDbid = enumerator.DBID
            ,
            TenantDbid = configurationService.WorkingTenant
            ,
            State = CfgObjectState.CFGEnabled
          };
          var values = configurationService
            .RetrieveMultipleObjects<CfgEnumeratorValue>(queryValues);

          var emoticons = new ObservableCollection<IEmoticon>();

          if (values != null && values.Count > 0)
          {
            foreach (CfgEnumeratorValue value in values)
            {
              string description = value.DisplayName;
              KeyValueCollection emoticonProperties = value.UserProperties;
              // A value with no user properties, no interaction-workspace section, or an empty or
              // unparsable code is skipped without logging; a constructor exception is logged and
              // the loop moves to the next value.
              if (emoticonProperties != null)
              {
                KeyValueCollection emoticonWorkspaceInformation =
                emoticonProperties.GetAsKeyValueCollection("interaction-workspace");
                if (emoticonWorkspaceInformation != null)
                {
                  string valueCode = emoticonWorkspaceInformation.GetAsString("code");
                  string valueURL = emoticonWorkspaceInformation.GetAsString("url");
                  // Name is the raw code with a prefix, e.g. code "1F600,1F3FB" gives
                  // "Emotic:1F600,1F3FB".
                  string name = "Emotic:" + valueCode;
                  try
                  {
                    if (!string.IsNullOrEmpty(valueCode)
                            && checkCodeIsValid(valueCode))
                    {
                      emoticons.Add(new Emoticon(name, valueCode, description, valueURL));
                    }
                  }
                  catch (Exception createemoticonException)
                  {
                    log.Error("Emoji '" + value.Name + "' Exception", createemoticonException);
                  }
                }
              }
            }

            // An all-skipped list is not cached, so the caller's OnEmoticonsLoaded sends an empty
            // collection.
            if (emoticons.Count > 0)
            {
              Emoticons[business] = emoticons;
              PrintEmoticons(business, emoticons);
            }
            else
            {
              log.Error("Emojis Business Attribute Value not configured correctly: Code option is not defined or incorrect");
              if (!string.IsNullOrEmpty(AlertSection))
              {
                container.Resolve<IEventAggregator>()
                  .GetEvent<AlertEvent>()
                  .Publish(new AlertWarning(AlertSection)
                  {
                    Id = "Windows.EmoticonsViewer.BusinessAttributeNotDefinedCorrectly"
                    ,
                    Target = "Text"
                    ,
                    Parameters = new object[0]
                  });
              }

            }
          }
          else
          {
            log.Error("Emojis Business Attribute does not contain any value");
            if (!string.IsNullOrEmpty(AlertSection))
            {
              container.Resolve<IEventAggregator>()
                .GetEvent<AlertEvent>()
                .Publish(new AlertWarning(AlertSection)
                {
                  Id = "Windows.EmoticonsViewer.BusinessAttributeNotDefinedCorrectly",
                  Target = "Text",
                  Parameters = new object[0]
                });
            }
          }
        }
        else
        {
          log.Error("Emojis Business Attribute not correctly defined");
          if (!string.IsNullOrEmpty(AlertSection))
          {
            container.Resolve<IEventAggregator>()
              .GetEvent<AlertEvent>()
              .Publish(new AlertWarning(AlertSection)
              {
                Id = "Windows.EmoticonsViewer.BusinessAttributeNotDefined",
                Target = "Text",
                Parameters = new object[0]
              });
          }
        }
      }
      catch (Exception exception)
      {
        log.Error("Exception when reading Emojis Business Attribute:", exception);
      }
    }

    /// <summary>
    /// Returns true only if every comma-separated part parses as a hexadecimal Int32, e.g.
    /// "1F600,1F3FB" is true and "1F6ZZ" is false. No range check is made, so "110000" passes here
    /// and then falls back to the default symbol in Emoticon. ",," also passes, because no parts
    /// remain after splitting.
    /// </summary>
    private bool checkCodeIsValid(string Code)
    {
      if (string.IsNullOrWhiteSpace(Code))
      {
        return false;
      }

      var cods = Code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

      try
      {
        foreach (string cod in cods)
        {
          Int32.Parse(cod, NumberStyles.HexNumber);
        }
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Builds the text only when debug logging is on. Code is format index 4, so each line reads
    /// Name:'Symbol'='Code':(Description):[URL].
    /// </summary>
    private void PrintEmoticons(string business, ObservableCollection<IEmoticon> theEmoticons)
    {
      if (log.IsDebugEnabled == true)
      {
        var logDebug = new StringBuilder(string.Format("Emoticons: BusinessAttribute:'{0}' {1}\n", business, Name));

        foreach (IEmoticon emoticon in theEmoticons)
        {
          logDebug.Append(string.Format("{0}:'{1}'='{4}':({2}):[{3}]\n",
                emoticon.Name, emoticon.Symbol, emoticon.Description, emoticon.URL, emoticon.Code));
        }

        log.Debug(logDebug.ToString());
      }
    }

    #endregion Utilities Methods
  }
}
