/*
 * Display-format object for cases. The constructor takes its default format and option id from
 * CoreOptions.Default and creates a child logger. Key returns "Case".
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Enterprise.Exceptions;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	class FormattedCase : FormattedObject, IFormattedCase
	{
	    public FormattedCase(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
        {
			DefaultOptionFormat = CoreOptions.Default.FormatCaseDefaultOptionFormat;
			OptionId = CoreOptions.Default.FormatCase;
            this.log = log.CreateChildLogger("FormattedCase");
		}

		/// <summary>
		/// Key values are shared across classes: "Interaction" is returned by three of them, and
		/// "Party" by two.
		/// </summary>
		public override string Key
		{
			get
			{
				return "Case";
			}
		}
    }
}
