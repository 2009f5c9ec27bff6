/*
 * Holds the forward result for one action code: its name, the work mode to request, and the
 * payload placed in either Reasons or Extensions.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Identity;

namespace Torravan.Desktop.Modules.Core.Model.Agents.ActionCode
{
    internal class ActionCodeUtil: IActionCodeUtil
    {
        protected WorkMode agentWorkModeValue;
        protected KeyValueCollection reasons;
        protected KeyValueCollection extensions;

        public KeyValueCollection Reasons
        {
            get { return reasons; }
            set { reasons = value; }
        }


        public KeyValueCollection Extensions
        {
            get { return extensions; }
            set { extensions = value; }
        }


        public WorkMode WorkMode
        {
            get { return agentWorkModeValue; }
            set { agentWorkModeValue = value; }
        }

        /// <summary>
        /// Set to "" by the manager when the code is not found.
        /// </summary>
        public string Name { get; set; }
    }
}
