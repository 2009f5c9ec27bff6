using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Platform.Commons.Protocols;

using System.Runtime.Serialization;
using MediaType = Torravan.Enterprise.Model.Protocol.MediaType;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Monitor Information
    /// </summary>
    [Serializable]
    public class MonitorInfo : ISupervisorInfo, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorInfo"/> class.
        /// </summary>
        /// <param name="id">The monitored object identifier.</param>
        /// <param name="monitorEvent">The monitored object event.</param>
        /// <param name="monitorMode">The monitored object mode.</param>
        /// <param name="media">The media.</param>
        public MonitorInfo(string id, SupervisorObjectType monitorEvent, SupervisorStateType monitorMode, MediaType media)
        {
            // The monitorEvent argument is stored as MonitorObject and monitorMode as
            // MonitorState.
            MonitorObject = monitorEvent;
            MonitorState = monitorMode;
            Id = id;
            Media = media;
        }

        /// <summary>
        /// Precise constructor used by the remoting and web service technology.
        /// </summary>
        /// <param name="info">Serialized information for constructor.</param>
        /// <param name="context">Unused context.</param>
        protected MonitorInfo(SerializationInfo info, StreamingContext context)
        {
            // With a null info every property keeps its default: null Id and zero enums.
            if (info != null)
            {
                // Enums are read back as integers, so the stored values must fit Int32 (UInt32 for
                // Media), and renumbering an enum changes how existing serialized data is read.
                MonitorObject = (SupervisorObjectType)info.GetInt32("MonitorObject");
                // MonitorState is stored under the key "MonitorMode"; this key must match the one
                // GetObjectData writes.
                MonitorState = (SupervisorStateType)info.GetInt32("MonitorMode");
                Id = info.GetString("Id");
                // Media is read as UInt32, so the value written for it must convert to an unsigned
                // 32-bit integer.
                Media = (MediaType)info.GetUInt32("Media");
            }
        }

        /// <summary>
        /// Gets the monitored object event.
        /// </summary>
        /// <value>The monitored object event.</value>
        public SupervisorObjectType MonitorObject { get; private set; }

        /// <summary>
        /// Gets the monitored object mode.
        /// </summary>
        /// <value>The monitored object mode.</value>
        public SupervisorStateType MonitorState { get; private set; }

        /// <summary>
        /// Gets the monitored object identifier.
        /// </summary>
        /// <value>The monitored object identifier.</value>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the media.
        /// </summary>
        /// <value>
        /// The media.
        /// </value>
        public MediaType Media { get; private set; }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The serialization information to populate.</param>
        /// <param name="context">Unused context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                // The key names here must stay in step with those read by the serialization
                // constructor; a renamed key makes deserialization fail to find it.
                info.AddValue("MonitorObject", MonitorObject);
                info.AddValue("MonitorMode", MonitorState);
                info.AddValue("Id", Id);
                info.AddValue("Media", Media);
            }
        }
    }
}
