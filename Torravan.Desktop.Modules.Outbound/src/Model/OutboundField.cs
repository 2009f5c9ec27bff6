/*
 * Plain data holder that pairs a configuration field with its attribute name, display name,
 * display type, read-only and display flags, and extra settings.
 */
using System.Collections.Generic;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Outbound.Model
{
	public class OutboundField
	{
		public CfgField cfgField;

		public string sendAttributeName = "";

		public string displayName = "";

		public string displayType = "";

		public bool isReadonly;

		public bool isDisplayedField;

		public Dictionary<string, object> advancedConfig;
	}
}
