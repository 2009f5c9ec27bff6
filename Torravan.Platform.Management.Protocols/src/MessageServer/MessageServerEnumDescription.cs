/*
 * Maps an enum value to a text description in one static method. It finds the enum by comparing
 * enumType against six known types, casts the integer to that enum and switches on the member name
 * that ToString gives. Names with no case, and types outside the chain, take the default branches.
 */
using System;

namespace Torravan.Platform.Management.Protocols.MessageServer
{
    public class MessageServerEnumDescription
    {
        /// <summary>
        /// value is cast without a range check, so an integer with no named member gives a numeric
        /// string from ToString and lands in the default branch.
        /// </summary>
        public static string GetDescription(Type enumType, int value)
        {
            if (typeof(LogLevel).Equals(enumType))
            {
                switch (((LogLevel)value).ToString())
                {
                case "Unknown":
					return "";
                case "Debug":
					return "";
                case "Info":
					return "";
                case "Interaction":
					return "";
                case "Error":
					return "";
                case "Alarm":
					return "";
                default:
                    return "";
                }
            }
            else if (typeof(KeyFlags).Equals(enumType))
            {
                // Matching is on the whole ToString result, so a value that ToString renders as
                // several comma-separated names, as it does for a [Flags] enum combination,
                // matches no case.
                switch (((KeyFlags)value).ToString())
                {
                case "None":
					return "No fields used in key";
                case "Integer":
					return "Integer field used in key";
                case "UnsignedLong":
					return "Unsigned long field used in key";
                case "String":
					return "String field used in key";
                default:
                    return "";
                }
            }
            else if (typeof(LogDataFormat).Equals(enumType))
            {
                switch (((LogDataFormat)value).ToString())
                {
                case "Hex":
					return "";
                case "String":
					return "";
                case "LogAttributes":
					return "";
                case "TEvent":
					return "";
                case "TMessage":
					return "";
                default:
                    return "";
                }
            }
            else if (typeof(MessageTypes).Equals(enumType))
            {
                switch (((MessageTypes)value).ToString())
                {
                case "RequestConnect":
					return "";
                case "RequestSubscribeAll":
					return "";
                case "RequestSubscribeType":
					return "";
                case "RequestSubscribeTypeKey":
					return "";
                case "RequestSubscribeKey":
					return "";
                case "RequestSubscribeQuery":
					return "";
                case "RequestUnsubscribeAll":
					return "";
                case "RequestUnsubscribeType":
					return "";
                case "RequestUnsubscribeKey":
					return "";
                case "RequestLogMessage":
					return "";
                case "EventConnected":
					return "";
                case "EventDisconnected":
					return "";
                case "EventServerConnectionException":
					return "";
                default:
                    return "";
                }
            }
            else if (typeof(LogCategory).Equals(enumType))
            {
                switch (((LogCategory)value).ToString())
                {
                case "Default":
					return "";
                case "Application":
					return "";
                case "Alarm":
					return "";
                case "Audit":
					return "";
                default:
                    return "";
                }
            }
            else if (typeof(MessagePriority).Equals(enumType))
            {
                switch (((MessagePriority)value).ToString())
                {
                case "NoPriority":
					return "";
                case "High":
					return "";
                case "Normal":
					return "";
                case "Low":
					return "";
                default:
                    return "";
                }
            }
            // Reached only when enumType is none of the six types, including a null enumType,
            // since typeof(...).Equals(null) is false.
            return "";
        }
    }
}
