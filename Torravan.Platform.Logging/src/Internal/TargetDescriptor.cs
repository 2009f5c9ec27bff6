/*
 * Describes a target to build: its type, fixed at construction, a verbosity that may be changed
 * later, and a dictionary of extra string settings.
 */
using System.Collections.Generic;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal
{
    internal class TargetDescriptor
    {
        private readonly TargetType targetType;
        private VerboseLevel supportedVerboseLevel;
        /// <summary>
        /// Exposed directly rather than copied, so callers add entries such as the file path in
        /// place, as the object initializer in Helpers.CreateOutputDescriptorFromString does.
        /// </summary>
        private readonly Dictionary<string, string> additionalInfo = new Dictionary<string, string>();

        public TargetDescriptor(TargetType targetType, VerboseLevel supportedVerboseLevel)
        {
            this.targetType = targetType;
            this.supportedVerboseLevel = supportedVerboseLevel;
        }

        public TargetType TargetType
        {
            get { return targetType; }
        }

        public Dictionary<string, string> AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
        }

        public VerboseLevel SupportedVerboseLevel
        {
            get { return supportedVerboseLevel; }
            set { supportedVerboseLevel = value; }
        }
    }
}
