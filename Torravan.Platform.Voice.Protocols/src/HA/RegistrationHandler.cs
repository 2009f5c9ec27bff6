/*
 * Keeps copies of subscription-style requests so they can be replayed on a new connection.
 * StoreRequest sorts each message into one of three kinds: DN requests (ids 3, 4 and 53),
 * input-mask and call-monitoring requests (type RequestSetInputMask, ids 167 and 168), and
 * location queries (ids 136 and 137 with a LocationInfoType of 2 to 5). Registering requests save
 * a clone into that kind's table, and cancelling ones remove the saved entry. SendStoredMessages
 * later sends every saved clone through a connection. All three tables are locked while they are
 * written or replayed.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Platform.Voice.Protocols.HA
{
	public class RegistrationHandler : AbstractLogEnabled, IDisposable
	{
		/// <summary>
		/// Cloned DN registrations keyed by the ThisDN string; a later registration for the same DN
		/// replaces the earlier one.
		/// </summary>
		private Hashtable dnRegistrations = new Hashtable();
		/// <summary>
		/// Location monitoring clones keyed by the Location string.
		/// </summary>
		private Hashtable locationRequests = new Hashtable();
		/// <summary>
		/// Input-mask and id 167 clones keyed by message id, so at most one of each is kept.
		/// </summary>
		private Hashtable otherRequests = new Hashtable();

		private const string LocationInfoType = "LocationInfoType";
		private const string Location = "Location";
		private const string ThisDn = "ThisDN";
		/// <summary>
		/// Accepted LocationInfoType values form the contiguous range 2 to 5, which IsLocation
		/// checks as a range.
		/// </summary>
		private const int MonitorLocation = 2;
		private const int CancelMonitorLocation = 3;
		private const int MonitorAllLocations = 4;
		private const int CancelMonitorAllLocations = 5;

		public const int ReferenceId = 2;
		/// <summary>
		/// Equal to int.MaxValue; written into every stored clone that implements IReferenceable.
		/// </summary>
		public const int SpecialReference = 2147483647;

		private bool disposing = false;

		/// <summary>
		/// IsAll always returns false, so in effect four checks decide.
		/// </summary>
		public bool IsRegistration(IMessage message)
		{
			return IsDnReg(message) || IsLocation(message) || IsAll(message) || IsInputMask(message) || IsCallMonitoring(message);
		}

		/// <summary>
		/// DN ids are checked first, then input mask and call monitoring, then location. Only a
		/// clone that was actually stored gets its reference replaced. Cancels and null keys store
		/// nothing, and the caller's own message keeps its reference.
		/// </summary>
		public void StoreRequest(IMessage message)
		{
			Commons.Protocols.IMessage stored = null;
			bool dnReg = IsDnReg(message);
			if (dnReg)
			{
				String dnKey = GetDnKey(message);
				stored = StoreDnReg(dnKey, message);
			}
			else if (IsAll(message) || IsInputMask(message) || IsCallMonitoring(message))
			{
				stored = StoreOther(message);
			}
			else if (IsLocation(message))
			{
				String locKey = GetLocationKey(message);
				stored = StoreLocation(locKey, message);
			}
			if(stored != null)
			{
				UpdateReference(stored);
			}
		}

		/// <summary>
		/// Replays DN registrations, then location requests, then the rest. Each table is locked
		/// only while its values are enumerated and sent, so a concurrent StoreRequest waits
		/// instead of changing it mid-enumeration.
		/// </summary>
		public void SendStoredMessages(IConnection conn)
		{
			IEnumerator enu;

			if (dnRegistrations.Count > 0)
			{
				Logger.Debug("(Re)registering DNs");
				lock(dnRegistrations)
				{
					enu = dnRegistrations.Values.GetEnumerator();
					WriteMessages(conn, enu);
				}
			}
			if (locationRequests.Count > 0)
			{
				Logger.Debug("(Re)registering 'query locations'");
				lock (locationRequests)
				{
					enu = locationRequests.Values.GetEnumerator();
					WriteMessages(conn, enu);
				}
			}
			if (otherRequests.Count > 0)
			{
				Logger.Debug("(Re)registering others...");
				lock (otherRequests)
				{
					enu = otherRequests.Values.GetEnumerator();
					WriteMessages(conn, enu);
				}
			}
		}

		/// <summary>
		/// Sends in Hashtable enumeration order, which is not insertion order.
		/// </summary>
		private static void WriteMessages(IConnection conn, IEnumerator messages)
		{
			while (messages.MoveNext())
			{
				Commons.Protocols.IMessage entry = (Commons.Protocols.IMessage) messages.Current;
				conn.MessagePackager.SendMessage(entry);
			}
		}

		private bool IsDnReg(IMessage message)
		{
			int messageId = message.Id;
			return  messageId == 3
				 || messageId == 4
				 || messageId == 53
				 ;
		}

		private bool IsCallMonitoring(IMessage message)
		{
			int messageId = message.Id;
			return  messageId == 167
				 || messageId == 168
				 ;
		}

		private bool IsInputMask(IMessage message)
		{
			return message is RequestSetInputMask;
		}

		/// <summary>
		/// Returns null when ThisDN is absent; StoreDnReg then ignores the message.
		/// </summary>
		private string GetDnKey(IMessage message)
		{
			return (string)message[ThisDn];
		}

		/// <summary>
		/// Id 3 stores or replaces the clone under the DN, and id 4 removes it. Any other id, such
		/// as 53, leaves the table unchanged, and only the id 3 path returns a clone.
		/// </summary>
		private IMessage StoreDnReg(string dn, IMessage message)
		{
			if (dn == null)
			{
				return null;
			}
			int ti = message.Id;
			if (ti == 3)
			{
				return StoreMessage(dnRegistrations, dn, message);
			}
			if (ti == 4)
			{
				lock (dnRegistrations)
				{
					if (dnRegistrations.Contains(dn))
					{
						dnRegistrations.Remove(dn);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Input mask and id 167 each overwrite their single slot. Id 168 removes the id 167 entry
		/// and returns null, so it is never replayed itself.
		/// </summary>
		private IMessage StoreOther(IMessage message)
		{
			int messageId = message.Id;
			if (messageId == RequestSetInputMask.MessageId || messageId == 167)
			{
				return StoreMessage(otherRequests, messageId, message);
			} 
			if (messageId == 168)
			{
				lock (otherRequests)
				{
					otherRequests.Remove(167);
				}
				return null;
			}
			return null;
		}

		private bool IsAll(IMessage message)
		{
			return false;
		}

		/// <summary>
		/// Needs id 136 or 137, LocationInfoType both declared by the type and present in the
		/// message, and a value from 2 to 5; for example 4 passes, 1 does not.
		/// </summary>
		private bool IsLocation(IMessage message)
		{
			int messageId = message.Id;
			if (messageId == 136 || messageId == 137)
			{
				if (((IDataSupport)message).Properties.Contains(LocationInfoType))
				{
					if (message.Contains(LocationInfoType))
					{
						TServer.LocationInfoType lt = (TServer.LocationInfoType)message[LocationInfoType];
						int ltype = (int)lt;
						return ltype >= MonitorLocation && ltype <= CancelMonitorAllLocations;
					}
				}
			}
			return false;
		}

		private string GetLocationKey(IMessage message)
		{
			return (string)message[Location];
		}

		/// <summary>
		/// Values 2 and 4 store under the Location string, and 3 and 5 remove it. Monitor-one and
		/// monitor-all share the same keys, so either cancel removes whatever is stored for that
		/// location.
		/// </summary>
		private IMessage StoreLocation(string locKey, IMessage message)
		{
			if (locKey == null)
			{
				return null;
			}
			int locationType = (int)message[LocationInfoType];
			switch (locationType)
			{
				case MonitorLocation:
				case MonitorAllLocations:
					return StoreMessage(locationRequests, locKey, message);
				case CancelMonitorLocation:
				case CancelMonitorAllLocations:
					lock (locationRequests)
					{
						if (locationRequests.Contains(locKey))
						{
							locationRequests.Remove(locKey);
						}
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// With a null key the clone is built and returned but kept in no table.
		/// </summary>
		private IMessage StoreMessage(Hashtable messageStorage, object key, IMessage message)
		{
			// storing a clone of the original message instead of storing original message already linked in chained messages
			IMessage clone = MessageCloner.Clone(new TServerInternalProtocolFactory(), message);
			if (key != null)
			{
				lock (messageStorage)
				{
					messageStorage[key] = clone;
				}
			}
			return clone;
		}

		/// <summary>
		/// Applied to the stored clone, so replayed copies carry SpecialReference instead of the
		/// client's reference.
		/// </summary>
		private void UpdateReference(Commons.Protocols.IMessage message)
		{
			if (message is IReferenceable)
			{
				IReferenceable rm = (IReferenceable)message;
				rm.UpdateReference(SpecialReference);
			}
		}

		/// <summary>
		/// The disposing flag makes a second call a no-op; the tables become null, so no other
		/// method may be called afterwards.
		/// </summary>
		public void Dispose()
		{
			if(!disposing)
			{
				disposing = true;
				dnRegistrations.Clear();
				dnRegistrations = null;
				locationRequests.Clear();
				locationRequests = null;
				otherRequests.Clear();
				otherRequests = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
