/*
 * Display-format object for labels, keyed "Label". Unlike its sibling classes, it sets neither
 * DefaultOptionFormat nor OptionId and only creates a child logger.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Exceptions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	class FormattedDisplayLabel : FormattedObject, IFormattedDisplayLabel
	{
		public FormattedDisplayLabel(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
		    this.log = log.CreateChildLogger("FormattedDisplayLabel");
		}

		public override string Key
		{
			get
			{
				return "Label";
			}
		}
	}
}
