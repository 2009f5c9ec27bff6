namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    using System;
    using System.Runtime.Serialization;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    /// <summary>
    /// Indicates that an AS or SCS request failed. This provides more
    /// information, when available, than only the reference ID.
    /// </summary>
    [Serializable]
    sealed partial class EventErrorData : EventError, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
    {
        #region Serialization

        /// <summary>
        /// Deserialization constructor; the parser and packagers start out null.
        /// </summary>
        protected EventErrorData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the lazy parser of this message, creating it on first use
        /// </summary>
        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
        {
            // Double-checked creation: the second check under the lock keeps two callers from each
            // creating a parser.
            get
            {
                if (lazyParser != null)
                {
                    return lazyParser;
                }
                lock (this)
                {
                    if (lazyParser != null)
                    {
                        return lazyParser;
                    }
                    lazyParser = new CodecLazyParser(this);
                }
                return lazyParser;
            }
        }

        /// <summary>
        /// Forces every pending attribute into the properties dictionary before the fields are
        /// written, because the parser itself is not serialized.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            CodecLazyParser lazyParser = this.lazyParser;
            if (lazyParser != null)
            {
                lazyParser.ParseAll();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has lazy actions
        /// in parsing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has lazy actions in parsing; otherwise, <c>false</c>.
        /// </value>
        bool ILazyParsingActionAvailabilitySupport.HasLazyActions
        {
            get
            {
                return lazyParser != null && lazyParser.HasActions;
            }
        }

        /// <summary>
        /// Returns description for any defined enumerations
        /// </summary>
        /// <param name="enumType">Type of enumeration</param>
        /// <param name="val">Value of enumeration</param>
        public string GetEnumDescription(Type enumType, int val)
        {
            return SolutionControlServerEnumDescription.GetDescription(enumType, val);
        }
        #endregion

        #region Constructors

        public EventErrorData()
        { }

        /// <summary>
        /// The reference id is not a parameter here; it is set later through UpdateReference or the
        /// ReferenceId property.
        /// </summary>
        public EventErrorData(int client, Errors errorCode, ControlObjectType controlObjectType, int controlObjectId, string description): this()
        {
			properties["Client"] = client;
			properties["ErrorCode"] = errorCode;
			properties["ControlObjectType"] = controlObjectType;
			properties["ControlObjectId"] = controlObjectId;
			properties["Description"] = description;
        }
        #endregion
    }
}
