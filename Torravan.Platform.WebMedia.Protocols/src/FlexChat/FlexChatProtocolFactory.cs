/*
 * Creates FlexChat message objects from numeric ids and resolves ids to message names and tag
 * names. Ids 0 to 3 are requests and id 4 is the only event. Each lookup tries the event switch
 * before the request switch, and an id that neither switch knows throws ArgumentException. A
 * static TwoDirMap, filled once in the static constructor, translates between the same ids and
 * their tag names in both directions.
 */
using System;
using System.IO;

using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
	/// <summary>
	/// Protocol provides message and enums factory
	/// </summary>
	public class FlexChatProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
	{
		#region IMessageFactory Members

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescription; }
		}

		public string ProtocolVersion
		{
			get { return "7.6.000"; }
		}

		public object ProtocolData
		{
			get { return protocolData; }
			set { protocolData = value; }
		}

		private static TwoDirMap tags;

		internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription( "WebMedia", "FlexChat" );

		protected virtual IMessage CreateRequest( int id )
		{
			switch( id )
			{
				case 0:
				{
					return Requests.RequestLogin.Create();
				}

				case 1:
				{
					return Requests.RequestJoin.Create();
				}

				case 2:
				{
					return Requests.RequestRefresh.Create();
				}

				case 3:
				{
					return Requests.RequestLogout.Create();
				}

				default:
				{
					return null;
				}
			}
		}

		protected virtual IMessage CreateEvent( int id )
		{
			switch( id )
			{
				case 4:
				{
					return Events.EventStatus.Create();
				}

				default:
				{
					return null;
				}
			}
		}

		protected virtual string GetEventMessageName( int id )
		{
			switch( id )
			{
				case 4:
				{
					return "EventStatus";
				}

				default:
				{
					return "";
				}
			}
		}

		protected virtual string GetRequestMessageName( int id )
		{
			switch( id )
			{
				case 0:
				{
					return "RequestLogin";
				}

				case 1:
				{
					return "RequestJoin";
				}

				case 2:
				{
					return "RequestRefresh";
				}

				case 3:
				{
					return "RequestLogout";
				}

				default:
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Event names come first; an id the event switch does not know falls to its default, and
		/// the lookup moves on to requests. For example, id 2 goes on to "RequestRefresh", and id 9
		/// throws.
		/// </summary>
		public string GetMessageName( int id )
		{
			string name = GetEventMessageName( id );
			if ( name != String.Empty )
				return name;

			name = GetRequestMessageName( id );
			if ( name == null || name == String.Empty )
				throw new ArgumentException( "Protocol doesn't support message #" + id.ToString() );

			return name;
		}

		public IMessage CreateMessage( int id )
		{
			IMessage msg = CreateEvent( id );
			if ( msg != null )
				return msg;

			msg = CreateRequest( id );
			if ( msg != null )
				return msg;

			throw new ArgumentException( "Protocol doesn't support message #" + id.ToString() );
		}

		/// <summary>
		/// The name only decides which switch is tried first: a name starting with "Event" tries
		/// events, and any other name tries requests. A mismatch still succeeds: (4,
		/// "RequestLogin") finds no request 4, falls back to CreateMessage(4) and yields
		/// EventStatus. StartsWith here is case-sensitive and culture-sensitive.
		/// </summary>
		public IMessage CreateMessage( int id, string name )
		{
			if ( name == null || name == String.Empty )
				return CreateMessage( id );

			IMessage msg = null;

			if ( name.StartsWith( "Event" ) )
				msg = CreateEvent( id );
			else
				msg = CreateRequest( id );
			if ( msg == null )
				msg = CreateMessage( id );

			if ( msg == null )
				throw new ArgumentException( "Protocol doesn't support message #" + id.ToString() );

			return msg;
		}

		#endregion

		#region Public interface

		/// <summary>
		/// Expects a tag registered in the static constructor, matched exactly; for example,
		/// "eventStatus" gives 4.
		/// </summary>
		public static int GetMessageId( string tagName )
		{
			return ( int ) tags.GetKey( tagName );
		}

		/// <summary>
		/// Returns null for an id with no registered tag, because Hashtable yields null for a
		/// missing key.
		/// </summary>
		public static string GetTagName( int id )
		{
			return ( string ) tags.GetValue( id );
		}

		#endregion

		static FlexChatProtocolFactory()
		{
			tags = new TwoDirMap();
			tags.Add( 0, "requestLogin" );
			tags.Add( 1, "requestJoin" );
			tags.Add( 2, "requestRefresh" );
			tags.Add( 3, "requestLogout" );
			tags.Add( 4, "eventStatus" );
		}

		#region ProtocolData

		private object protocolData = null;
		#endregion
	}

	/// <summary>
	/// Helper protocol used to access internal constructors
	/// </summary>
	internal class FlexChatInternalProtocolFactory : FlexChatProtocolFactory
	{
		/// <summary>
		/// Every override only forwards to the base, so this subclass creates and names messages
		/// exactly as its parent does.
		/// </summary>
		protected override IMessage CreateRequest( int id )
		{
			return base.CreateRequest( id );
		}

		protected override IMessage CreateEvent( int id )
		{
			return base.CreateEvent( id );
		}

		protected override string GetEventMessageName( int id )
		{
			return base.GetEventMessageName( id );
		}

		protected override string GetRequestMessageName( int id )
		{
			return base.GetRequestMessageName( id );
		}
	}

}
