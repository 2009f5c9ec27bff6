using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Xml;

using Torravan.Platform.WebMedia.Protocols.BasicChat;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{	
    /// <summary>
    /// Holds a descriptive text, read for example when a registration error is reported. Only
    /// DescriptionData is created, through Create.
    /// </summary>
    [Serializable]
    public abstract class Description : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal Description(){ }

        /// <summary>
        /// Factory method that creates new instance of class Description
        /// </summary>
        public static Description Create()
        {
            return new DescriptionData();
        }

        /// <summary>
        /// Factory method that creates new instance of class Description
        /// </summary>
        public static Description Create(String text)
        {
            return new DescriptionData(text);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "Description";

        /// <summary>
        /// The class name ("Description").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the text attribute
        /// </summary>
        /// <returns></returns>
        public abstract String Text
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the specified attribute
        /// </summary>
        public abstract Object this[String name]
        {
            get;
            set;
        }

        public abstract Boolean Contains(String name);
        public abstract String ToString(Boolean hide, Boolean truncate);
        /// <summary>
        /// The plain ToString passes true for both hide and truncate.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
