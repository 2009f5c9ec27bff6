/*
 * Turns an enum type and an integer into a readable English description for four protocol enums:
 * Errors, GroupCampaignStatus, DialMode and OptimizationMethod. Each branch casts the integer to
 * the matching enum, switches on the member name produced by ToString, and returns a fixed phrase.
 * Any unmatched type or value yields an empty string. EventErrorData reaches it through
 * GetEnumDescription.
 */
using System;
namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
  /// <summary>
   /// Describes Enums
   /// </summary>
   public class OutboundServerEnumDescription
	{
      /// <summary>
      /// Gets a description for the Enum.
      /// </summary>
      /// <param name="enumType">Type of enum</param>
      /// <param name="value">Value to describe</param>
      /// <returns>Description</returns>
	   public static string GetDescription(Type enumType, int value)
	   { 
         // Only the exact Errors type matches this branch; other types fall through to the later
         // checks.
         if (typeof(Errors).Equals(enumType))
         {
            // Casting an int never fails, but an undefined value makes ToString return its digits,
            // which match no case. Example: 3 gives "CampaignNotFound" and the campaign-not-found
            // sentence, while 99 gives "99" and the default empty string.
            switch (((Errors)value).ToString())
            {
               case "NoError":
                    return "No error";
               // RegistrationError and ServerConnectionError return an empty string, the same
               // result as an undefined value.
               case "RegistrationError":
                   return "";
               case "ServerConnectionError":
                    return "";
               case "CampaignNotFound":
                    return "The specified campaign cannot be found.";
               case "CampaignNotLoaded":
                    return "The specified campaign has not been loaded.";
               case "CampaignAlreadyLoaded":
                    return "The specified campaign is already loaded.";
               case "CampaignNotStarted":
                    return "The specified campaign has not been started.";
               case "CampaignAlreadyStarted":
                    return "The specified campaign is already started.";
               case "GroupNotFound":
            	    return "The specified group has not been found.";
               case "CampaignGroupNotFound":
            	    return "Campaign group has not been found.";
               case "InvalidParameter":
            	    return "The request contains an invalid parameter.";
               case "InvalidCampaignMode":
            	    return "The specified campaign mode is invalid.";
               case "InvalidCampaignSchedule":
            	    return "The campaign schedule is invalid.";
               case "CampaignScheduleNotFound":
            	    return "The campaign schedule cannot be foud.";
               case "InvalidCampaignScheduleMode":
            	    return "The campaign schedule mode is invalid";
               case "LicenseViolation":
            	    return "There has been a license violation";
               // These two members return their internal labels rather than sentences.
               case "WrongConfiguration":
            	    return "ErrorWrongConfiguration";
               case "PartOfSequence":
            	    return "ErrorPartOfSequence";
               default:
                    return "";
            }
         }
         // Covers all six defined statuses, 0 through 5.
         if (typeof(GroupCampaignStatus).Equals(enumType))
         {
            switch (((GroupCampaignStatus)value).ToString())
            {
               case "NotLoaded":
                    return "The campaign is not loaded";
               case "WaitingUnload":
                    return "The campaign is waiting for unload";
               case "UnloadInProgress":
                    return "The campaign unload is in progress";
               case "InActive":
                    return "The campaign is inactive";
               case "Active":
                    return "The campaign is active";
               case "Running":
                    return "The campaign is running";
               default:
                    return "";
            }
         }
         // Covers all twelve dial modes, including NoDialMode at 0.
         if (typeof(DialMode).Equals(enumType))
         {
            switch (((DialMode)value).ToString())
            {
               case "NoDialMode":
                    return "No dial mode";
               case "Predict":
                    return "Predict dialing mode";
               case "Progress":
                    return "Progress dialing mode";
               case "Preview":
                    return "Preview dialing mode";
               case "ProgressAndSeize":
                    return "Progress and seize dialing mode";
               case "PredictAndSeize":
            	    return "Predict and seize dialing mode";
               case "Power":
            	    return "Power dialing mode";
               case "PowerAndSeize":
            	    return "Power and seize dialing mode";
               case "PushPreview":
            	    return "Push Preview dialing mode";
               case "ProgressGVP":
            	    return "Progress GVP dialing mode";
               case "PredictGVP":
            	    return "Predict GVP dialing mode";
               case "PowerGVP":
            	    return "Power GVP dialing mode";
               default:
                    return "";
            }
         }
         // Covers all six optimization methods, 0 through 5.
         if (typeof(OptimizationMethod).Equals(enumType))
         {
            switch (((OptimizationMethod)value).ToString())
            {
               case "NoOptimizationMethod":
                    return "No optimization method";
               case "BusyFactor":
                    return "Busy factor optimization method";
               case "OverdialRate":
                    return "Overdial rate optimization method";
               case "WaitTime":
                    return "Wait time optimization method";
               case "DistributionTime":
            	    return "Distribution Time optimization method";
               case "MaximumGain":
            	    return "Maximum Gain optimization method";
               default:
                    return "";
            }
         }

         // Any other enum type, or a null Type, ends here with an empty string.
         return "";
      }
	}
}
