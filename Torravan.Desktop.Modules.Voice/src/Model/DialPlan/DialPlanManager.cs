/*
 * Maps a destination number to the number actually dialled, using dial-plan rules read from
 * application configuration. ResolveDestination loads the rules on its first call and scores each
 * rule against the destination with DialPlanRule.GetWeight. When some rule scores above zero, it
 * passes the destination and the best rule's Digits template to the shared IDialNumber. Otherwise
 * the destination is returned unchanged.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.DialPlan
{
  using System.Linq;

  internal class DialPlanManager : IDialPlanManager
  {
    private readonly IUnityContainer container;
    private readonly ILogger log;
    private readonly IConfigManager configManager;
    /// <summary>
    /// Guards the one-time load and the IDialNumber, which keeps per-call state in its own
    /// properties.
    /// </summary>
    private object synChro;
    private IList<IDialPlanRule> Rules;
    private bool initialized;
    private IDialNumber dialNumber;
    private static readonly string DIAL_PLAN_RULE = "dial-plan-rule-";

    public DialPlanManager(IUnityContainer container, ILogger log, IConfigManager configManager)
    {
      this.container = container;
      this.log = log.CreateChildLogger("DialPlanManager");
      this.configManager = configManager;

      this.dialNumber = container.Resolve<IDialNumber>();
      Rules = new List<IDialPlanRule>();
      synChro = new object();
    }

    public string ResolveDestination(string destination)
    {
      // The one-time load and the number translation are under the lock; rule lookup runs outside it.
      lock (synChro)
      {
        if (!initialized)
        {
          Initialize();
        }
      }
      int i1;

      IDialPlanRule rule;
      if (GetDialPlanRule(destination, out rule, out i1))
      {
        string dn;
        lock (synChro)
        {
          dn = this.dialNumber.TranslateDialNumber(destination, rule.Digits);
        }
          if (log.IsDebugEnabled)
          {
              log.DebugFormat("ResolveDestination {0} to {1}", destination, dn);
          }
        return dn;
      }
      else
      {
        return destination;
      }


    }

    protected void AddDialPlanRule(IDialPlanRule dialPlanRule)
    {
      // Rules whose value lacks "=>" are dropped here.
      if (dialPlanRule.IsValided)
      {
          if (log.IsDebugEnabled)
          {
              log.DebugFormat("AddDialPlanRule {0}", dialPlanRule);
          }
        Rules.Add(dialPlanRule);
      }
    }

    /// <summary>
    /// Initialize DialPlan manager.
    /// Retrieves {dial-plan-rule-xxx} keys in application configuration
    /// </summary>
    private void Initialize()
    {
      // Set before loading, so the load runs once even if reading the configuration throws
      // part-way.
      initialized = true;

      var sections = configManager.AllKeys.ToList();
      foreach (var section in sections)
      {
        // A key such as "dial-plan-rule-intl" becomes a rule named "intl"; the bare prefix with no
        // name is skipped.
        if (section.StartsWith(DIAL_PLAN_RULE) && section != DIAL_PLAN_RULE)
        {
          var name = section.Substring(DIAL_PLAN_RULE.Length);
          var dpRule = container.Resolve<IDialPlanRule>();
          dpRule.Name = name;
          dpRule.Value = configManager.GetValueAsString(section, "");
          AddDialPlanRule(dpRule);
        }
      }
    }

    private bool GetDialPlanRule(string destinationDn, out IDialPlanRule result, out int bestWeight)
    {
      bestWeight = 0;
      DialPlanRule rule = null;
      result = null;

      if (Rules.Count == 0)
      {
        return false;
      }

      // Each rule is cast to DialPlanRule, so rules resolved from the container must be of that
      // class.
      foreach (DialPlanRule r in Rules)
      {
        int weight = r.GetWeight(destinationDn);
        if (weight > 0)
        {
          log.DebugFormat("DialPlanRule: Non-zero weight rule {0} found, weight={1} Pattern={2} for destination='{3}'.",
              r.Name, weight, r.Pattern, destinationDn);
        }

        // The comparison is strictly greater, so on a tie the earliest configured rule wins; a
        // rule scoring 0 never matches.
        if (weight > bestWeight)
        {
          bestWeight = weight;
          rule = r;
        }
      }

      if (bestWeight > 0)
      {
        result = rule;
        log.DebugFormat("Best DialPlanRule: Non-zero weight rule {0} found, weight={1} Pattern={2} for destination='{3}'",
            result.Name, bestWeight, result.Pattern, destinationDn);
        return true;
      }
      log.InfoFormat("No DialPlanRule found  for destination='{0}'",
          destinationDn);
      return false;
    }
  }
}
