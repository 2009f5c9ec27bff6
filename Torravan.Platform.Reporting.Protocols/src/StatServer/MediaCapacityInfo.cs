using System;
using System.Text;
using System.Xml.XPath;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	/// <summary>
	/// Media capacity information received from Stat Server.
	/// </summary>
	[Serializable]
	public class MediaCapacityInfo : IPrintable, IXmlSerializable
	{
		private string mediaType;
		/// <summary>
		/// Each number is nullable, so a value missing from the server stays null and is not
		/// treated as zero.
		/// </summary>
		private Int32? nCurrentInteractions;
		private Int32? nMaxInteractions;
		private Int32? nCurrentMargin;
		private Int32? tmServer;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal MediaCapacityInfo()
		{
		}

		/// <summary>
		/// [Retrieved from Stat Server].
		/// <p>
		/// Property Type: <c>string</c>
		/// </p>
		/// </summary>
		[XmlSerializable]
		public string MediaType { get { return mediaType; } internal set { mediaType = value; } }

		/// <summary>
		/// [Retrieved from Stat Server].
		/// <p>
		/// Property Type: <c>Int32?</c>
		/// </p>
		/// </summary>
		[XmlSerializable]
		public Int32? CurrentInteractionsCount { get { return nCurrentInteractions; } internal set { nCurrentInteractions = value; } }

		/// <summary>
		/// [Retrieved from Stat Server].
		/// <p>
		/// Property Type: <c>Int32?</c>
		/// </p>
		/// </summary>
		[XmlSerializable]
		public Int32? MaxInteractionsCount { get { return nMaxInteractions; } internal set { nMaxInteractions = value; } }

		/// <summary>
		/// [Retrieved from Stat Server].
		/// <p>
		/// Property Type: <c>Int32?</c>
		/// </p>
		/// </summary>
		[XmlSerializable]
		public Int32? CurrentMarginCount { get { return nCurrentMargin; } internal set { nCurrentMargin = value; } }

		/// <summary>
		/// [Retrieved from Stat Server].
		/// <p>
		/// Property Type: <c>Int32?</c>
		/// </p>
		/// </summary>
		[XmlSerializable]
		public Int32? Timestamp { get { return tmServer; } internal set { tmServer = value; } }

		public string GetLogType() { return "MediaCapacityInfo"; }

		/// <summary>
		/// Appends the log value.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="customTypeObject">The custom type object.</param>
		/// <param name="ident">The indent.</param>
		/// <param name="truncate">The truncate flag.</param>
		/// <param name="hide">The hide flag.</param>
		public void AppendLogValue(StringBuilder buffer, object customTypeObject, int ident, bool truncate, bool hide)
		{
			StringBuilder sbIndent = new StringBuilder(32);
			for (int i = 0; i < ident; i++)
			{
				sbIndent.Append('\t');
			}

			var val = (MediaCapacityInfo)customTypeObject;

			// Null values print as empty text after the equals sign.
			buffer.Append(sbIndent).Append("MediaType = " + val.MediaType + "\n");
			buffer.Append(sbIndent).Append("CurrentInteractions = " + val.CurrentInteractionsCount + "\n");
			buffer.Append(sbIndent).Append("MaxInteractions = " + val.MaxInteractionsCount + "\n");
			buffer.Append(sbIndent).Append("CurrentMargin = " + val.CurrentMarginCount + "\n");
			buffer.Append(sbIndent).Append("TimeServer = " + val.Timestamp + "\n");
		}

		public override int GetHashCode()
		{
			// Null fields are skipped, so a null field and a zero field hash alike. Equals still
			// tells them apart.
			int hash = typeof(MediaCapacityInfo).GetHashCode();
			if (MediaType != null)
				hash ^= MediaType.GetHashCode();
			if (CurrentInteractionsCount.HasValue)
				hash ^= CurrentInteractionsCount.GetHashCode();
			if (MaxInteractionsCount.HasValue)
				hash ^= MaxInteractionsCount.GetHashCode();
			if (CurrentMarginCount.HasValue)
				hash ^= CurrentMarginCount.GetHashCode();
			if (Timestamp.HasValue)
				hash ^= Timestamp.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		public override bool Equals(object obj)
		{
			if (obj is MediaCapacityInfo)
			{
				// check if references are the same.
				if (base.Equals(obj)) return true;

				var o = (MediaCapacityInfo)obj;
				// The fields are compared one by one, and the first mismatch returns false.
				if (!ObjectComparer.Equals(MediaType, o.MediaType)) return false;
				if (!ObjectComparer.Equals(CurrentInteractionsCount, o.CurrentInteractionsCount)) return false;
				if (!ObjectComparer.Equals(MaxInteractionsCount, o.MaxInteractionsCount)) return false;
				if (!ObjectComparer.Equals(CurrentMarginCount, o.CurrentMarginCount)) return false;
				if (!ObjectComparer.Equals(Timestamp, o.Timestamp)) return false;
				
				return true;
			}
			return false;
		}
	}
}
