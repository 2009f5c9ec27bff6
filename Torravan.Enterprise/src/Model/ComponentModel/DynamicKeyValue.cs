namespace Torravan.Enterprise.Model.ComponentModel
{
	using System;
	using Torravan.Enterprise.Commons;

	/// <summary>
	/// The DynamicKeyValue class represents a dictionary of key/value pair items.
	/// </summary>
	/// <remarks>
	/// The purpose of this class is to create an associative list of collections with flag features.
	/// In order to retrieve a specific item from the dictionary list you must specify the type using the Key property.
	/// </remarks>	
	[Serializable]
	public class DynamicKeyValue : IDynamicAttribute
	{
		private readonly string m_key;
		private bool m_isReadOnly;
		private object m_value;
		private string m_ContentType;
		private string m_ContentTypeVersion;
		/// <summary>
		/// -1 is the value used when no expiry is given. Nothing in this class reads it or enforces
		/// it.
		/// </summary>
		private long m_expiresAt = -1L;

		public DynamicKeyValue(string key)
			: this(key, null)
		{
		}

		public DynamicKeyValue(string key, object data)
			: this(key, data, false)
		{
		}

		public DynamicKeyValue(string key, object data, bool readOnly)
			: this(key, data, readOnly, -1L)
		{
		}

		public DynamicKeyValue(string key, object data, bool readOnly, long expire)
		{
			m_key = key;
			// Value is set before ReadOnly, so the initial data is stored even when readOnly is
			// true. Setting ReadOnly first would leave Value null.
			Value = data;
			ReadOnly = readOnly;
			ExpiresAt = expire;
		}

		#region Properties

		public string Key
		{
			get { return m_key; }
		}

		/// <summary>
		/// The ReadOnly property is used to mark an item in the list as Read only;
		/// thus, the Value cannot be changed until it's set to False.
		/// </summary>
		/// <seealso cref="Value"/>
		public bool ReadOnly
		{
			get { return m_isReadOnly; }
			set { m_isReadOnly = value; }
		}

		public long ExpiresAt
		{
			get { return m_expiresAt; }
			set { m_expiresAt = value; }
		}

		public object Value
		{
			get { return m_value; }
			set
			{
				// A write to a read-only item is dropped silently, without an exception.
				if (m_isReadOnly)
					return;

				m_value = value;
			}
		}

		public string ContentType
		{
			get { return m_ContentType; }
			set { m_ContentType = value; }
		}

		public string ContentTypeVersion
		{
			get { return m_ContentTypeVersion; }
			set { m_ContentTypeVersion = value; }
		}
		#endregion

		#region Implemented Methods

		public IDynamicAttribute ShallowCopy()
		{
			// The copy shares the same Value object with the original. Only the key, flags, expiry
			// and content-type fields are duplicated.
			return (IDynamicAttribute)MemberwiseClone();
		}

		public IDynamicAttribute DeepCopy()
		{
			throw new NotImplementedException("Operation not implemented");
		}
		#endregion
	}
}
