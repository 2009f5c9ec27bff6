/*
 * Base command element for contact-history steps. It keeps the Unity container, the contact
 * handling service and a logger named for this class, and its Execute does nothing but return
 * false, so subclasses override it. The string constants are available to subclasses, and a nested
 * comparer orders interaction objects by their contact index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;


namespace Torravan.Desktop.Modules.Contacts
{
    internal class HistoricUCSCommand : IElementOfCommand
    {
        /// <summary>
        /// Constant keys whose values match their own names, shared by subclasses.
        /// </summary>
        protected const string MediaTypeId = "MediaTypeId";
        protected const string ContactId = "ContactId";
        protected const string StartDate = "StartDate";
        protected const string ThreadId = "ThreadId";
        protected const string Status = "Status";
        protected const string TypeId = "TypeId";
        protected const string SubTypeId = "SubtypeId";

        /// <summary>
        /// Further constant names that subclasses can compare against.
        /// </summary>
        protected const string OutboundAcknowledgement = "OutboundAcknowledgement";
        protected const string OutboundRedirect = "OutboundRedirect";
        protected const string OutboundAutoResponse = "OutboundAutoResponse";
        protected const string OutboundNotification = "OutboundNotification";
        protected const string InboundCollaborationReply = "InboundCollaborationReply";
        protected const string Inbound = "Inbound";
        protected const string InboundNew = "InboundNew";

        protected readonly IUnityContainer container;
        protected readonly IContactHandling contactHandling;
        protected ILogger log;

        #region IElementOfCommand Support

        public HistoricUCSCommand(IUnityContainer container, IContactHandling contactHandling)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            this.contactHandling = contactHandling;
            // The logger resolved from the container is replaced by a child logger named after
            // this class, so the resolve must come first.
            log = log.CreateChildLogger("HistoricUCSCommand");
        }

        // IElementOfCommand

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // False is the base result; subclasses override Execute to do their work.
            return false;
        }

        protected class IWInteractionComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // An argument that is null or is not an IIWInteraction sorts first; x is checked
                // before y, so when neither qualifies the result is -1.
                var iWInteractionX = x as IIWInteraction;
                var iWInteractionY = y as IIWInteraction;
                if (iWInteractionX == null) return -1;
                if (iWInteractionY == null) return 1;
                // Otherwise the contact indexes decide, for example 3 against 7 gives a negative
                // value.
                return iWInteractionX.contactIndex.CompareTo(iWInteractionY.contactIndex);
            }
        }

        #endregion
    }
}
