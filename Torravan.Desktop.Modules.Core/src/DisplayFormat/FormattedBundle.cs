/*
 * Display-format object for bundles. The constructor takes its default format and option id from
 * CoreOptions.Default and creates a child logger. Key returns "Bundle".
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Exceptions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	class FormattedBundle : FormattedObject, IFormattedBundle
	{
	    public FormattedBundle(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
			DefaultOptionFormat = CoreOptions.Default.FormatBundleDefaultOptionFormat;
			OptionId = CoreOptions.Default.FormatBundle;
			this.log = log.CreateChildLogger("FormattedBundle");
		}

		public override string Key
		{
			get
			{
				return "Bundle";
			}
		}
	}
}
