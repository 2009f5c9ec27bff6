/*
 * Event data carrying a key and a configuration object, both fixed at construction and exposed
 * read-only; ConfigurationEvent can be built from it.
 */
using System;

namespace Torravan.Configuration 
{
	[Obsolete]
	public class ConfigurationEventArgs : EventArgs 
	{
		private readonly string m_key;
		private readonly Object m_configuration;
		
		public ConfigurationEventArgs( String key, Object configuration)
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
	}
}
