/*
 * Maps callback enum values to fixed human-readable text for display and logging. GetDescription
 * compares the requested Type against the two callback enums it knows, casts the integer to that
 * enum and switches on the member name. Any unmatched type or value yields an empty string rather
 * than an exception.
 */
using System;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{

  // ------------------------------------------------------------
  // Enums
  // ------------------------------------------------------------
  /// <summary>
  /// Provides text descriptions of the callback enum values
  /// </summary>
  public class CallbackEnumDescription
  {
    /// <summary>
    /// Matching is by enum member name, so a value with no named member (for example 99 cast to
    /// ProcessingStatus) turns into the digits "99", matches no case and falls through to the empty
    /// string.
    /// </summary>
    public static string GetDescription( Type enumType, int value ) {
    if (typeof(ProcessingStatus).Equals(enumType)) {
          
        // Switching on ToString() ties each case label to the member's declared name, so renaming
        // an enum member silently drops its description.
        switch( ((ProcessingStatus)value).ToString() ) {
          
          case "Unknown":
          {
            return @"initial";
          }
          case "Received":
          {
            return @"request received, processing started";
          }
          case "Timer":
          {
            return @"timer initialized";
          }
          case "Queued":
          {
            return @"submitted on VRP";
          }
          case "Distributed":
          {
            return @"distributed by Router";
          }
          case "SubmittedToAgent":
          {
            return @"submitted to Agent";
          }
          case "RejectedByAgent":
          {
            return @"rejected by Agent";
          }
          case "CanceledByAgent":
          {
            return @"canceled by Agent";
          }
          case "ProcessedByAgent":
          {
            return @"processed by Agent";
          }
          case "StatFinal":
          {
            return @"final state";
          }
          case "NotQueued":
          {
            return @"preparation for queuing, callback request (virtual call) creation";
          }
          case "Error":
          {
            return @"error in processing";
          }
          case "Replaced":
          {
            return @"request has been replaced with another one for the same phone #";
          }
          case "AgentTransfer":
          {
            return @"not used, reserved for future";
          }
          case "EndTimeExpired":
          {
            return @"callback processing time expired";
          }
          
          
        }
        // Reached for ProcessingStatus values that have no named member.
        return "";
    }
    
    // Every MediaType branch returns an empty string, so callers get the same result as for an
    // unknown type.
    if (typeof(MediaType).Equals(enumType)) {
          
        switch( ((MediaType)value).ToString() ) {
          
          case "Voice":
          {
            return "";
          }
          case "VoiceOverIp":
          {
            return "";
          }
          
          
        }
        return "";
    }
    
    // Types other than ProcessingStatus and MediaType end here.
    return "";
    }
  }
}
