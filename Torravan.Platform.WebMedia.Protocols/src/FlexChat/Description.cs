/*
 * Defines the abstract error description, made of an ErrorId and a Text, that EventStatus carries.
 * FlexChatProtocol's registration handler uses its Text as the failure message. The static Create
 * overloads are the public way to get an instance, and each returns a DescriptionData. Access by
 * name goes through the abstract indexer and Contains.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    [Serializable]
    public abstract class Description :
        AbstractMessageBase,
        IComplexClass
    {
        public const string MessageName = "Description";
        #region Properties
        public abstract String ErrorId { get; set; }
        public abstract String Text { get; set; }
        #endregion

        #region Implemented Interfaces
        public abstract object this[String name] { get; set; }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        #endregion

        #region Factory Methods
        /// <summary>
        /// Internal, so concrete subclasses can exist only in this assembly, such as the
        /// DescriptionData returned by Create.
        /// </summary>
        internal Description()
        {
        }

        public static Description Create()
        {
            return new DescriptionData();
        }

        public static Description Create(
            String errorId,
                  String text)
        {
            return new DescriptionData(
                errorId,
                        text);
        }

        public static Description Create(
            String errorId)
        {
            // Sets only errorId, so Text keeps whatever default the data class gives it.
            return new DescriptionData(
                errorId);
        }

        #endregion
        #region IMessage Members

        public String Name
        {
            get { return MessageName; }
        }

        /// <summary>
        /// Passes true for both hide and truncate, so plain ToString always goes through the
        /// abstract formatter with both flags set.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
