/*
 * Leaf node of the explorer for one workbin under one group, whose Comment shows an interaction
 * count. It listens to PropertyChanged on its assigned workbin and recomputes Comment on
 * "InteractionCount" events that carry a parameter. For personal and team workbins, or when shared
 * workbins are split for groups, the count is per agent; otherwise it is summed over all keys.
 * Display bypasses the base translation and always returns the stored text.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols;
using WorkbinType = Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes.WorkbinType;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    public class Child : BaseName, IChild
    {
        private ILogger log;

        private IWorkbinObject workbin;

        private string _ParentGroupId;

        public Child(ILogger log)
        {
            this.log = log.CreateChildLogger("WorkbinExploredItem");
        }

        /// <summary>
        /// Overrides the translated Display of BaseName, so a DicoDisplayId change only raises a
        /// notification for this node.
        /// </summary>
        public override string Display
        {
            get
            {
                return _Display;
            }

            set
            {
                _Display = value;
                OnPropertyChanged("Display");
            }
        }

        public IWorkbinObject Workbin
        {
            get
            {
                return workbin;
            }
            set
            {
                // Moves the subscription from the old workbin to the new one only on a real
                // change, so this child keeps at most one handler and stops reacting to a workbin
                // it no longer shows.
                if (workbin != value)
                {
                    if (workbin != null)
                    {
                        workbin.PropertyChanged -= workbin_PropertyChanged;
                    }

                    workbin = value;

                    if (workbin != null)
                    {
                        workbin.PropertyChanged += workbin_PropertyChanged;
                    }
                }
            }
        }

        void workbin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("InteractionCount"))
            {
                ParametizedPropertyChangedEventArgs e_param = e as ParametizedPropertyChangedEventArgs;
                WorkbinObject wo = sender as WorkbinObject;

                // Only events with parameterized arguments are handled; the parameter names the
                // key whose count changed.
                if (e_param != null)
                {
                    try
                    {
                        WorkbinType type = wo.cfg.getType();
                        // Per-agent case: only the child whose ParentGroupId equals the event
                        // parameter updates, so the other agents' nodes for the same workbin keep
                        // their counts.
                        if (WorkbinsOptions.Default.SplitSharedWBForGroups
                            || (type == WorkbinType.PersonalWorkbin) || (type == WorkbinType.TeamWorkbin))
                        {
                            //TL: we split Team Workbin by agent
                            if (this.ParentGroupId == e_param.Parameter)
                            {
                                string comment_update = "";
                                if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                                {
                                    comment_update = "...";
                                }
                                else
                                {
                                    comment_update = "-";
                                }

                                // A missing key gives "/", a negative total gives "..." or "-",
                                // and any other total gives the number; for example, a matching
                                // key with total 3 yields "3".
                                Comment = (!wo.binContext.ContainsKey(e_param.Parameter)) ? "/" :
                                                    (wo.binContext[e_param.Parameter].total < 0) ? comment_update : wo.binContext[e_param.Parameter].total.ToString();
                                this.log.DebugFormat("[WorkbinsExplorer] {0}[{1}] count changed ('{2}')", wo.cfg.GetName(), e_param.Parameter, Comment);
                            }
                        }
                        else  //FromGroup, GroupShared =shared Workbins   
                        {
                            // Sums only the non-negative totals over the keys of wo.bin, reading
                            // them from binContext; the flag becomes true once any such total is
                            // found.
                            int total = 0;  //total overall agent in this group
                            bool invalid = false;

                            foreach (string key in wo.bin.Keys)
                            {
                                if (wo.binContext[key].total >= 0)
                                {
                                    total += wo.binContext[key].total;
                                    invalid = true;
                                }
                            }

                            {
                                string comment_update = "";
                                if (WorkbinsOptions.Default.IsNotifyEnabled(wo.cfg.ConfigurationOption))
                                {
                                    comment_update = "...";
                                }
                                else
                                {
                                    comment_update = "-";
                                }

                                // For example, totals of 2, -1 and 4 give "6", while all-negative
                                // totals give "..." or "-" depending on the notify option.
                                Comment = invalid ? total.ToString() : comment_update;
                                if (wo.binContext["--shared--"] != null) // can be null if WB_Shared == false.!
                                {
                                    // Stores the sum back into the shared context entry, using 0
                                    // if it is negative.
                                    wo.binContext["--shared--"].total = (total >= 0) ? total : 0;
                                }
                                this.log.DebugFormat("[WorkbinsExplorer] {0}[--shared--] count changed ('{1}')", wo.cfg.GetName(), Comment);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any exception during the update is logged at debug level and not
                        // rethrown, so Comment keeps whatever it was last set to.
                        this.log.DebugFormat("Exception:{0}", exc.ToString());
                    }

                }
            }
        }

        public string ParentGroupId
        {
            get
            {
                return _ParentGroupId;
            }

            set
            {
                // Set by the view model to the agent's employee ID, which is the value compared
                // with the event parameter.
                _ParentGroupId = value;
                OnPropertyChanged("ParentGroupId");
            }
        }
    }
}
