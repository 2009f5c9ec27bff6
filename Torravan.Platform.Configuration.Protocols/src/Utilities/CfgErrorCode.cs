/*
 * Carries a configuration error as three enum fields (error type, object type and object property)
 * and renders them as readable text.
 */
using System.Linq;
using System.Text;

using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.Utilities
{
    public struct CfgErrorCode
    {
        public CfgErrorType ErrorType;

        public CfgObjectType ObjectType;

        public CfgObjectProperty ObjectProperty;

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            // GetType().Name gives the struct's own name, so the output is "CfgErrorCode:"
            // followed by one tab-indented "Field: value" line per field.
            result.Append(this.GetType().Name.ToString());
            result.Append(":\n");
            result.AppendFormat("\tErrorType: {0}\n", ErrorType.ToString());
            result.AppendFormat("\tObjectType: {0}\n", ObjectType.ToString());
            result.AppendFormat("\tObjectProperty: {0}\n", ObjectProperty.ToString());
            return result.ToString();
        }
    }
}
