/*
 * Converts ProcessingStatus values to and from their text form in the XML connection layer.
 * FromEnumToString writes a fixed phrase for each known member. DecodeFromConnection reads a
 * phrase back by case-insensitive comparison against the same texts. The two methods must
 * therefore carry identical strings for a value to round-trip, and anything unrecognised decodes
 * to ProcessingStatus.Unknown.
 */
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{
#region Enumerators

  class ProcessingStatusEnumCodec : XmlEnumCodec
  {
    /// <summary>
    /// The argument is unboxed straight to ProcessingStatus, so it must be a boxed
    /// ProcessingStatus.
    /// </summary>
    protected override string FromEnumToString(object customTypeObject)
    {
        ProcessingStatus val = ( ProcessingStatus ) customTypeObject;
        switch ( val ) {
          case ProcessingStatus.Unknown:
          {
            return @"initial";
          }
          case ProcessingStatus.Received:
          {
            return @"request received, processing started";
          }
          case ProcessingStatus.Timer:
          {
            return @"timer initialised";
          }
          case ProcessingStatus.Queued:
          {
            return @"submitted on VRP";
          }
          case ProcessingStatus.Distributed:
          {
            return @"distributed by Router";
          }
          case ProcessingStatus.SubmittedToAgent:
          {
            return @"submitted to Agent";
          }
          case ProcessingStatus.RejectedByAgent:
          {
            return @"rejected by Agent";
          }
          case ProcessingStatus.CanceledByAgent:
          {
            return @"canceled by Agent";
          }
          case ProcessingStatus.ProcessedByAgent:
          {
            return @"processed by Agent";
          }
          case ProcessingStatus.StatFinal:
          {
            return @"final state";
          }
          case ProcessingStatus.NotQueued:
          {
            return @"preparation for queueing, callback request (vurtual call) creation";
          }
          case ProcessingStatus.Error:
          {
            return @"error in processing";
          }
          case ProcessingStatus.Replaced:
          {
            return @"request has been replaced with another one for the same phone #";
          }
          case ProcessingStatus.AgentTransfer:
          {
            return @"not used, reserved for future";
          }
          case ProcessingStatus.EndTimeExpired:
          {
            return @"clbk processing time expired";
          }
        }
        // Values with no case fall back to the upper-cased enum text, for example a numeric value
        // 42 becomes "42". DecodeFromConnection does not recognise these and reads them back as
        // Unknown.
        return customTypeObject.ToString().ToUpper();
    }

    /// <summary>
    /// Each test uses string.Compare with ignoreCase true, so "FINAL STATE" and "final state" both
    /// give StatFinal.
    /// </summary>
    public override object DecodeFromConnection( object customObject, AttributeInfo ai )
    {
      string val = ( customObject as string );
      // A missing attribute or a non-string value arrives here as null and maps to Unknown, the
      // same result as the "initial" phrase.
      if ( val == null ) {
        return ProcessingStatus.Unknown;
      }
      // Comparisons are whole-string, so text with leading or trailing spaces matches nothing and
      // ends at the final Unknown.
      if ( string.Compare(val, "initial", true) == 0 ) {
        return ProcessingStatus.Unknown;
      }
      if ( string.Compare(val, "request received, processing started", true) == 0 ) {
        return ProcessingStatus.Received;
      }
      if ( string.Compare(val, "timer initialised", true) == 0 ) {
        return ProcessingStatus.Timer;
      }
      if ( string.Compare(val, "submitted on VRP", true) == 0 ) {
        return ProcessingStatus.Queued;
      }
      if ( string.Compare(val, "distributed by Router", true) == 0 ) {
        return ProcessingStatus.Distributed;
      }
      if ( string.Compare(val, "submitted to Agent", true) == 0 ) {
        return ProcessingStatus.SubmittedToAgent;
      }
      if ( string.Compare(val, "rejected by Agent", true) == 0 ) {
        return ProcessingStatus.RejectedByAgent;
      }
      if ( string.Compare(val, "canceled by Agent", true) == 0 ) {
        return ProcessingStatus.CanceledByAgent;
      }
      if ( string.Compare(val, "processed by Agent", true) == 0 ) {
        return ProcessingStatus.ProcessedByAgent;
      }
      if ( string.Compare(val, "final state", true) == 0 ) {
        return ProcessingStatus.StatFinal;
      }
      if ( string.Compare(val, "preparation for queueing, callback request (vurtual call) creation", true) == 0 ) {
        return ProcessingStatus.NotQueued;
      }
      if ( string.Compare(val, "error in processing", true) == 0 ) {
        return ProcessingStatus.Error;
      }
      if ( string.Compare(val, "request has been replaced with another one for the same phone #", true) == 0 ) {
        return ProcessingStatus.Replaced;
      }
      if ( string.Compare(val, "not used, reserved for future", true) == 0 ) {
        return ProcessingStatus.AgentTransfer;
      }
      if ( string.Compare(val, "clbk processing time expired", true) == 0 ) {
        return ProcessingStatus.EndTimeExpired;
      }
      // Unknown doubles as the result for unrecognised text, so callers cannot tell it apart from
      // a real "initial" status.
      return ProcessingStatus.Unknown;
    }

  }
#endregion //Enumerators
}
