using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// UI specific class
    /// </summary>
    public class RequestedAction : IComparable<RequestedAction>
    {
        private bool isPossibleWithoutMedia = false;

        #region Property

        public Dictionary<string, object> Parameters { get; set; }
        public List<RequestedAction> SubActions { get; set; }
        public MenuItem MyMenu { get; set; }

        public string Text { get; set; }

        public string Type { get; set; }

        public string NameId { get; set; }

        public string TooltipId { get; set; }

        public string ImageId { get; set; }

        /// <summary>
        /// Primary sort key. SubOrder breaks ties, and GroupOrder orders actions within one Group.
        /// </summary>
        public int Order { get; set; }

        public int SubOrder { get; set; }

        public string Group { get; set; }

        public int GroupOrder { get; set; }

        public bool IsPossible { get; set; }
        public bool IsPossibleWithoutMedia
        {
            get
            {
                return isPossibleWithoutMedia;
            }
            set
            {
                if (value != isPossibleWithoutMedia)
                {
                    isPossibleWithoutMedia = value;
                }
            }
        }

        public ActionWithParameters IsPossibleCondition { get; set; }

        public bool IsPossibleOnlyAsDefaultAction { get; set; }

        public bool IsDefault { get; set; }

        public bool IsPossibleOnMultipleInteractions { get; set; }

        public string BasicName { get; set; }

        public string RoutingBaseAction { get; set; }


        /// <summary>
        /// This Action will be executed without parameters.
        /// </summary>
        public Action Action { get; set; }


        /// <summary>
        /// This Action will be executed with the involved interaction as parameter.
        /// </summary>
        public ActionWithParam ActionParam { get; set; }


        /// <summary>
        /// This Action will be executed with the involved interaction as parameter.
        /// </summary>
        public ActionWithParam Validation { get; set; }

        #region Target Possibilities
        /// <summary>
        /// Target for the operation.
        /// To be set before the invocation of the Action.
        /// </summary>
        public IList<RoutingBasedTarget> PossibleTarget { get; set; }


        /// <summary>
        /// External target for the operation.
        /// To be set before the invocation of the Action.
        /// </summary>
        public IList<string> PossibleExternalTarget { get; set; }
        #endregion

        public IList<InteractionPartyType> PossibleInteractionParty { get; set; }

        

        #endregion

        #region IComparable<RequestedAction> Members

        /// <summary>
        /// Ungrouped actions sort by Order, then SubOrder. Two workbin actions with equal Order
        /// sort by Text instead, culture-sensitive. Actions in the same Group sort by GroupOrder
        /// only. Different groups fall back to Order, then SubOrder. For example, Order 2/SubOrder
        /// 0 comes before Order 2/SubOrder 1. A null other, or a null Text on workbins, throws.
        /// </summary>
        public int CompareTo(RequestedAction other)
        {
            if (Group == null)
            {
                if (Order == other.Order)
                {
                    if (Type == "workbin" && other.Type == "workbin")
                    {
                        return Text.CompareTo(other.Text);
                    }
                    return SubOrder.CompareTo(other.SubOrder);
                }
                return Order.CompareTo(other.Order);
            }
            if (Group == other.Group)
            {
                return GroupOrder.CompareTo(other.GroupOrder);
            }
            if (Order == other.Order)
            {
                return SubOrder.CompareTo(other.SubOrder);
            }
            return Order.CompareTo(other.Order);
        }

        #endregion
    }
}
