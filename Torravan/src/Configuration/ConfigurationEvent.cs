/*
 * Holds an immutable key and configuration object, set directly or copied from a
 * ConfigurationEventArgs, and formats both in ToString.
 */
using System;
using System.Text;

namespace Torravan.Configuration
{

	[Obsolete]
	public class ConfigurationEvent
	{
		private readonly string m_key;
		private readonly object m_configuration;
		
		/// <summary>
		/// Reads args before delegating, so a null args throws NullReferenceException.
		/// </summary>
		public ConfigurationEvent( ConfigurationEventArgs args) : this (args.Key, args.Configuration) { }
		
		public ConfigurationEvent(String key, Object configuration)
		{
			m_key = key;
			m_configuration = configuration;
		}

		public string Key
		{
			get
			{
				return m_key;
			}
		}

		public object Configuration
		{
			get
			{
				return m_configuration;
			}
		}

		public override string ToString()
		{
			var result = new StringBuilder();

			// A null key or configuration is formatted as empty text.
			result.AppendFormat(" Key: {0} Configuration: {1}", m_key, m_configuration);

			return result.ToString();
		}
	}
}
