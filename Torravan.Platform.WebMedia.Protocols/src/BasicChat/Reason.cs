using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Xml;

using Torravan.Platform.WebMedia.Protocols.BasicChat;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{	
    /// <summary>
    /// Holds a numeric code and a text. Only ReasonData instances are created, through Create.
    /// </summary>
    [Serializable]
    public abstract class Reason : AbstractMessageBase, IComplexClass
    {
        /// <summary>
        /// Internal constructor 
        /// </summary>
        internal Reason(){ }

        /// <summary>
        /// Factory method that creates new instance of class Reason
        /// </summary>
        public static Reason Create()
        {
            return new ReasonData();
        }

        /// <summary>
        /// Factory method that creates new instance of class Reason
        /// </summary>
        /// <param name="code"></param>
        /// <param name="text"></param>
        public static Reason Create(int code, String text)
        {
            return new ReasonData(code, text);
        }

        /// <summary>
        /// Factory method that creates new instance of class Reason
        /// </summary>
        public static Reason Create(int code)
        {
            return new ReasonData(code);
        }
        /// <summary>
        /// Message name
        /// </summary>
        new public const String MessageName = "Reason";

        /// <summary>
        /// The class name ("Reason").
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }

        #region Abstracts

        /// <summary>
        /// Get/set the value for the code attribute
        /// <para>This sample code in C# shows how to set the code attribute:-</para>
        /// <code>
        ///Reason.Code = 10;
        /// </code>
        /// </summary>
        /// <returns></returns>
        public abstract int Code
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set the value for the text attribute
        /// <para>This sample code in C# shows how to set the text attribute:-</para>
        /// <code>
        ///Reason.Text = "Some text";
        /// </code>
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

        /// <summary>
        /// Tells whether the named attribute is present. The indexer reads and writes values by
        /// that same name.
        /// </summary>
        public abstract Boolean Contains(String name);
        public abstract String ToString(Boolean hide, Boolean truncate);
        /// <summary>
        /// The plain ToString passes true for both hide and truncate, so the log form may hide or
        /// shorten values.
        /// </summary>
        public override String ToString()
        {
            return ToString(true, true);
        }
        #endregion
    }
}
