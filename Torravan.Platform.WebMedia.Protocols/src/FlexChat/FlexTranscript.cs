/*
 * Defines the chat transcript that EventStatus carries. It holds a start value, a session id, a
 * list of EventInfo entries, and two integer positions, LastPosition and SavedPosition. Instances
 * come from the Create overloads, which return a FlexTranscriptData. The EventInfoList is the
 * typed list that EventInfoListCodec fills when decoding.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    public abstract class FlexTranscript :
        AbstractMessageBase,
        IComplexClass
    {
        public const string MessageName = "FlexTranscript";
        #region Properties
        public abstract String StartAt { get; set; }
        public abstract String SessionId { get; set; }
        public abstract int LastPosition { get; set; }
        public abstract EventInfoList EventInfoList { get; set; }
        public abstract int SavedPosition { get; set; }
        #endregion

        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion

        #region Factory Methods
        internal FlexTranscript()
        {
        }

        /// <summary>
        /// Returns an instance with no fields set, ready to be filled through the properties or by
        /// a decoder.
        /// </summary>
        public static FlexTranscript Create()
        {
            return new FlexTranscriptData();
        }

        /// <summary>
        /// Leaves SavedPosition unset; the five-argument overload is the only factory that sets it.
        /// </summary>
        public static FlexTranscript Create(
            String startAt,
                  String sessionId,
                  int lastPosition,
                  EventInfoList eventInfoList)
        {
            // The list reference is passed through as given. It is not copied or checked for null
            // here.
            return new FlexTranscriptData(
                startAt,
                        sessionId,
                        lastPosition,
                        eventInfoList);
        }

        public static FlexTranscript Create(
            String startAt,
                  String sessionId,
                  int lastPosition,
                  EventInfoList eventInfoList,
                  int savedPosition)
        {
            return new FlexTranscriptData(
                startAt,
                        sessionId,
                        lastPosition,
                        eventInfoList,
                        savedPosition);
        }

        #endregion
        #region IMessage Members

        public String Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// Passes true for both hide and truncate to the abstract formatter.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
