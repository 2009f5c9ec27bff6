/*
 * Declares the abstract message shapes that describe a data stream and the protocol it is carried
 * by; a DataStreamInfo holds a DataProtocolInfo in its ProtocolInfo property. Callers obtain
 * instances only through the static Create overloads, which return the concrete
 * DataProtocolInfoData and DataStreamInfoData types. Both classes expose typed properties, a
 * name-keyed indexer and Contains. Their parameterless ToString delegates to ToString(hide,
 * truncate) with both flags set.
 */
using System;
using System.Xml.XPath;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream
{
	#region Generated code
	#region DataProtocolInfo
	[Serializable]
	public abstract class DataProtocolInfo : AbstractMessageBase, IComplexClass
	{
		#region Constants
		/// <summary>
		/// Returned by the Name property, so every instance reports this fixed name whatever its
		/// contents.
		/// </summary>
		public const string MessageName = "DataProtocolInfo";
		#endregion


		#region Simple properties.
		public abstract int VersionMajor { get; set; }
		public abstract int VersionMinor { get; set; }
		public abstract string DataStreamProtocolName { get; set; }
		public abstract string ProtocolDatasourceType { get; set; }
		public abstract KeyValueCollection Options { get; set; }
        #endregion  Simple properties.

		#region Indexer
		/// <summary>
		/// Gives name-based access to the same fields as the typed properties, for code that
		/// handles messages generically.
		/// </summary>
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		/// <summary>
		/// The constructor is internal, so code outside this assembly cannot subclass the type and
		/// has to use Create.
		/// </summary>
		internal DataProtocolInfo()
		{
		}
		#endregion

		#region Factory Methods
		public static DataProtocolInfo Create()
		{
			return new DataProtocolInfoData();
		}

		/// <summary>
		/// This is the only overload that sets Options; the four-argument form below leaves Options
		/// to the data class.
		/// </summary>
		public static DataProtocolInfo Create(int versionMajor, int versionMinor, string dataStreamProtocolName, string protocolDatasourceType, KeyValueCollection options)
		{
			return new DataProtocolInfoData(versionMajor, versionMinor, dataStreamProtocolName, protocolDatasourceType, options);
		}

		public static DataProtocolInfo Create(int versionMajor, int versionMinor, string dataStreamProtocolName, string protocolDatasourceType)
		{
			return new DataProtocolInfoData(versionMajor, versionMinor, dataStreamProtocolName, protocolDatasourceType);
		}
		#endregion
        #region Message Overrides
        /// <summary>
        /// Both flags are true, so the default text form is produced with hiding and truncation on.
        /// </summary>
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion DataProtocolInfo

	#region DataStreamInfo
	[Serializable]
	public abstract class DataStreamInfo : AbstractMessageBase, IComplexClass
	{
		#region Constants
		public const string MessageName = "DataStreamInfo";
		#endregion


		#region Simple properties.
		public abstract DataStreamType DataStreamType { get; set; }
		public abstract string DatasourceName { get; set; }
		public abstract string DataconsumerUrl { get; set; }
		/// <summary>
		/// Holds a nested DataProtocolInfo, so protocol version, name and options travel inside the
		/// stream description.
		/// </summary>
		public abstract DataProtocolInfo ProtocolInfo { get; set; }                  

		#endregion  Simple properties.

		#region Indexer
		public abstract object this[string name] { get; set; }
		#endregion

		#region Public methods.

		public abstract bool Contains(string name);

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public abstract string ToString(bool hide, bool truncate);
		#endregion Public Methods

		#region Internal methods.
		internal DataStreamInfo()
		{
		}
		#endregion

		#region Factory Methods
		public static DataStreamInfo Create()
		{
			return new DataStreamInfoData();
		}

		/// <summary>
		/// Sets all four fields. The overload below leaves out dataconsumerUrl, so that field keeps
		/// whatever default the data class gives it.
		/// </summary>
		public static DataStreamInfo Create(DataStreamType dataStreamType, string datasourceName, string dataconsumerUrl, DataProtocolInfo protocolInfo)
		{
			return new DataStreamInfoData(dataStreamType, datasourceName, dataconsumerUrl, protocolInfo);
		}

		public static DataStreamInfo Create(DataStreamType dataStreamType, string datasourceName, DataProtocolInfo protocolInfo)
		{
			return new DataStreamInfoData(dataStreamType, datasourceName, protocolInfo);
		}
		#endregion
        #region Message Overrides
        public override string ToString()
		{
			return ToString(true, true);
		}
		#endregion

	}
	#endregion DataStreamInfo

	#endregion Generated code
}
