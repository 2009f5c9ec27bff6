/*
 * Keeps a two-level map from message id to attribute id to delivery mode, and hands itself to a
 * connection context under a fixed key so other code can find it there. Adding an attribute that a
 * message already has replaces its earlier mode. Removal works per attribute or per whole message,
 * and the indexer returns the live inner map, or null for an unknown message.
 */
namespace Torravan.Platform.Commons.Connection
{
	using Configuration;
	using System.Collections.Generic;


	/// <summary>
	/// Holds, per message id, the attributes subscribed to and how each of them is to be delivered.
	/// Use <see cref="ApplyToContext(ConnectionContext)"/> to register the list within a connection context.
	/// </summary>
	public class AttributeSubscriptionList
	{
		public const string SubscriptionListKey = "attribute_subscription_list";

		/// <summary>
		/// Passes this instance to the context under SubscriptionListKey.
		/// </summary>
		public void ApplyToContext(ConnectionContext ctx)
		{
			ctx.SetAttribute(SubscriptionListKey, this);
		}

		public enum AttributeSubscriptionType
		{
			Unpacked = 0,
			Raw = 1
		};

		private readonly Dictionary<int, Dictionary<string, AttributeSubscriptionType>> _subscriptions =
			new Dictionary<int, Dictionary<string, AttributeSubscriptionType>>();

		public bool Contains(int messageId, string attrId)
		{
			return _subscriptions.ContainsKey(messageId) && _subscriptions[messageId].ContainsKey(attrId);
		}

		public void AddAttribute(int messageId, string attributeId)
		{
			AddAttribute(messageId, attributeId, AttributeSubscriptionType.Unpacked);
		}

		/// <summary>
		/// Null or empty attribute ids are silently ignored. An existing entry is removed before
		/// Add so that a repeated id updates its mode instead of making Dictionary.Add throw.
		/// </summary>
		public void AddAttribute(int messageId, string attributeId, AttributeSubscriptionType subscriptionType)
		{
			if (string.IsNullOrEmpty(attributeId))
			{
				return;
			}
			if (_subscriptions.ContainsKey(messageId))
			{
				if (_subscriptions[messageId].ContainsKey(attributeId))
				{
					_subscriptions[messageId].Remove(attributeId);
				}
				_subscriptions[messageId].Add(attributeId, subscriptionType);
			}
			else
			{
				// The first attribute for a message creates that message's inner map.
				_subscriptions.Add(messageId,
				                   new Dictionary<string, AttributeSubscriptionType>());
				_subscriptions[messageId].Add(attributeId, subscriptionType);
			}
		}

		/// <summary>
		/// Removing the last attribute of a message leaves an empty inner map behind; only
		/// RemoveWholeMessage drops the message id itself.
		/// </summary>
		public void RemoveAttribute(int messageId, string attrId)
		{
			if (_subscriptions.ContainsKey(messageId) && _subscriptions[messageId].ContainsKey(attrId))
			{
				_subscriptions[messageId].Remove(attrId);
			}
		}

		public void RemoveWholeMessage(int messageId)
		{
			if (_subscriptions.ContainsKey(messageId))
			{
				_subscriptions.Remove(messageId);
			}
		}

		/// <summary>
		/// Returns the stored inner dictionary itself, so a caller that edits it changes the
		/// subscriptions directly.
		/// </summary>
		public Dictionary<string, AttributeSubscriptionType> this[int messageId]
		{
			get { return _subscriptions.ContainsKey(messageId) ? _subscriptions[messageId] : null; }
		}
	}
}
