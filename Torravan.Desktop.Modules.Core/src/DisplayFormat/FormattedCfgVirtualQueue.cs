/*
 * Keeps a virtual queue's Number, Alias and Location and turns them into display text through the
 * FormattedObject base, using the default template and option id set in the constructor. The
 * static constructor reads the tenant name once per process from the configuration service.
 * DictionaryValue passes that tenant name, with Key, Number and Location, to the base dictionary
 * lookup. FormattedString falls back to the bare Number when the object has no Id or the base
 * formatting gives nothing.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    /// <summary>
    /// Format Template for VirtualQueue
    /// </summary>
    class FormattedCfgVirtualQueue : FormattedObject, IFormattedCfgVirtualQueue
    {
        /// <summary>
        /// Shared by every instance. It is filled once by the static constructor and read by
        /// DictionaryValue on each call.
        /// </summary>
        private static string workingTenantName = null;

        private string annexValue = null;

        /// <summary>
        /// Runs once, before the type is first used. The null check always passes here, because
        /// nothing assigns the field before this point.
        /// </summary>
        static FormattedCfgVirtualQueue()
        {
            if (workingTenantName == null)
            {
                IConfigurationService configService = ContainerAccessPoint.Container.Resolve<IConfigurationService>();

                workingTenantName = configService.WorkingTenantName;
            }
        }

        public FormattedCfgVirtualQueue(IConfigManager configManager, ILogger log)
            : base(configManager)
        {
            // Each $VirtualQueue.X$ token pairs Key with a property of this class, so renaming Key
            // or a property means editing this string too.
            DefaultOptionFormat = "$VirtualQueue.AnnexValue$|$VirtualQueue.DictionaryValue$|$VirtualQueue.Alias$|$VirtualQueue.Number$@$VirtualQueue.Location$";
            OptionId = CoreOptions.Default.FormatVirtualQueue;

            this.log = log.CreateChildLogger("FormattedCfgVirtualQueue");
        }

        /// <summary>
        /// Resolves an IFormattedCfgVirtualQueue and copies only the format
        /// settings, Number, Alias and Location. AnnexValue is not carried over.
        /// </summary>
        public IFormattedObject Clone()
        {
            // The copy comes from the container rather than from new, so its constructor
            // dependencies are supplied. The interface casts reach the format settings on the
            // resolved object.
            IFormattedCfgVirtualQueue obj = ContainerAccessPoint.Container.Resolve<IFormattedCfgVirtualQueue>();
            ((IFormattedObject)obj).DefaultOptionFormat = this.DefaultOptionFormat;
            ((IFormattedObject)obj).OptionId = this.OptionId;

            obj.Number = this.Number;
            obj.Alias = this.Alias;
            obj.Location = this.Location;
            return obj;
        }

        #region Properties

        public string Number { get; set; }
        public string Alias { get; set; }
        public string Location { get; set; }

        #endregion

        #region IFormattedObject Members

        public override string Key
        {
            get { return "VirtualQueue"; }
        }

        public override string FormattedString
        {
            get
            {
                // Without an Id the base formatter is skipped. For example, Number "5001" with no
                // Id shows "5001", and a null Number returns null.
                if (string.IsNullOrEmpty(this.Id))
                {
                    return this.Number;
                }

                string formattedText = base.FormattedString;

                // A null or empty base result also falls back to Number, so a formatting failure
                // still shows the queue number.
                if (string.IsNullOrEmpty(formattedText))
                {
                    return this.Number;
                }

                return formattedText;
            }
        }

        #endregion

        public string DictionaryValue
        {
            get
            {
                // The lookup uses the tenant name captured by the static constructor, not a fresh
                // read from the configuration service.
                return base.GetCustomDictionaryValue(this.Key, Number, workingTenantName, this.Location);
            }
        }

        public string AnnexValue
        {
            get
            {
                // Never returns null. An unset value, or a null assigned through the setter, reads
                // as an empty string.
                if (this.annexValue != null)
                {
                    return this.annexValue;
                }

                return string.Empty;
            }
            set { this.annexValue = value; }
        }
    }
}
