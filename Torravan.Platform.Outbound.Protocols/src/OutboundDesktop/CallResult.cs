/*
 * Enumerates call outcomes as named integer constants from 0 to 53, covering completed,
 * transferred, error, detection and SIT-prefixed results. The explicit values fix each member's
 * number whatever the declaration order, so code that casts integers to this enum keeps working if
 * members are moved.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public enum CallResult
	{
	  /// <summary>
	  /// Ok is 0, so a default-initialized CallResult reads as Ok.
	  /// </summary>
	  Ok = 0,
	  Transferred = 1,
	  Conferenced = 2,
	  GeneralError = 3,
	  SystemError = 4,
	  RemoteRelease = 5,
	  Busy = 6,
	  NoAnswer = 7,
	  SITDetected = 8,
	  AnsweringMachine = 9,
	  AllTrunksBusy = 10,
	  SITInvalidNum = 11,
	  SITVacant = 12,
	  SITOperIntercept = 13,
	  SITUnknown = 14,
	  SITNoCircuit = 15,
	  SITReorder = 16,
	  FaxDetected = 17,
	  QueueFull = 18,
	  Cleared = 19,
	  Overflowed = 20,
	  Abandoned = 21,
	  Redirected = 22,
	  Forwarded = 23,
	  Consult = 24,
	  Pickedup = 25,
	  Dropped = 26,
	  DroppedNoAnswer = 27,
	  Unknown = 28,
	  Covered = 29,
	  ConverseOn = 30,
	  Bridged = 31,
	  Silence = 32,
	  Answer = 33,
	  NuTone = 34,
	  NoDialTone = 35,
	  NoProgress = 36,
	  NoRingBack = 37,
	  NoEstablishedDetected = 38,
	  PagerDetected = 39,
	  WrongParty = 40,
	  DialError = 41,
	  CallDropError = 42,
	  SwitchError = 43,
	  NoFreePortError = 44,
	  TransferError = 45,
	  Stale = 46,
	  AgentCallBackError = 47,
	  GroupCallBackError = 48,
	  Deafened = 49,
	  Held = 50,
	  DoNotCall = 51,
	  CancelRecord = 52,
	  WrongNumber = 53,
	}
}
