using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{
	/// <summary>
	/// Result entry of a callback history search.
	/// </summary>
	[Serializable]
	public abstract class SearchResult : AbstractMessageBase, IComplexClass
	{
		/// <summary>
		///  Returns a new instance of SearchResult.
		/// </summary>
		/// <returns> A empty instance of SearchResult. </returns>
		public static SearchResult Create()
		{
			// Returns the concrete data class; every field starts unset.
			return new SearchResultData();
		}
		
		/// <summary>
		///  Creates a new SearchResult instance.
		/// </summary>
		/// <returns> An initialized Event instance for using on the server side. </returns>
		public static SearchResult Create(String requestId, String contact, MediaType mediaType,  Boolean done, String startTime, String endTime, String status, KeyValueCollection userData)
		{
			// The argument order must match the SearchResultData constructor, since several
			// parameters share the String type.
			return new SearchResultData(requestId, contact, mediaType, done, startTime, endTime, status, userData);
		}
		/// <summary>
		///  The constructor is reserved for internal usage only.
		/// </summary>
		internal SearchResult()
			: base()
		{
		}

			/// <summary>
			/// Name of the message class
			/// </summary>
			public const string MessageName = "SearchResult";


			/// <summary>
			/// Identifier of the client request.
			/// </summary>
			public abstract String RequestId { get; set; }
			/// <summary>
			/// Phone Number of the customer, maybe not in E.164 (Telephony) or User ID (IM)
			/// </summary>
			public abstract String Contact { get; set; }
			/// <summary>
			/// Media Type of the request (voice or VoIP)
			/// </summary>
			public abstract MediaType MediaType { get; set; }
			/// <summary>
			/// Whether we reach the end of the history or not
			/// </summary>
			public abstract Boolean Done { get; set; }
			/// <summary>
			/// Start Time in the resulting history sheet, date and time when request was created, in IS08601 format with millisecond precision.
			/// </summary>
			public abstract String StartTime { get; set; }
			/// <summary>
			/// End Time in the resulting history sheet, date and time when request was created, in IS08601 format with millisecond precision
			/// </summary>
			public abstract String EndTime { get; set; }
			/// <summary>
			/// Status of the request
			/// </summary>
			public abstract String Status { get; set; }
			/// <summary>
			/// Callback history information pulled from the HTML Post Data
			/// </summary>
			public abstract KeyValueCollection UserData { get; set; }




		/// <summary>
		/// Allows access to the protocol fields using the indexer notation.
		/// </summary>
		/// <param name="name">Field name</param>
		/// <returns>Field value</returns>
		/// <exception cref="KeyNotFoundException" >If there is no field in the message. Use the contains() method to check out beforehand.</exception>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Clients should call this method to be sure that the message attribute
		/// exists before retrieving a value.
		/// </summary>
		/// <returns>
		///   <b>True</b>, if the attribute is present in the message.
		///   <b>False</b> if the attribute is not present.
		/// </returns>
		public abstract bool Contains(string name);

		#region ToString {{

		/// <summary>
		/// Converts the message to a string.
		/// </summary>
		/// <param name="hide">Excludes the security information, such as password, from the returned string.</param>
		/// <param name="truncate">Compactly converts the message to string, with a single space instead of tab symbol, space symbols, and the <CODE>newline</CODE> character.
		/// </param>
		/// <returns>The message in a single line of text.</returns>
		/// <remarks>The returned string also includes the message header information, message-specific attributes, one length information
		/// for each of all message type.
		/// </remarks>
		public abstract string ToString(bool hide, bool truncate);


		#endregion ToString }}
		#region CompexClass Members
		/// <summary>
		/// Message name
		/// </summary>
		public string Name
		{
			get
			{
				// Always the constant class name, used when this entry is nested inside another
				// message.
				return MessageName;
			}
		}

		#endregion IComplexClass
		#region Object
		/// <summary>
		/// Object method overriding
		/// </summary>
		/// <returns> String object </returns>
		public override string ToString()
		{
			// The parameterless form hides security data and prints on a single line.
			return ToString(true, true);
		}
		#endregion
	}
}
