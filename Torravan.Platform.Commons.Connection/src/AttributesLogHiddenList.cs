using System;
using System.Collections.Generic;

namespace Torravan.Platform.Commons.Connection
{
	/// <summary>
	/// Store attribute keys, that must be hidden in message logs. This class isn't thread-safe.
	/// AttributeList was renamed to AttributesLogHiddenList
	/// </summary>
	public class AttributesLogHiddenList
	{
		/// <summary>
		/// Map from message name to the attribute names hidden only in that message.
		/// </summary>
		private readonly Dictionary<string, HashSet<string>> _subscriptions = new Dictionary<string, HashSet<string>>();
		/// <summary>
		/// Attribute names hidden in every message, whatever the message name.
		/// </summary>
		private readonly HashSet<string> _commonSubscriptions = new HashSet<string>();
		private readonly object _syncObject = new object();

		/// <summary>
		/// Increased on every change, even when nothing was actually added or removed, so readers
		/// may see extra version steps.
		/// </summary>
		private int _version;

		/// <summary>
		/// Get current version number, that is incremended after any change in subscriptions
		/// </summary>
		public int Version { get { return _version; } }

		/// <summary>
		/// Adds the specified attribute for the concrete message.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <param name="attribute">The attribute.</param>
		public void AddAttribute(string messageName, string attribute)
		{
			HashSet<string> attributesList;
			lock (_syncObject)
			{
				attributesList = null;

				if (!_subscriptions.ContainsKey(messageName))
				{
					attributesList = new HashSet<string>();
					// A message entry is created on its first attribute, so no empty sets are
					// stored here.
					_subscriptions.Add(messageName, attributesList);
				}
				else
				{
					attributesList = _subscriptions[messageName];
				}

				attributesList.Add(attribute);
				_version++;
			}
		}

		/// <summary>
		/// Sets the specified attributes list for the concrete message.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <param name="attributes">The attribute.</param>
		public void SetAttributes(string messageName, HashSet<string> attributes)
		{
			HashSet<string> attributesList;
			lock (_syncObject)
			{
				attributesList = null;

				// An empty set removes the message entry entirely, keeping the rule that stored
				// sets are never empty.
				if (_subscriptions.ContainsKey(messageName))
				{
					_subscriptions.Remove(messageName);
				}

				if (attributes.Count > 0)
				{
					// The given set is copied, so later changes by the caller do not affect the
					// list.
					attributesList = new HashSet<string>(attributes);
					_subscriptions.Add(messageName, attributesList);
				}

				_version++;
			}
		}

		/// <summary>
		/// Adds the specified attribute for all messages.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public void AddAttribute(string attribute)
		{
			lock (_syncObject)
			{
				_commonSubscriptions.Add(attribute);
				_version++;
			}
		}

		/// <summary>
		/// Removes the specified attribute from concrete message subscriptions.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <param name="attribute">The attribute to remove.</param>
		/// <returns>true if attribute is removed from concrete message subscription list; otherwise false</returns>
		public bool RemoveAttribute(string messageName, string attribute)
		{
			lock (_syncObject)
			{
				if (!_subscriptions.ContainsKey(messageName))
				{
					return false;
				}

				HashSet<string> subscriptions = _subscriptions[messageName];
				var result = subscriptions.Remove(attribute);
				_version++;

				if (subscriptions.Count == 0)
				{
					// The result becomes whether the message entry was removed, which is true even
					// if the attribute itself was not in the set.
					return _subscriptions.Remove(messageName); // if every message subscription is empty then remove message subscption
				}

				return result;
			}
		}

		/// <summary>
		/// Removes the specified attribute from all message subscriptions.
		/// </summary>
		/// <param name="attribute">The attribute to remove.</param>
		/// <returns>true if attribute is removed from common subscription list; otherwise false</returns>
		public bool RemoveAttribute(string attribute)
		{
			bool result;
			lock (_syncObject)
			{
				_version++;
				result = _commonSubscriptions.Remove(attribute);
			}
			return result;
		}

		/// <summary>
		/// Removes all attribute subscriptions for this message.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <returns>true if message is removed from subscription list; otherwise false</returns>
		public bool RemoveMessage(string messageName)
		{
			lock (_syncObject)
			{
				if (String.IsNullOrEmpty(messageName))
				{
					return false;
				}
				_version++;
				return _subscriptions.Remove(messageName);
			}
		}

		/// <summary>
		/// Gets the subscriptions for concrete message.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <returns>List of subscribed attributes, that must be hidden; or null</returns>
		public HashSet<string> GetMessageSubscriptions(string messageName)
		{
			if (String.IsNullOrEmpty(messageName))
			{
				return null;
			}

			lock (_syncObject)
			{
				if (_subscriptions.ContainsKey(messageName))
				{
					// Returns the stored set itself, so callers that change it bypass the lock and
					// the version counter.
					return _subscriptions[messageName];
				}
			}
			return null;
		}

		/// <summary>
		/// Determines whether the specified attribute must be hidden in message with concrete name.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <param name="attribute">The attribute.</param>
		/// <returns>
		/// 	<c>true</c> if [is attribute hidden] [the specified message name]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAttributeHidden(string messageName, string attribute)
		{
			if (String.IsNullOrEmpty(attribute))
			{
				return false;
			}
			// The common set is read without the lock, so a concurrent add or remove can race with
			// this check.
			if (_commonSubscriptions.Contains(attribute))
			{
				return true;
			}
			// Common attributes match even without a message name; per-message attributes need
			// one.
			if (String.IsNullOrEmpty(messageName))
			{
				return false;
			}

			lock (_syncObject)
			{
				if (!_subscriptions.ContainsKey(messageName))
				{
					return false;
				}

				return _subscriptions[messageName].Contains(attribute);
			}
		}
	}
}
