/*
 * Connects EventInfo lists to the shared XML list codec. It supplies the empty list and the blank
 * item objects the base codec fills, the keys used to find an existing list, and the name used in
 * logs.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.WebMedia.Protocols.FlexChat;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    internal class EventInfoListCodec : XmlComplexTypeListCodec
    {
        private const string EventListId = "EventInfoList";
        #region Overriden Methods

        /// <summary>
        /// Returns a fresh, empty EventInfo for each list item, which the base codec then fills.
        /// </summary>
        protected override IComplexClass CreateComplexType(Object state, string attributeId)
        {
            return EventInfo.Create();
        }

        protected override IList CreateList(Object state, string attributeId)
        {
            return new EventInfoList();
        }

        protected override IList GetList(Object state, string attributeId)
        {
            // Tries three keys in a fixed order and returns the first non-null list: the fixed
            // "EventInfoList" id, then the caller's attributeId, then "event". If none of them has
            // a list, the result is null.
            return (base.GetList(state, EventListId) ?? base.GetList(state, attributeId)) ?? base.GetList(state, "event");
        }

        public override String GetLogType()
        {
            return EventListId;
        }
        #endregion
    }
}
