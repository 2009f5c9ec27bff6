/*
 * Maps Errors codes to human-readable text for message descriptions; any other enum type, or an
 * Errors value without a case, yields an empty string.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
    public class EmailEnumDescription
    {
        public static string GetDescription(Type enumType, int value)
        {
            #region Error

            if (typeof(Errors).Equals(enumType))
            {
                // The int is cast back to Errors, so for example (int)Errors.Timeout selects the
                // Timeout case and returns the no-response text.
                switch ((Errors)value)
                {
                            case Errors.Success: 
                                return "E-mail Server Java accepts the request."; 
                            case Errors.Timeout: 
                                return "No response from E-mail Server Java"; 
                            case Errors.ConnectionClosed: 
                                return "Lost or unestablished connection to E-mail Server Java"; 
                            case Errors.OperationFailure: 
                                return "Request failed."; 
                            case Errors.InternalFailure: 
                                return "Internal error."; 
                            case Errors.ConnectionFailure: 
                                return "Connection failure"; 
                }
                // Reached for an Errors value not listed above.
                return "";
            }
            #endregion
            return "";
        }
    }
}
