/*
 * Exposes the broadcasting settings through a static Default instance, which stays null until
 * CreateInstance runs and is replaced by each later call.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Broadcasting
{
	public class BroadcastingOptions : Options
	{
		public static BroadcastingOptions Default { get; private set; }

		private BroadcastingOptions(IConfigManager configManager) : base(configManager) { }

		public static void CreateInstance(IConfigManager theConfigManager)
		{
			Default = new BroadcastingOptions(theConfigManager);
		}

		public string[] BroadcastingDN
		{
			get
			{
				// Passes null as the fallback; the manager reads the entries as DN@Switch.
				return this.configManager.GetValueAsStringArray("broadcast.dn", null);
			}
		}
	}
}
