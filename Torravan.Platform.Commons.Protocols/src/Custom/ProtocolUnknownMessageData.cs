/*
 * Represents a message as a flat set of named values: the indexer, Contains, Properties and the
 * reference methods all read and write the same _properties dictionary. The attribute metadata
 * given at construction is kept read-only. The lazy parser bound to this instance and the list of
 * custom packagers are exposed for codec code to use. The reference attribute name chooses which
 * property carries the reference, so RetrieveReference and UpdateReference do nothing useful when
 * that name is null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Permissions;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols.Custom
{
  /// <summary>
	/// Contains the data related to protocol unknown messages. You must use IMessageFactory.CreateProtocolUnknownMessage method
	/// to create `Torravan.Platform.Commons.Protocols`.ProtocolUnknownMessage objects, rather than using this class
	/// directly in your applications.
	/// </summary>
	[Serializable]
	sealed class ProtocolUnknownMessageData : ProtocolUnknownMessage, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable, IDataSupport
	{
        private readonly Hashtable _attrsInfo;
        private readonly string _referenceIdAttributeName;
        private readonly CodecLazyParser _lazyParser;
        private ArrayList _packagers;
        private readonly IDictionary _properties = new HybridDictionary();

		public ProtocolUnknownMessageData(int messageId, Hashtable attributes, string referenceIdAttributeName, ProtocolDescription description)
		{
            // A null attributes table becomes an empty one, so AttrsInfo is never null and every
            // name lookup in it simply yields null.
            _attrsInfo = attributes ?? new Hashtable();
            _referenceIdAttributeName = referenceIdAttributeName;
            Id = messageId;
            ProtocolDescription = description;
            _lazyParser = new CodecLazyParser(this);
		}

        #region IndexersOverride
        public override object this[string name]
        {
            get
            {
                // An absent name reads as null, so a missing property and one stored as null look
                // the same here; use Contains to tell them apart.
                if (_properties.Contains(name))
                {
                    return _properties[name];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _properties[name] = value;
            }
        }

        public override bool Contains(string name)
        {
            return _properties.Contains(name);
        }
        #endregion

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }

        #region IEndpointSupport Members

        Endpoint IEndpointSupport.Endpoint
        {
            get { return base.Endpoint; }
            set { base.Endpoint = value; }
        }

        #endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
            ProtocolId = prot_id;
		}

		#endregion

        #region IProtocolDescriptionSupport Members

        public void SetProtocolDescription(ProtocolDescription description)
        {
            ProtocolDescription = description;   
        }

        #endregion

		#region IReferenceable Members

		public object RetrieveReference()
		{
            if (string.IsNullOrEmpty(_referenceIdAttributeName))
			{
				return (null);
			}

            if (!_properties.Contains(_referenceIdAttributeName))
			{
				return (null);
			}

            return _properties[_referenceIdAttributeName];
		}

		public void UpdateReference(object reference)
		{
            // A null reference is ignored rather than stored, so any existing reference value
            // stays unchanged.
            if (reference == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_referenceIdAttributeName))
			{
				return;
			}

            // The reference must be a boxed int; any other type makes this cast throw
            // InvalidCastException before the property is written.
            _properties[_referenceIdAttributeName] = (int) reference;
		}

		#endregion
		#region IDataSupport Members

		public IDictionary Properties
		{
			get
			{
				return _properties;
			}
		}

        public IDictionary AttrsInfo
        {
            get { return _attrsInfo; }
		}

        public IList CustomPackagers
        {
            get
            {
                // The packager list is created on first access, so callers always get the same
                // non-null list, which starts out empty.
                if (_packagers == null)
                {
                    _packagers = new ArrayList();
                }

                return _packagers;
            }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return string.Empty;
        }

        public CodecLazyParser LazyParser
        {
            get { return _lazyParser; }
        }
        #endregion
	}
}
