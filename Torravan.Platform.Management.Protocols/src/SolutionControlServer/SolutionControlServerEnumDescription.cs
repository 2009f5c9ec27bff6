/*
 * Maps a value of the Errors, ControlObjectType or AlarmStatus enum to a description string; every
 * branch, including unmatched types and values, returns the empty string.
 */
using System;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer {

	public class SolutionControlServerEnumDescription {
        public static string GetDescription(Type enumType, int value)
        {
	        // An exact type match; any other type falls through to the next check.
	        if (typeof(Errors).Equals(enumType))
	        {
	            // The int is cast to the enum and switched on its name. A value that matches no
	            // single member formats as something other than a case label, so it reaches
	            // default.
	            switch (((Errors)value).ToString())
	            {
	                case "Undefined":
	                    return "";
	                case "ApplicationNotStarted":
	                    return "";
	                case "ApplicationNotStopped":
	                    return "";
	                case "ApplicationNotReady":
	                    return "";
	                case "ApplicationAlreadyExists":
	                    return "";
	                case "ObjectNotFound":
	                    return "";
	                case "DeamonNotStarted":
	                    return "";
	                case "AlreadyInProgress":
	                    return "";
	                case "OperatingSystemError":
	                    return "";
	                case "UnableToExecute":
	                    return "";
	                case "InternalError":
	                    return "";
	                case "IncorrectClientCode":
	                    return "";
	                case "NotImplemented":
	                    return "";
	                case "HotBackupLimitations":
	                    return "";
	                case "ApplicationHostConflict":
	                    return "";
	                default:
	                    return "";
	            }
	        }

	        if (typeof(ControlObjectType).Equals(enumType))
	        {
	            switch (((ControlObjectType)value).ToString())
	            {
	                case "Unknown":
	                    return "";
	                case "Solution":
	                    return "";
	                case "Application":
	                    return "";
	                case "Host":
	                    return "";
	                case "AlarmCondition":
	                    return "";
	                default:
	                    return "";
	            }
	        }

	        if (typeof(AlarmStatus).Equals(enumType))
	        {
	            switch (((AlarmStatus)value).ToString())
	            {
	                case "Activated":
	                    return "";
	                case "Deactivated":
	                    return "";
	                default:
	                    return "";
	            }
	        }

            // Reached for any type other than the three enums above.
            return "";
	    }
	}
}
