namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    using System;
    using System.Runtime.Serialization;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    /// <summary>
    /// Describes the status of an alarm — whether the alarm is active or
    /// has been cleared. In addition, provides text information about the
    /// alarm.
    /// </summary>
    [Serializable]
    sealed partial class EventAlarmInfoData : EventAlarmInfo, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
    {
        #region Serialization

        /// <summary>
        /// Deserialization constructor; it adds nothing beyond the base state because the parser
        /// and packagers are not serialized.
        /// </summary>
        protected EventAlarmInfoData(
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
            // Double-checked creation: the unlocked read is cheap once the parser exists, and the
            // second check under the lock makes sure racing callers get a single parser instance.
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
        /// Runs before the fields are written, so any attributes still held only in encoded form
        /// are parsed into the properties dictionary first; the parser itself is not serialized.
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
                // With no parser, nothing can be waiting to be parsed, so the answer is false
                // without creating one.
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

        public EventAlarmInfoData()
        { }

        /// <summary>
        /// Fills every public field except XkvData, which this constructor does not set.
        /// </summary>
        public EventAlarmInfoData(ControlObjectType controlObjectType, int controlObjectId, int alarmConditionId, int activationTime, int expirationTimeout, string description, AlarmDescription alarmDescription, int controlStatus): this()
        {
			properties["ControlObjectType"] = controlObjectType;
			properties["ControlObjectId"] = controlObjectId;
			properties["AlarmConditionId"] = alarmConditionId;
			properties["ActivationTime"] = activationTime;
			properties["ExpirationTimeout"] = expirationTimeout;
			properties["Description"] = description;
			properties["AlarmDescription"] = alarmDescription;
			properties["ControlStatus"] = controlStatus;
        }
        #endregion
    }
}
