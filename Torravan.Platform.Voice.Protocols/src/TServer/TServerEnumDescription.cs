/*
 * Maps a raw integer of one of the protocol's enum types to a readable text. GetDescription
 * receives the enum's Type and the number. It tests that Type against each supported enum in a
 * fixed chain of exact type comparisons, casts the number to the enum that matches, and switches
 * on the member name that ToString gives back to pick a fixed string. Every branch returns, so the
 * first type that matches decides the result. An unsupported type, an undefined value or a name
 * with no case all end in an empty string, and nothing is kept between calls.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Holds only the static lookup and has no fields, so an instance carries no data and callers
	/// go through the type name. To give a member of a supported enum its text, add a case inside
	/// that enum's block whose label is spelled exactly like the member's name, since the label is
	/// the only link between the two.
	/// </summary>
	public class TServerEnumDescription
	{
		/// <summary>
		/// Returns a description for the given enum type and raw value, never null, because every
		/// path ends in a string literal. Trace: with enumType typeof(Errors) and the value of
		/// Errors.TERR_TIMEOUT, the first test matches, ToString yields "TERR_TIMEOUT" and the
		/// method returns "Timeout expired". With a type none of the tests name, or a null
		/// enumType, every test is false and the closing return gives "". The value is never
		/// range-checked, so out-of-range input can't throw here; it only yields an empty
		/// description.
		/// </summary>
		public static string GetDescription(System.Type enumType, int value)
		{
			// Type.Equals is an exact comparison. Nullable of the enum, the enum's underlying
			// integer type, or any other Type fails it and moves on to the next test. A null
			// argument fails every test the same way. Because this block returns on every path,
			// the blocks below are only reached when enumType is not Errors.
			if (typeof(Errors).Equals(enumType))
			{
				// The cast turns any int into an Errors value without checking that a member has
				// that value. For a defined value, ToString gives the member name that the labels
				// below are written against. For a value no member has, say 987654, it gives the
				// digits "987654", which matches no label and ends at default with "". If two
				// members share one value, ToString gives only one of their names, so the other
				// name's case can't be reached through that value. Labels are compared with exact,
				// case-sensitive string equality.
				switch (((Errors) value).ToString())
				{
					// General server and request failures come first. A member that is renamed, or
					// whose letter case changes, stops matching its label and quietly falls to
					// default. So the text for a name is only as stable as the spelling of both
					// the member and the label.
					case "TERR_NOMORE_LICENSE":
						return "No more licenses available";
					case "TERR_NOT_REGISTERED":
						return "Client hadn't register DN";
					case "TERR_RESOURCE_SEIZED":
						return "Resource is already seized";
					case "TERR_IN_SAME_STATE":
						return "Object is already in requested state";
					// The texts in this table are not unique: "Unrecognized error" here is also
					// returned for TERR_CSTA_RO_ERR_UNREC_ERROR further down. Code that has only
					// the description can't recover the member it came from, so anything that must
					// branch on the error should keep the enum value and not compare texts.
					case "TERR_UNKNOWN_ERROR":
						return "Unrecognized error";
					case "TERR_UNSUP_OPER":
						return "Unsupported operation";
					// "Internal error" is returned for TERR_INTERNAL, TERR_INTERNAL_ERR and
					// TERR_INTC_INTERNAL alike. Three different members give one identical string,
					// which shows again that the mapping runs only from name to text and not back.
					case "TERR_INTERNAL":
						return "Internal error";
					case "TERR_INVALID_ATTR":
						return "Invalid attribute value";
					case "TERR_NO_SWITCH":
						return "No connection to the switch";
					case "TERR_PROTO_VERS":
						return "Incorrect protocol version";
					case "TERR_INV_CONNID":
						return "Invalid ConnectionID";
					case "TERR_TIMEOUT":
						return "Timeout expired";
					case "TERR_OUT_OF_SERVICE":
						return "Out of service";
					// The text names a configuration source for the DN. The method only reports it
					// and checks no configuration itself, since its only inputs are the type and
					// the number.
					case "TERR_NOT_CONFIGURED":
						return "DN is not configured in CME";
					// Validation failures for calling and called numbers and for origination and
					// destination manner. The texts name the party and the kind of problem but
					// never the number involved, because this lookup sees nothing but the enum
					// value.
					case "TERR_INV_CALL_TN":
						return "Invalid Calling Tn";
					case "TERR_INV_CALL_DN":
						return "Invalid Calling Dn";
					case "TERR_INCM_CALL_DN":
						return "Incomplete Calling Dn";
					case "TERR_INV_CALD_DN":
						return "Invalid Called Dn";
					case "TERR_INCM_CALD_DN":
						return "Incomplete Called Dn";
					case "TERR_INCM_CALD_TN":
						return "Incomplete Called Tn";
					case "TERR_INV_ORIG_MANN":
						return "Invalid Origination Manner";
					case "TERR_INV_DEST_MANN":
						return "Invalid Destination Manner";
					case "TERR_INV_ORIG_UTYPE":
						return "Invalid Origination User Type";
					// "Invalid Customer Number" here and "Invalid customer number" for
					// TERR_INV_CUST_NUM and TERR_INV_CUSTOM_NUM differ only in letter case. Any
					// comparison of descriptions is case-sensitive too, so these count as
					// different strings.
					case "TERR_INVLD_CSTM_NUM":
						return "Invalid Customer Number";
					case "TERR_SYS_OR_DB_ERR":
						return "System Or Db Error";
					// Failures on the originating side of a call: busy, blocked, ringing, on hold,
					// maintenance or system error. Each member has its own label, so a caller can
					// show which origination condition the switch reported.
					case "TERR_ORIG_PTY_BSY":
						return "Origination Party Busy";
					case "TERR_ORIG_RSR_BLK":
						return "Origination Resource Blocking";
					case "TERR_ORIG_SET_MTN":
						return "Origination Set Mainten Busy";
					case "TERR_ON_HOOK":
						return "Is On Hook";
					case "TERR_ORIG_DN_BUSY":
						return "Origination Dn Busy";
					case "TERR_ORIG_RING":
						return "Origination Ringing";
					case "TERR_UNABL_DISC_ORIG":
						return "Unable To Disconnect Origination";
					case "TERR_ORIG_ACCS_BLK":
						return "Origination Access Blocking";
					case "TERR_ORIG_IN_PHOLD":
						return "Origination On Permanent Hold";
					case "TERR_ORIG_SYS_ERR":
						return "Origination System Error";
					case "TERR_ORIG_END":
						return "Origination End";
					case "TERR_ORIG_PTY_IN_ACD":
						return "Origination Party In Acd";
					// Failures on the terminating side, followed by failed transfer, conference
					// and retrieve steps. The label at 96 is matched exactly as spelled, with the
					// conference text it returns.
					case "TERR_TERM_PTY_BUSY":
						return "Terminating Party Busy";
					case "TERR_DEST_RSR_BLK":
						return "Destination Resource Blocking";
					case "TERR_DEST_INV_STATE":
						return "Destination Invalid State";
					case "TERR_DEST_ACCS_BLK":
						return "Destination Access Blocking";
					case "TERR_DEST_SYS_ERR":
						return "Destination System Error";
					case "TERR_CANT_COML_TRN":
						return "Cannot Complete Conference";
					case "TERR_CANT_INIT_TRN":
						return "Cannot Initiate Transfer";
					case "TERR_CANT_CMPL_TRN":
						return "Cannot Complete Transfer";
					case "TERR_CANT_RTR_ORG":
						return "Cannot Retrieve Original Call";
					// Association and message-level protocol errors begin here: unknown cause, bad
					// association IDs, unexpected or missing information elements, bad message
					// length and sequence numbers. They describe problems with how a message was
					// framed rather than with the call it carried.
					case "TERR_UNKNOWN":
						return "Unknown cause";
					case "TERR_BAD_ASSOC_ID":
						return "Bad associon ID";
					case "TERR_MSG_TYPE":
						return "Bad message type";
					case "TERR_UNEXP_ELEMENT":
						return "Unexpected information element";
					case "TERR_MSG_NOT_PART":
						return "Message not part of registered service";
					case "TERR_ELEM_MISSING":
						return "Information element missing";
					case "TERR_BAD_AFF_ASSOC":
						return "Bad affected association ID";
					case "TERR_BAD_MSG_LENGTH":
						return "Bad message length";
					case "TERR_BAD_SEQ_NUMBER":
						return "Bad sequence number";
					// Link status and request-queue limits. "Request already in progress" and "Too
					// many outstanding requests" report limits enforced elsewhere; nothing in this
					// method counts requests.
					case "TERR_LINK_DOWN":
						return "Link down or bad link specified";
					case "TERR_REQ_IN_PROGRESS":
						return "Request already in progress";
					case "TERR_TOO_MANY_REQ":
						return "Too many outstanding requests";
					// Texts are returned verbatim with all their punctuation, including the
					// parenthesised example here. Anything that puts the result into a fixed-width
					// field or a single log token receives the whole sentence.
					case "TERR_MSG_OUT_OF_SEQ":
						return "Message out of sequence (e.g. application tries to open a voice file before sending a message to logon mailbox)";
					case "TERR_ASSOC_TAB_FULL":
						return "Association table is full";
					case "TERR_APPL_TAB_FULL":
						return "Application table is full";
					case "TERR_APPL_EXISTS":
						return "Application already exists";
					// Machine, host, password, polling and mailbox name failures. These read as
					// logon or setup problems, and the texts hold no value beyond the fixed
					// phrase.
					case "TERR_BAD_MACH_NAME":
						return "Bad Meridian 1 machine name";
					case "TERR_BAD_HOST_NAME":
						return "Bad host machine name";
					case "TERR_SERV_UNAVAIL":
						return "Requested service unavailable";
					case "TERR_BAD_PASSWD":
						return "Bad password";
					case "TERR_POLL_TIMEOUT":
						return "Polling timeout";
					case "TERR_BAD_MAIL_NAME":
						return "Bad Meridian Mail Name";
					// DN registration failures, including the rule in TERR_CUST_REG's text that a
					// customer number is registered before any DN. That order is only stated in
					// the text; nothing here enforces it.
					case "TERR_CANT_REG_DNS":
						return "Cannot register all DN's";
					case "TERR_DN_NOT_EXIST":
						return "DN for association does not exist";
					case "TERR_DN_TAB_FULL":
						return "DN table is full";
					case "TERR_DN_ALRDY_REG":
						return "DN already registered";
					case "TERR_CUST_REG":
						return "Customer number must be registered to register a DN(s)";
					case "TERR_CANT_REMOVE_DN":
						return "Cannot remove DN";
					case "TERR_BAD_DN_TYPE":
						return "Bad DN type for DN registration";
					// Link management failures: missing link processes, duplicate link IDs or
					// machine names, already established or disabled links, configuration and
					// enable/disable commands, statistics, oversized configuration and trace
					// toggles.
					case "TERR_PROC_NOT_EXIST":
						return "Link process does not exist";
					case "TERR_LINK_ID_EXIST":
						return "Link ID already exists";
					case "TERR_MACH_NAME_EXIST":
						return "Meridian 1 machine name or Host ID already exists";
					case "TERR_BAD_LINK_ID":
						return "Bad link ID";
					case "TERR_LINK_ALRDY_EST":
						return "Link already established";
					case "TERR_LINK_ALRDY_DIS":
						return "Link already disabled";
					case "TERR_OPEN_CONF_FILE":
						return "Error in opening configuration file";
					case "TERR_LINK_CONF_FAIL":
						return "Link configuration failed";
					case "TERR_LINK_ENBL_FAIL":
						return "Enable link command failed";
					case "TERR_LINK_DIS_FAIL":
						return "Disable link command failed";
					case "TERR_LNK_CMD_NOT_SUP":
						return "Link command not supported";
					case "TERR_LNK_STS_REQ":
						return "Link statistics request failed";
					case "TERR_LNK_CONF_LARGE":
						return "Link configuration information is too large";
					case "TERR_LNK_CMD_FAILED":
						return "Link command failed due to reconfiguration of associated link";
					case "TERR_TRACE_ALRDY_EN":
						return "Trace already enabled";
					case "TERR_TRACE_ALRDY_DIS":
						return "Trace already disabled";
					// Two link failures whose texts name a software option and an ID mismatch on
					// the remote machine, then the catch-all for no responding link.
					case "TERR_SFW_NOT_EQIPD":
						return "Link to Meridian 1 failed because required software option not equipped";
					case "TERR_ID_MISMATCH":
						return "Link to Meridian 1 failed due to Meridian 1 ID mismatch";
					case "TERR_NO_LINK_RESPND":
						return "No link responding";
					// Facility and message set/clear states, where the request asked for a state
					// that already holds, followed by record-file and affected-message failures.
					case "TERR_FCL_ALRDY_ENB":
						return "Facility already enabled";
					case "TERR_FCL_ALRDY_DIS":
						return "Facility already disabled";
					case "TERR_MSG_ALRDY_SET":
						return "Message(s) already set";
					case "TERR_MSG_ALRDY_CLR":
						return "Message(s) already cleared";
					case "TERR_UNABL_REC_FILE":
						return "Unable to open/write/ close";
					case "TERR_BAD_AFFCT_MSG":
						return "Bad affected message";
					case "TERR_CANT_CLR_ALL":
						return "Cannot clear all (filter, monitor, or record)";
					// Account, shutdown, system, voice-channel answer and login-attempt failures.
					// The fifteen-second figure is part of the fixed text and is not computed from
					// any timer.
					case "TERR_ACCNT_INACT":
						return "Account inactive (time-out expired)";
					case "TERR_ADMIN_SHUTDOWN":
						return "Meridian Mail shutdown by administrator";
					case "TERR_SYSTEM_ERR":
						return "Meridian Mail system error";
					case "TERR_VCHAN_NOT_ANS":
						return "Incoming Voice Channel not answered in 15 seconds";
					case "TERR_MANY_BAD_LOGIN":
						return "Too many bad login attempts";
					// Flow control comes as three levels plus a cleared state, each its own member
					// and text. A caller can therefore show which level was reached or that it was
					// lifted, provided it keeps the member and not just a generic string.
					case "TERR_FLOW_CTL_1":
						return "Flow control - level 1";
					case "TERR_FLOW_CTL_2":
						return "Flow control - level 2";
					case "TERR_FLOW_CTL_3":
						return "Flow control - level 3";
					case "TERR_FLOW_CTL_CLR":
						return "Flow control condition cleared";
					// System command, access and resource failures, then origination, destination
					// and manner validation. TERR_INV_CUST_NUM shares its text with
					// TERR_INV_CUSTOM_NUM.
					case "TERR_BAD_SYSTEM_CMD":
						return "Bad system command";
					case "TERR_ACCESS_RESTICT":
						return "Access restricted";
					case "TERR_RES_UNAVAIL":
						return "Resource unavailable";
					case "TERR_INV_CUST_NUM":
						return "Invalid customer number";
					case "TERR_INV_ORIG_ADDR":
						return "Invalid origination address";
					case "TERR_INV_DEST_REQ":
						return "Invalid destination request";
					case "TERR_INV_MANNER":
						return "Invalid manner";
					// Outcomes of unsuccessful retrieve, transfer, conference, answer and release
					// requests. TERR_UNSUCC_REFER returns a pointer to another information element
					// rather than a cause, so the text alone does not explain what went wrong.
					case "TERR_UNSUCC_RETRV":
						return "Unsuccessful retrieve original";
					case "TERR_UNSUCC_TRANSFER":
						return "Unsuccessful transfer";
					case "TERR_UNSUCC_CONFER":
						return "Unsuccessful conference";
					case "TERR_UNSUCC_ANSWER":
						return "Unsuccessful answer request";
					case "TERR_UNSUCC_RELEASE":
						return "Unsuccessful release request";
					case "TERR_UNSUCC_REFER":
						return "Refer to Connection Status IE for information";
					// Target DN and feature invocation failures: invalid target, feature not
					// invocable or not configured, and out-of-range feature requests.
					case "TERR_TARG_DN_INV":
						return "Target DN Invalid";
					case "TERR_TARG_DN_NOT_AST":
						return "Target DN not AST";
					case "TERR_FTR_NOT_INVOK":
						return "Feature could not be invoked";
					case "TERR_FTR_NOT_CFG":
						return "Feature not configured to set";
					case "TERR_FTR_OUT_OF_RNG":
						return "Requested feature out of valid range";
					// Target set and set-state failures for agents, including the logged-out rule
					// in TERR_ACD_LOGOFF's text. The rule is reported, not checked here.
					case "TERR_TARG_NOT_AGENT":
						return "Target set not ACD agent";
					case "TERR_TARG_VIRT_AGENT":
						return "Target set is a Virtual Agent";
					case "TERR_MAINT_BUSY":
						return "Set is maintenance busy";
					case "TERR_SET_WRONG_STATE":
						return "Set is in wrong state for invocation";
					case "TERR_SET_TARG_STATE":
						return "Set is in target state";
					case "TERR_ACD_LOGOFF":
						return "No NRDY/RDY while ACD set is logged out";
					case "TERR_CUST_NRDY":
						return "Package C customer can't use NRDY with IDN call";
					// Missing or invalid information elements for feature, DN and agent ID, then
					// call-forward DN problems. Several texts differ only in which element they
					// name, so the member, not the text, is the reliable key.
					case "TERR_FTR_IE_INV":
						return "Feature IE is missing or invalid";
					case "TERR_DN_IE_INV":
						return "DN IE is missing or invalid";
					case "TERR_AGENT_ID_IE_INV":
						return "Agent ID IE is missing or invalid";
					case "TERR_AGENT_ID_INV":
						return "Agent ID is invalid";
					case "TERR_CFW_DN_IE_INV":
						return "CFW DN IE is invalid";
					case "TERR_CFW_TOO_LONG":
						return "The Call Forward DN is too long";
					case "TERR_CFW_DN_INV":
						return "The call Forward DN is invalid";
					case "TERR_INVOKE_CFW":
						return "User is invoking Call Forward";
					// Restrictions tied to particular set types. The set-type numbers inside the
					// texts are part of the fixed strings and are not parameters.
					case "TERR_MSB_NOT_SUPP":
						return "MSB/MSI not supported for 500/2500 sets";
					case "TERR_5ACD_STATUS":
						return "500/2500 ACD agent already changed status";
					case "TERR_5ACD_RUNG":
						return "500/2500 ACD agent set is being rung";
					case "TERR_MANUAL_LOGIN":
						return "User is manually loggin in 500/2500 ACD set";
					// Resource acquisition states. The texts separate a resource held by another
					// application from one already held by this one, plus release,
					// partial-acquire, type, link, table-size, mode, timer and ID-length failures.
					case "TERR_OPT209_NOT_EQTP":
						return "Meridian Link Server Option 209 is not equipped";
					case "TERR_RES_ACQ_ANOTHER":
						return "The resource is already acquired by another application";
					case "TERR_RES_ALRDY_ACQ":
						return "The resource is already acquired by this application";
					case "TERR_RES_NOT_RELEASD":
						return "The resource is not released";
					case "TERR_CANT_ACQ_ALL":
						return "The application can't acquire all the resource";
					case "TERR_RES_TYPE_UNKNWN":
						return "The resource type is unknown";
					case "TERR_AML_DOWN":
						return "The AML is down";
					case "TERR_RES_TAB_FULL":
						return "The resource table is full";
					case "TERR_CDN_NOT_CNG":
						return "The CDN is not configured or to operate on controlled mode";
					case "TERR_POLLTMR_OF_RNG":
						return "The Poll timer is out of range";
					case "TERR_RES_ID_LNG_LONG":
						return "The resource ID length is too long";
					// Administrative disable, missing responses and logon limits, then a
					// software-release limit and resources not acquired. TERR_RES_NOT_ACQ is the
					// counterpart of TERR_RES_ALRDY_ACQ above, each with its own text.
					case "TERR_ADMIN_DEV_DIS":
						return "Device disabled by administration";
					case "TERR_NO_RSP_OPER_REQ":
						return "No response to operation request";
					case "TERR_LOGON_TR_EXCEED":
						return "Logon tries exceeded";
					case "TERR_NOT_EQTP_FTR":
						return "This release of the Meridian 1 software is not equipped to operate this feature";
					case "TERR_RES_NOT_ACQ":
						return "The resource is not acquired by the application";
					case "TERR_REG_NOT_SET":
						return "Registration not set up for request";
					// TERR_INTERNAL_ERR gives the same "Internal error" as TERR_INTERNAL near the
					// top of this switch, so a log that shows only this text can't tell the two
					// apart.
					case "TERR_INTERNAL_ERR":
						return "Internal error";
					case "TERR_BAD_RES_ID":
						return "Bad resource ID";
					// Local API failures: no internal resource, service or device unavailable, bad
					// parameter, no result yet or a timed-out command, and local out-of-memory.
					case "TERR_NO_RES_AVAIL":
						return "No internal resource available";
					case "TERR_SRV_NOT_AVAIL":
						return "Service not available on device";
					case "TERR_DEV_NOT_AVAIL":
						return "Device not available";
					case "TERR_BAD_PARAM":
						return "Bad parameter passed to function";
					case "TERR_NO_RESULT_AVAIL":
						return "No result available yet";
					case "TERR_NO_RESULT_TMOUT":
						return "No result - command timed out";
					case "TERR_OUT_OF_MEM":
						return "Out of memory (local)";
					// Order rules for a client session: acquire before some commands, register
					// first, deregister first. They are stated in the texts only; this method has
					// no session state to check them against.
					case "TERR_INV_APPL_CLASS":
						return "Invalid application class";
					case "TERR_INV_CMD_BFR_ACQ":
						return "Command invalid before `Acquire'";
					case "TERR_MUST_REGISTER":
						return "Must register first";
					case "TERR_MUST_DEREGIST":
						return "Must deregister first";
					// Outcomes of a call attempt: busy, no answer, rejected, failed connection,
					// collision, timeout and disconnect. They sit side by side so each outcome
					// keeps its own text.
					case "TERR_DN_BUSY":
						return "DN is busy";
					case "TERR_DN_NO_ANSWER":
						return "No answer at DN";
					case "TERR_CALL_REJECTED":
						return "Call has been rejected";
					case "TERR_CONN_ATMPT_FAIL":
						return "Call connection attempt has failed";
					case "TERR_CALL_COLLISION":
						return "Call resulted in collision";
					case "TERR_TIMEOUT_PRF_OP":
						return "Timeout performing operation";
					case "TERR_DISCON_CALL":
						return "Call has disconnected";
					// Queue, process-type and semaphore failures in the local API layer, along
					// with monitor-function and API-version conflicts.
					case "TERR_NO_QUEUE_SPACE":
						return "Msg send failed: no queue space";
					case "TERR_INV_PROC_TYPE":
						return "Invalid process type";
					case "TERR_SERR_ACCS_APIQ":
						return "System error accessing API queue";
					case "TERR_SERR_ACCS_EVQ":
						return "System error accessing Event queue";
					case "TERR_MON_FUNC_INS":
						return "Monitor function already installed";
					case "TERR_CLNT_NOT_MON":
						return "Client is not the monitor process";
					case "TERR_WRONG_ACCS_VER":
						return "API not usable: wrong ACCESS ver.";
					case "TERR_ACCS_SMFR":
						return "Could not access/open a semaphore";
					// File, fork and link-manager process lifecycle failures. The texts quote the
					// local functions involved as plain words, not as calls made here.
					case "TERR_NO_FILE":
						return "No file at path specified";
					case "TERR_CANT_FORK":
						return "Couldn't fork process at path";
					case "TERR_LNK_MNGR_DEAD":
						return "Link Manager was already dead";
					case "TERR_NOT_SPWN_LPM":
						return "Did not spawn LMP via m_Startlink";
					case "TERR_DEAD_CHLD":
						return "Caller had dead child beesides LMP";
					case "TERR_LMT_TOO_LONG":
						return "LMP took too long to die";
					// Synchronisation states between two named components. TERR_LH_MM_CMD_SCCD
					// reports that the command succeeded despite the lack of sync, so not every
					// entry in this switch describes a failed operation.
					case "TERR_LH_MM_CMD_FAILED":
						return "LH not synch with MM cmmd failed";
					case "TERR_LH_MM_CMD_SCCD":
						return "LH not synch with MM cmmd succeeded";
					case "TERR_LH_NOT_SYNCH":
						return "LH not synchronized with MM";
					case "TERR_UNEXPCTD_VAL":
						return "LH returneed an enexpected value";
					case "TERR_MON_RESTRITC":
						return "API is restricted from monitor";
					case "TERR_NO_LH_CONF":
						return "No LH configuration file found";
					// Operation support, password, toolkit availability, server capacity and disk
					// space. None of these texts includes a measured quantity; they are fixed
					// phrases.
					case "TERR_OP_NOT_CUR_SUP":
						return "Operation not currently supported";
					case "TERR_INV_PASSWD":
						return "Invalid Password";
					case "TERR_NO_MM_ACCS":
						return "No MM ACCESS Toolkit available";
					case "TERR_SERVER_FULL":
						return "No free blocks, server is full";
					case "TERR_DISK_SPACE":
						return "No free disk space in User Cabinet";
					// Logon and account access. TERR_WARN_LOGGED is worded as a warning rather
					// than an error, and this method makes no difference between the two; it
					// simply returns the text.
					case "TERR_MUST_BE_LOGD":
						return "Must be logged on to use this command";
					case "TERR_ACNT_ACCS_DEND":
						return "Access to account denied";
					case "TERR_COMMAND_FAILED":
						return "Command Failed, check SEER console";
					case "TERR_INV_ACCNT_TYPE":
						return "Invalid account type";
					case "TERR_ALRDY_ACQUIRED":
						return "Already Acquired";
					case "TERR_MNY_FAILD_MLOG":
						return "Too many failed m_Logon attempts";
					case "TERR_API_NOT_SUP":
						return "API function is not supported";
					case "TERR_BAD_USER_ID":
						return "Bad user id or mailbox number";
					// The text states which flag values are accepted. The method only reports the
					// condition and does not see or test the flag value.
					case "TERR_INV_FLAG":
						return "Invalid flag (0 or 1 are valid)";
					case "TERR_WARN_LOGGED":
						return "Warning: Logged on elsewhere";
					case "TERR_API_NOT_SUP_MM":
						return "API being used not supported by MM";
					case "TERR_INV_CUST_SPEC":
						return "Invalid customer number specified";
					case "TERR_CANT_ISSUE_CMD":
						return "Can't issue command while logged in";
					// Notification-service ownership, customer options, acquire-request limits,
					// released sessions and missing connections. TERR_BE_ENS_APPL states a
					// precondition for a particular request.
					case "TERR_APPL_ACK_ENS":
						return "An Appl has already acquired ENS";
					case "TERR_BE_ENS_APPL":
						return "Must be ENS Appl to invoke APINS";
					case "TERR_NOT_AVAIL_OPT":
						return "Option not availabele to customer";
					case "TERR_ACQ_LIMIT_RCH":
						return "Max. # of acquire requests reached";
					case "TERR_SESS_RELEASED":
						return "Session already released by system";
					case "TERR_NO_CONNECTION":
						return "No connection has been established";
					// Voice channel acquisition and playback or record positioning.
					// TERR_ADDONCALL_FIRST states a required call order.
					case "TERR_NO_VCHAN_AVAIL":
						return "No voice channel available";
					case "TERR_INV_PLAY_POS":
						return "Invalid play position";
					case "TERR_INV_RECORD_POS":
						return "Invalid recording position";
					case "TERR_INV_DIRECTION":
						return "Invalid direction (parameter)";
					case "TERR_VCHAN_IN_USE":
						return "Voice channel already in use";
					case "TERR_NO_VCHAN_ACQ":
						return "No voice channel has been acquired";
					case "TERR_NO_INC_CALL_ANS":
						return "No incoming call to answer";
					case "TERR_ADDONCALL_FIRST":
						return "Must call m_AddOnCall first";
					// Telephony and voice-operation conflicts: a channel already accepting calls,
					// an operation or a play or record command already in progress, and an invalid
					// command sequence.
					case "TERR_CHAN_ALRDY_ACPT":
						return "Channel already accepting calls";
					case "TERR_OTHER_TEL_OPER":
						return "Other telephony operation in prog";
					case "TERR_PLAY_CMD_IN_PRG":
						return "Play command already in progress";
					case "TERR_INV_CMD_SEQ":
						return "Invalid command sequence";
					case "TERR_REC_CMD_IN_PRG":
						return "Record command already in progress";
					// Outcomes of a voice operation: failure, nothing to play, end of segment,
					// ended by silence, recording limit reached.
					case "TERR_VOICE_OPER_FLR":
						return "Voice operation failure";
					case "TERR_NO_VOICE_SEG":
						return "No voice to segment to play";
					case "TERR_AT_END_VSEG":
						return "At end of voice segment";
					case "TERR_TOO_MUCH_SLNCE":
						return "Ended because too much silence";
					case "TERR_RECORD_LIMIT":
						return "recording limit has been reached";
					// Segment, DTMF, context, duration and sound-detection errors. The figure and
					// words in these texts are fixed and not taken from any argument.
					case "TERR_BAD_NUM_OF_SEGS":
						return "Bad number of segments specified";
					case "TERR_SEG_QUEUE_FULL":
						return "Segment play queue is full";
					case "TERR_INV_DTMF_STRING":
						return "Invalid DTMF string";
					case "TERR_BAD_CONTEXT":
						return "Context must be SOUND/SILENCE";
					case "TERR_BAD_DURATION":
						return "Duration must be 5 Mins.";
					case "TERR_NO_PREV_DETECT":
						return "No Previous Detect in progress";
					case "TERR_SND_DETECT_PRGR":
						return "Sound Detect already in progress";
					// The event-handler precondition, then directory and cabinet access, then
					// file-handle and commit-flag errors.
					case "TERR_INST_EV_HANDLR":
						return "Must install event handler first";
					case "TERR_NO_SUCH_ENTRY":
						return "No such entry found in directory";
					case "TERR_UNABLE_ACCS_CAB":
						return "Unable to access user's cabinet";
					case "TERR_INV_FILE_HND":
						return "Invalid file handle passed to cmd";
					case "TERR_UNASGN_FILE_HND":
						return "Unassigned file handle";
					case "TERR_INV_COMMIT_FLAG":
						return "Invalid commit flag (parameter)";
					// File position and open-mode errors, followed by duplicate opens and
					// read-only restrictions. Beginning and end of file each have a separate
					// member and text.
					case "TERR_BEGN_OF_FILE":
						return "Reached the beginning of file";
					case "TERR_CANT_OPEN_RD":
						return "Can't open Read file in Write mode";
					case "TERR_END_OF_FILE":
						return "Reached the end of file";
					case "TERR_FILE_ALRDY_OPEN":
						return "File is already open";
					case "TERR_RONLY_FILE":
						return "Read-only file: Not commited";
					case "TERR_CMD_RONLY_FILE":
						return "Can't do command on Read-only file";
					// Filename format and open-file limits, then more "Must call ... first" texts.
					// These describe an order the remote API expects, not an order this method
					// enforces.
					case "TERR_INV_FNAME_FMT":
						return "Invalid filename format";
					case "TERR_FILE_NUM_LIMIT":
						return "Maximum open file limit reached";
					case "TERR_MFILEPTRN_FST":
						return "Must call m_FilePattern first";
					case "TERR_FILE_NOT_EXIST":
						return "File does not exist";
					case "TERR_INV_NEW_FLAG":
						return "Invalid new flag passed";
					case "TERR_INV_FILE_ACCSS":
						return "Invalid file access mode used";
					case "TERR_INV_DEL_PARM":
						return "Invalid delete parameter";
					case "TERR_INV_FILE_CMD":
						return "Command invalid on this file type";
					// Segment and script handling: missing segments, field and script lengths, and
					// limits on open segment files and segment counts.
					case "TERR_SEG_NOT_FOUND":
						return "Segment ID not found on file";
					case "TERR_INV_FLD_LENGTH":
						return "Invalid length on field";
					case "TERR_SEGPATTRN_FST":
						return "Must call m_SegPattern first";
					case "TERR_INV_SCRIPT_LNG":
						return "Invalid script length field";
					case "TERR_ISS_SCR_RTR":
						return "Issue script retrieve cmd first";
					case "TERR_NO_VOICE_SEG_FL":
						return "No voice segments in the file";
					case "TERR_TOO_MANY_SEG":
						return "Too many open seg. files for play";
					case "TERR_SCRPT_TOO_LONG":
						return "Script for voice segment too long";
					case "TERR_SEGS_LIMIT":
						return "Reached max # segs allowed in file";
					// Segment file type, language, editing position and operator, and amount. They
					// describe parameters of segment editing only by name.
					case "TERR_BAD_VSEG_FTYPE":
						return "Bad voice segment file type";
					case "TERR_INV_LANG":
						return "Invalid language specified";
					case "TERR_INV_SEG_EDT_POS":
						return "Invalid segment editing position";
					case "TERR_INV_SEG_EDT_OPR":
						return "Invalid segment editing operator";
					case "TERR_INV_AMOUNT":
						return "Invalid amount specified";
					// Message file and recipient list errors, starting with file type and
					// address-list content and then recipient count and subject.
					case "TERR_NOT_MSG_FILE":
						return "File is not a message file";
					case "TERR_INV_RECEIVER":
						return "Invalid receiver in address list";
					case "TERR_MSG_RECPTS_LIM":
						return "Exceeded max. # of msg recipients";
					case "TERR_INV_SUBJ_STR":
						return "Invalid subject string";
					// Restrictions on sending, replying and forwarding, by message kind (empty,
					// received, external, private, incoming, broadcast and other system messages).
					case "TERR_CANT_SEND_EMPT":
						return "Cannot send an empty message";
					case "TERR_CALLSND_RCVD_MSG":
						return "CallSender/Reply only on recvd msgs";
					case "TERR_MADDPATTERN_FST":
						return "Must call m_AddrPattern first";
					case "TERR_CANT_RPLY":
						return "Cannot reply to external message";
					case "TERR_CANT_FRWD":
						return "Cannot forward a private message";
					case "TERR_NEED_RCVRS":
						return "Need 1 or more receivers to send";
					case "TERR_MULT_NAMES":
						return "Multiple names matched, specify";
					case "TERR_CANT_SEND_INC":
						return "Cannot send an incoming message";
					case "TERR_DELAY_DLVRY":
						return "Delay delivery time too long";
					case "TERR_RMT_SITE":
						return "Remote site not recognized";
					case "TERR_OPER_INVALID":
						return "Operations invalid on system msgs";
					case "TERR_CANT_RPLY_ALL":
						return "Cannot Reply All to Broadcast msg";
					case "TERR_CANT_RPLY_AMIS":
						return "Cannot reply all on AMIS message";
					// Personal distribution list and user profile errors: list numbers, list size
					// and admin-only access.
					case "TERR_NOT_FND_LIST":
						return "List number not found";
					case "TERR_INV_PDL":
						return "Invalid PDL list number";
					case "TERR_PDL_LIMIT":
						return "Exceeded max. # of entries in PDL";
					case "TERR_UNACCS_USER_PRF":
						return "Unable to access user profile";
					case "TERR_ADMIN_ACCS_ONLY":
						return "Resticted to admin access only";
					// Invalid box number, last name, first name and list number. Each field has
					// its own member and text so a caller can point at the field.
					case "TERR_INV_BOX_NUMBER":
						return "Invalid box number";
					case "TERR_INV_LAST_NAME":
						return "Invalid last name";
					case "TERR_INV_FST_NAME":
						return "Invalid first name";
					case "TERR_INV_LIST_NUM":
						return "Invalid list number";
					// Password rules and greeting or verification states that are already open.
					// The password rules are reported here, not checked.
					case "TERR_SHORT_PASSWD":
						return "Password too short";
					case "TERR_INV_GRT_TYPE":
						return "Invalid greeting type";
					case "TERR_OLD_PASSWD_LOG":
						return "Old password and logged on elsewhere";
					case "TERR_OLD_PASSWD":
						return "Old passwords cannot be reused";
					case "TERR_PERS_VRF_OPEN":
						return "Personal Verification already open";
					case "TERR_GRTN_ALRDY_OPEN":
						return "Greeting already open";
					// Numeric-field, distribution-list and external-message errors.
					// TERR_MPDLPATTERN_FST follows the same call-order pattern as the other "Must
					// call ... first" texts.
					case "TERR_NON_NUMERIC":
						return "Non-numeric in numeric field";
					case "TERR_NO_MATCH_BOX":
						return "No matching box address in PDL";
					case "TERR_MPDLPATTERN_FST":
						return "Must call m_PDLPattern first";
					case "TERR_NOT_PDL_FILE":
						return "Not a PDL file";
					case "TERR_INV_EXT_MSG_TYP":
						return "Invalid external message type";
					// The text ends in a colon and is returned with it. Callers that add a suffix
					// after the description get it straight after the colon.
					case "TERR_HILEV_BFRE_API":
						return "Set HiLev flag before invoking API:";
					// Digit collection and playback: exit digits, inter-digit timeout, key-buffer
					// overflow, interruption by an event, item format, play type and a missing
					// end-of-play event.
					case "TERR_INV_DIGIT":
						return "Invalid digit in ExitDigits";
					case "TERR_DIG_TIMEOUT":
						return "Inter Digit Timeout occurred";
					case "TERR_KBUF_OVRFLOW":
						return "Key Buffer overflow occurred";
					case "TERR_API_INTRPTD":
						return "API interupted MM event";
					case "TERR_INV_ITM":
						return "ItemToPlay in invalid format";
					case "TERR_INV_PLAYTYPE":
						return "InvalidPlayType specified";
					case "TERR_NO_PLAYEND":
						return "PLAYEND event not received";
					// Directory number, answer flag, restricted prefixes and full registration or
					// transaction tables.
					case "TERR_INV_DIR_NUM":
						return "Invalid Directory Number passed";
					case "TERR_INV_ANSWER_FLAG":
						return "Invalid answer flag";
					case "TERR_DN_RESTR_PRF":
						return "DN has a restricted prefix";
					case "TERR_LH_TAB_FULL":
						return "LH register Table full";
					case "TERR_LHT_TAB_FULL":
						return "LH Trans Table full";
					// Validation of routed message fields: priority, length, route address,
					// application and message types, reference IDs and customer number.
					case "TERR_INV_PRIO":
						return "Invalid priority";
					case "TERR_INV_MESSG_LEN":
						return "Invalid message length";
					case "TERR_INV_ROUTE_ADDR":
						return "Invalid route address";
					case "TERR_INV_APPL_TYPE":
						return "Invalid application type";
					case "TERR_INV_MESSG_TYPE":
						return "Invalid message type";
					case "TERR_INV_MESSG_REFID":
						return "Invalid message reference ID";
					case "TERR_INV_CUSTOM_NUM":
						return "Invalid customer number";
					// Call register, call reference and presentation state, first-treatment rules,
					// and CDN acquisition. TERR_NOT_ACQRD_CDN names the acquire step a routing
					// request relies on.
					case "TERR_UNAVL_CALL_REG":
						return "Can't obtain call register";
					case "TERR_INV_CALL_REFID":
						return "Invalid call reference ID";
					case "TERR_CALL_PRSNT":
						return "Call being presented, request rejected";
					case "TERR_INAPPR_TRTM":
						return "Inappropriate first treatment, call in default";
					case "TERR_NOT_ACQRD_CDN":
						return "Application has not acquired the CDN";
					case "TERR_INV_SUBTYPE":
						return "Invalid subtype";
					// Music and tone routing failures and destination checks. TERR_DN_MATCHES_CDN
					// reports a destination equal to the originating CDN.
					case "TERR_INV_MUSIC_ROUTE":
						return "Invalid music route or destination";
					case "TERR_MUSIC_CONN_BLKD":
						return "Music connection blocked";
					case "TERR_INV_DEST_DN":
						return "Invalid Destination DN";
					case "TERR_INV_TONE_TREAT":
						return "Invalid Tone Treatment";
					case "TERR_DN_MATCHES_CDN":
						return "Destination DN is the originating CDN";
					case "TERR_TONE_CONN_BLKD":
						return "Tone Connection Blocked";
					// Off-net dialing, routing privilege, trunk-busy and line-key failures during
					// routing.
					case "TERR_OFFNET_NUMBER":
						return "The off-net number could not be dialed at this time";
					case "TERR_INVALID_RPR":
						return "The agent's Routing Privilige Level is invalid";
					case "TERR_ALL_TRUNKS_BUSY":
						return "An All Trunks Busy (ATB) condition was encountered";
					case "TERR_CALL_TRMTED":
						return "The call was terminated during routing";
					case "TERR_NO_AVL_LINE_KEYS":
						return "No available Line keys";
					// TERR_LWP_INVALID and TERR_LWN_INVALID return the same sentence, as do
					// TERR_POS_DN_INVALID and TERR_INVLD_POSIT_DN. Two pairs of members each share
					// one text.
					case "TERR_LWP_INVALID":
						return "The Logical Workstation Number is invalid";
					case "TERR_POS_DN_INVALID":
						return "The Position DN is invalid";
					// Dialing resources and permissions: DTMF sender, outdial restriction, target
					// party, dial-request state, transaction link activation and answer detection.
					case "TERR_INOPER_DTMF_SNDR":
						return "The DTMF sender has become inoperate during the call";
					case "TERR_DISALLW_OUTDIAL":
						return "The VRU's or staff person's COS disallows outdial";
					case "TERR_TARG_INVALID":
						return "The Target Party Identifier is invalid";
					case "TERR_CANT_INIT_DIAL":
						return "The position is not in valid state to initiate a dial request";
					case "TERR_TL_NOT_ACTIVTD":
						return "Transaction Link not activated for the indicated agent or supervisor";
					case "TERR_NO_ANS_DTCT":
						return "No answer detector or other necessary resources are available for the call";
					// TERR_INV_CALLING_DEV and TERR_INV_CALL_DEV return sentences that differ by a
					// single article. They are distinct strings, and each belongs to its own
					// member.
					case "TERR_INV_CALLING_DEV":
						return "Invalid Calling Device or Application ID was provided by host";
					// Console-level release and presence failures: a party not on a call, a held
					// call, a barged-in supervisor, menu mode, an unplugged headset and zip/flash
					// timing.
					case "TERR_PARTY_NOT_ON_CALL":
						return "The party is not currently on call";
					case "TERR_PARTY_ON_HOLD":
						return "The party to be released has a call on hold";
					case "TERR_CANT_CLR_SUPERVS":
						return "A barged-in supervisor can't be cleared by an agent";
					case "TERR_CONSOLE_IN_MENU":
						return "The indicated console is in a menu mode";
					case "TERR_HEADSET_UNPLGD":
						return "Headset unplugged from indicated console";
					case "TERR_RELSE_ZIPFLASH":
						return "Attempted to release during zip/flash";
					case "TERR_INVLD_POSIT_DN":
						return "The Position DN is invalid";
					// Call ID, LWN, port and sign-in checks before a transfer, plus the rule in
					// TERR_NOT_TRUNK_CALL's text about which calls can be transferred.
					case "TERR_CALL_ID_INVALID":
						return "The Call ID is invalid";
					case "TERR_LWN_INVALID":
						return "The Logical Workstation Number is invalid";
					case "TERR_NOT_ACT_AGENT":
						return "Transaction Link not activated for indicated agent or supervisor or trunk";
					case "TERR_PORT_ID_INVALID":
						return "The Port ID is invalid";
					case "TERR_NOT_SIGNED_AGENT":
						return "The destination agent is not signed in";
					case "TERR_NOT_TRUNK_CALL":
						return "The call to be transfered is not a trunk call";
					// Transfer restrictions: barged-in supervisors, emergency calls, target
					// identity and presence, single-call consoles, and the absence of a last held
					// call.
					case "TERR_SUPRV_BARG_CONSL":
						return "There is a supervisor barged in at the requesting console";
					case "TERR_BLIND_TRANSFR":
						return "Blind transfer of an emergency call is prohibited";
					case "TERR_TARG_ID_INVALID":
						return "The Target Identifier (Number of LWN) is invalid";
					case "TERR_INV_FOR_TRNSFR":
						return "The position is not a valid state to initiate a call transfer";
					case "TERR_TARGET_BARGED_IN":
						return "The target parties have a supervisor barged in";
					case "TERR_TARGET_NOT_PRSNT":
						return "The target party is not present";
					case "TERR_ONLY_ONE_CALL":
						return "There is only one call at the console";
					case "TERR_TRNSFR_NOT_ALLWD":
						return "Transfer is not allowed";
					case "TERR_NO_LAST_HELD":
						return "No last held call";
					case "TERR_EMERGNCY_STATUS":
						return "Both parties to be transferred together have emergency status";
					// Position, host route, call state and destination validation before a
					// transfer or route.
					case "TERR_INV_POSTN_STATE":
						return "The position is not in a valid state to initiate transfer request";
					case "TERR_NOT_ASSOC_POSTN":
						return "The position or the LWN is not associated with the ACD console";
					case "TERR_HOST_ROUTE_INV":
						return "The Host Route is invalid";
					case "TERR_INV_CALL_STATE":
						return "Call in invalid state";
					case "TERR_DEST_DN_INV":
						return "The Destination DN is invalid";
					// Three range checks on routing attributes. The ranges live wherever the
					// request is checked; these texts only name which attribute was out of range.
					case "TERR_BAD_CALL_PRIO":
						return "The Call Priority is out of range";
					case "TERR_BAD_INTERCPT":
						return "The Intercept Class is out of range";
					case "TERR_BAD_ORIG_ANN":
						return "The Origin Announcement ID is out of range";
					// Application ID and single-destination rules, then network failures and query
					// support on the trunk.
					case "TERR_INV_APPL_ID":
						return "The Application ID is invalid";
					case "TERR_TOO_MORE_DEST":
						return "The host specified more then one destination";
					case "TERR_NETWORK_FAILED":
						return "The network failed to respond to request";
					case "TERR_NETWORK_REJECTED":
						return "The network rejected the request";
					case "TERR_NOT_STRTED_QUEUE":
						return "The trunk associated with this call does not support any kind of netwotk quering after the initial call set-up";
					// Terminations caused by system recovery, trunk release at either end, and
					// detected busy, reorder or ring-timeout conditions.
					case "TERR_RECVD_INV_STATE":
						return "Request received in an invalid state";
					case "TERR_CALL_TRM_SYS_RCVRY":
						return "The call was terminated due to a system recovery";
					case "TERR_TRUNK_RLSD_SYS_PBL":
						return "The trunk was released due to system problem";
					case "TERR_TRUNK_RLSD_END":
						return "The trunk was released due to distant end";
					case "TERR_BUSY_TONE_DETCTD":
						return "Busy tone was detected";
					case "TERR_REORDER_TONE":
						return "Reorder tone was detected";
					case "TERR_RING_TIMEOUT":
						return "Ring timeout was occurred";
					// Answer detection, application DN association and detected SIT or answering
					// machine.
					case "TERR_NO_ACTVTY_TRUNK":
						return "Trunk No Activity detected";
					case "TERR_ANS_DET_INOPER":
						return "The answer detector has become inoperable during the call";
					case "TERR_APPL_DN_INVALID":
						return "The application's DN is invalid";
					case "TERR_APPL_DN_UNASSOC":
						return "The application's DN is valid, but not associated with an application";
					case "TERR_SIT_DETECTED":
						return "An SIT was detected";
					case "TERR_ANS_MACH_DETCTD":
						return "Answering machine detected";
					// Console and position readiness for dialing and transfer.
					// TERR_POS_INV_FOR_DIAL and TERR_CANT_INIT_DIAL describe the same situation
					// with slightly different wording, so their texts don't compare equal.
					case "TERR_POS_INV_FOR_DIAL":
						return "The position is not a valid state to initiate a dial request";
					case "TERR_LINK_KEYS_USED":
						return "The Link's keys on the agent's console are all being used";
					case "TERR_REQ_POS_DN_INV":
						return "The requesting position's DN is invalid";
					case "TERR_POS_INV_FOR_TRNSFR":
						return "The position is not a valid state to initiate a transfer request";
					case "TERR_INV_CALL_DEV":
						return "Invalid Calling Device or Application ID was provided by the host";
					case "TERR_CONS_NOT_VALID":
						return "The console is not in a valid condition to allow the activity specified in the request";
					// Agent sign-in failures: invalid numbers, a sign-in active elsewhere,
					// out-of-service or vacant positions, and group membership.
					case "TERR_INV_SIGN_IN":
						return "Invalid sign-in number";
					case "TERR_ALRDY_SIGN_IN":
						return "The agent's sign-in number is already active at another console";
					case "TERR_OUT_OF_SRVCE":
						return "The agent's or supervisor position is out of service";
					case "TERR_VACANT_POS":
						return "The position is vacant";
					case "TERR_INVALID_GROUP":
						return "The agent's information group is invalid";
					case "TERR_INV_SIGN_IN_NUM":
						return "The agent's or supervisor's sign-in number is invalid";
					case "TERR_AGENT_GRP_INV":
						return "The agent's agent group number is invalid";
					// Supervisor barge-in and state limits, directory numbers, duplicate primary
					// or secondary groups, supervisor group sign-in, menu mode, VRU association
					// and sign-out reasons.
					case "TERR_BARGED_IN":
						return "A supervisor is currently barged in to the agent's console";
					case "TERR_CANT_SET_SUPRVS":
						return "The supervisor's position cannot be set to Available and/or Call Work State(s)";
					case "TERR_DIR_NUM_INV":
						return "The agent's or supervisor's directory number is invalid";
					case "TERR_2GRPS_SPCFD":
						return "Two primary or two secondary agent groups were specified in the message";
					case "TERR_CANT_SIGN_IN":
						return "The supervisor signing-in can't sign in to agent group(s)";
					case "TERR_POSTN_IN_MENU":
						return "The position is in a menu";
					case "TERR_ASSOC_WITH_VRU":
						return "The LWN or Position DN is associated with a VRU; Feature Access is for access to agent or supervisor, not VRU";
					case "TERR_BAD_SIGN_IN_RSN":
						return "Sign-out reason received for agent not provisioned on switch with that option";
					// Message-format errors: type, timing, element identifiers, order, values,
					// missing mandatory elements, and a declared length of the last element that
					// is longer or shorter than the bytes actually present.
					case "TERR_INV_MSG_TYPE":
						return "Invalid Message Type";
					case "TERR_MSG_INV_NOW":
						return "Message type not valid at this time";
					case "TERR_INV_MSG_ELEM_ID":
						return "Invalid message element identifier";
					case "TERR_INV_ELEM_ORDER":
						return "Invalid order of message elements";
					case "TERR_INV_ELEM_VAL":
						return "Invalid value within a message element";
					case "TERR_MISSING_ELEM":
						return "Missing mandatory message element";
					case "TERR_INV_ME_LENGTH_GT":
						return "Indicated length of last ME is greater than number of bytes delivered";
					case "TERR_INV_ME_LENGTH_LT":
						return "Indicated length of last ME is less than number of unprocessed bytes";
					case "TERR_OTHER_INV_FRMT":
						return "Other invalid format";
					// Sign-in or sign-out states that already hold at the position, then routing
					// before acceptance and invalid originating LWN or position.
					case "TERR_ALRDY_SIGN_IN_HERE":
						return "The position already has an agent or supervisor signed-in";
					case "TERR_ALRDY_SIGN_OUT_HERE":
						return "The console position is already signed-out";
					case "TERR_ROUTE_BFR_ACCEPT":
						return "The host attempted to route an overflow in call to a port before an ACCEPT was sent";
					case "TERR_BAD_ORIG_LWN":
						return "The Originating LWN is invalid";
					case "TERR_BAD_ORIG_POS":
						return "The Originating Position's DN is invalid";
					// Routing attempts that were invalid, ignored or failed for lack of resources,
					// then pending states such as a prior route, hookflash, a busy ACD and a
					// pending call establishment.
					case "TERR_BAD_ROUTE_ATTEMPT":
						return "An invalid routing attempt was made";
					case "TERR_REQ_IGNORED":
						return "A request to perform a Network Transfer was ignored";
					case "TERR_REQ_FAILED":
						return "A request to perform an action has failed because of lack of resources";
					case "TERR_PRIOR_ROUTE_PEND":
						return "Prior Route Pending";
					case "TERR_HOOKF_STATE":
						return "Call is in a Hookflash State";
					case "TERR_ACD_BUSY":
						return "The ACD is busy sending";
					case "TERR_CALL_EST_PEND":
						return "Call Established Pending";
					// Port, reroute, link activation, state, fax detection, pseudoport and
					// rate-limit failures. TERR_INCRRT_USAGE_LWN_PRFX closes this group.
					case "TERR_TERMINATING_PORT":
						return "Terminating Port Error";
					case "TERR_NO_CALL":
						return "No call to reroute";
					case "TERR_TL_NOT_ACTIV_PORT":
						return "Transaction link not activated for indicated port";
					case "TERR_INVALID_STATE":
						return "Invalid state";
					case "TERR_BAD_DEVICE_STATE":
						return "The device is in an invalid state";
					case "TERR_FAXMODEM_DTCTD":
						return "Fax/modem was detected";
					case "TERR_NO_PSEUDO_PORT":
						return "No available pseudoports";
					case "TERR_MAX_CALL_PERS":
						return "Maximum number of calls/second was exceeded";
					case "TERR_INCRRT_USAGE_LWN_PRFX":
						return "Incorrect usage of LWN prefix";
					// The first entry of the ASAI group returns the same text as
					// TERR_ASAI_INVLDNUM. A value that ToString names as either member gets the
					// same description.
					case "TERR_ASAI_START":
						return "Invalid origination or destination address";
					case "TERR_ASAI_INVLDNUM":
						return "Invalid origination or destination address";
					// ASAI protocol, resource, subscription, option, parameter and monitoring
					// failures, each with its own sentence.
					case "TERR_ASAI_PROTERR":
						return "Capability sequence has been violated, or underlying protocol error has been detected";
					case "TERR_ASAI_RESUNAVL":
						return "Resources to fulfill service are not available";
					case "TERR_ASAI_FACUNSUB":
						return "Capability is implemented but not subscribed to by requester";
					case "TERR_ASAI_SER_UNIMP":
						return "Noncompatible options selected";
					case "TERR_ASAI_MAND_INFO":
						return "One of the required parameters is missing";
					case "TERR_ASAI_INVLDIE":
						return "Value specified in parameter is not allowed or defined";
					case "TERR_ASAI_SERV_UNAVIL":
						return "Domain or call is being monitored by another adjunct";
					// ASAI call-state failures: a call no longer active, a message that does not
					// fit the call state, an unknown call identifier and incompatible call
					// options, plus timer expiry.
					case "TERR_ASAI_CALLID_TERM":
						return "Call is no longer in active state";
					case "TERR_ASAI_INCOM_ST":
						return "Message not compatible with call state";
					case "TERR_ASAI_INVALID_CRV":
						return "Invalid call identifier used or call does not exist";
					case "TERR_ASAI_INCOM_OPT":
						return "Incompatible options used to establish the call";
					case "TERR_ASAI_REC_TIMER":
						return "Timer expired";
					// ASAI agent and split membership, busy users, unresponsive origins,
					// permission and service state, and domain removal.
					case "TERR_ASAI_NOLOGIN":
						return "Agent not logged in to split";
					case "TERR_ASAI_NOSPLIT_MEM":
						return "Agent not member of specified split or split number specified incorrectly";
					case "TERR_ASAI_USER_BUSY":
						return "User busy";
					case "TERR_ASAI_NOUSE_RESP":
						return "Origination address does not respond to service";
					case "TERR_ASAI_PERM_DENIED":
						return "Permission checks for service have failed";
					case "TERR_ASAI_CLUST_TERM":
						return "Association terminated because service is not active";
					case "TERR_ASAI_OUT_OF_SERV":
						return "Domain has been removed by administration";
					// ASAI agent-state and login limits, passwords and ACD provisioning.
					// TERR_ASAI_AGT_STATE covers a request for a state the agent already holds.
					case "TERR_ASAI_INCS_AGT_ST":
						return "Agent not in compatible state";
					case "TERR_ASAI_MAXLOGIN":
						return "Agent logged into the maximum number of splits";
					case "TERR_ASAI_INC_PASWD":
						return "Invalid login password";
					case "TERR_ASAI_AGT_STATE":
						return "Request to put agent in same state s/he already in";
					case "TERR_ASAI_BAD_ADMIN":
						return "ACD not provisioned or optioned";
					// TERR_ASAI_NORMAL returns a text that reports a successful route even though
					// it sits among the error members. The method makes no success/failure
					// distinction and returns whatever text the name has.
					case "TERR_ASAI_NORMAL":
						return "Normal termination; call routed successfully";
					// ASAI congestion, unknown elements, full queues, reorder/denial,
					// administration in progress and rejected adjunct requests.
					case "TERR_ASAI_NETCONJ":
						return "Association terminated because of network congestion";
					case "TERR_ASAI_BAD_IE":
						return "Unknown information element detected";
					case "TERR_ASAI_QUEFULL":
						return "Queue is full";
					case "TERR_ASAI_REORDER_DENIAL":
						return "Reorder/denial";
					case "TERR_ASAI_ADMIN_PROGRESS":
						return "Administration is in progress; request cannot be serviced";
					case "TERR_ASAI_FEATURE_REJECTED":
						return "The switch has rejected a request from the adjunct";
					// Cause-style outcomes for an ASAI call: unassigned or changed numbers,
					// rejection, unavailable circuits or bearer capability, and message problems.
					case "TERR_ASAI_UNASSIGNED_NUM":
						return "Unassigned number";
					case "TERR_ASAI_CALL_REJECTED":
						return "Call rejected";
					case "TERR_ASAI_NUM_CHANGED":
						return "Number changed";
					case "TERR_ASAI_NORMAL_UNSPECIF":
						return "Normal, unspecified";
					case "TERR_ASAI_NO_CIRCUIT":
						return "No circuit or channel available";
					case "TERR_ASAI_TEMP_FAILURE":
						return "Temporary failure";
					case "TERR_ASAI_BEARER_CAP_UNAVAIL":
						return "Bearer capability not presently available";
					case "TERR_ASAI_INCOMPAT_DESTINATION":
						return "Incompatible destination";
					case "TERR_ASAI_INVALID_MESSAGE":
						return "Invalid message, unspecified (backward compatibility";
					case "TERR_ASAI_NON_EXIST_MESSAGE":
						return "Message nonexistent/not implemented";
					case "TERR_ASAI_UNSPECIFIED":
						return "Unspecified";
					// ASAI call outcomes: no answer, no trunks or classifiers, redirection,
					// network out of order, undefined switch values, barred calls and calls still
					// queued.
					case "TERR_ASAI_NO_ANSWER":
						return "No answer";
					case "TERR_ASAI_NO_TRUNKS":
						return "Trunks not available";
					case "TERR_ASAI_NO_CLASSIFIERS":
						return "Classifiers not available";
					case "TERR_ASAI_REDIRECT":
						return "Redirected";
					case "TERR_ASAI_NETWORK_OUT_OF_ORDER":
						return "Network out of order";
					case "TERR_ASAI_CAUSE_UNKNOWN":
						return "Undefined value returned from switch";
					case "TERR_ASAI_OUT_CALL_BARRED":
						return "Outgoing call has been barred";
					case "TERR_ASAI_REMAINS_IN_Q":
						return "Call remains in queue";
					// Bearer service support, then the ways the switch reports an answer: a timer,
					// voice energy, a missing tone channel, an answering machine or a rejected
					// facility.
					case "TERR_ASAI_BEARER_SVC_NOT_IMPL":
						return "Bearer service not implemented";
					case "TERR_ASAI_TIMED_ANSWER":
						return "Assumed answer based on internal timer";
					case "TERR_ASAI_VOICE_ENERGY_ANSWER":
						return "Voice energy detected by switch";
					case "TERR_ASAI_NO_TONE_CHANNEL":
						return "Channel/tone does not exist (no tone connected to the special call";
					case "TERR_ASAI_ANSWERING_MACHINE":
						return "Answering machine detected";
					case "TERR_ASAI_FACILITY_REJECTED":
						return "Facility rejected";
					// The first DMS entry and TERR_INV_LOGIN_REQ return the same text, so either
					// name yields "Invalid login request".
					case "TERR_DMS_START":
						return "Invalid login request";
					case "TERR_INV_LOGIN_REQ":
						return "Invalid login request";
					// Invalid DMS requests, one for each kind of agent or call request (logout,
					// ready, not ready, make call, route, mute transfer, conference and transfer
					// steps, retrieve).
					case "TERR_INV_LOGOUT_REQ":
						return "Invalid logout request";
					case "TERR_INV_READY_REQ":
						return "Invalid ready request";
					case "TERR_INV_NOT_RDY_REQ":
						return "Invalid not ready request";
					case "TERR_INV_MAKE_CALL":
						return "Invalid make call request";
					case "TERR_INV_ROUTE_REQ":
						return "Invalid route call request";
					case "TERR_INV_MUTE_TRSFR":
						return "Invalid mute transfer request";
					case "TERR_INV_INIT_CONF":
						return "Invalid initiate conference request";
					case "TERR_INV_INIT_TRSFR":
						return "Invalid initiate transfer request";
					case "TERR_INV_CMPL_CONF":
						return "Invalid complete conference request";
					case "TERR_INV_CMPL_TRSFR":
						return "Invalid complete transfer request";
					case "TERR_INV_RETR_REQ":
						return "Invalid retrieve original request";
					// Control DN, position conversion and call ID failures, then DMS operation
					// state and origination timeout.
					case "TERR_INV_CNTL_DN":
						return "Invalid control DN";
					case "TERR_CANT_CONVERT":
						return "Can't convert to position id";
					case "TERR_INV_CALL_ID":
						return "Invalid Call ID";
					case "TERR_DMS_NOT_ALLOWED":
						return "Operation not allowed";
					case "TERR_DMS_NOT_IDLE":
						return "Not idle";
					case "TERR_DMS_NOT_LOGGED_IN":
						return "Agent not logged in";
					case "TERR_DMS_ORIG_TIME_OUT":
						return "Origination timed out";
					// MakeCall resources and parameters: missing or invalid addresses and call
					// type, and authorization and account codes.
					case "TERR_DMS_MAKECALL_RCRS":
						return "MakeCall resources unavalable";
					case "TERR_DMS_MISS_ORIG_ADDR":
						return "Missing origination address";
					case "TERR_DMS_MISS_DEST_ADDR":
						return "Missing destination address";
					case "TERR_DMS_MISS_CALL_TYPE":
						return "Missing MakeCall type";
					case "TERR_DMS_INV_ORIG_ADDR":
						return "Invalid origination address";
					case "TERR_DMS_INV_DEST_ADDR":
						return "Invalid destination address";
					case "TERR_DMS_INV_CALL_TYPE":
						return "Invalid MakeCall type";
					case "TERR_DMS_INV_AUTHCODE":
						return "Invalid AuthCode";
					case "TERR_DMS_INV_ACCTCODE":
						return "Invalid AcctCode";
					// The text returned equals the label itself, so the caller sees the raw member
					// name. The same holds for TERR_DMS_ACCT_OP_NSUBSCR, TERR_DMS_NO_RESOURCES and
					// TERR_DMS_MISSING_ASSOC_DN below.
					case "TERR_DMS_AUTH_OP_NSUBSCR":
						return "TERR_DMS_AUTH_OP_NSUBSCR";
					case "TERR_DMS_ACCT_OP_NSUBSCR":
						return "TERR_DMS_ACCT_OP_NSUBSCR";
					// MakeCall aborts, state mismatches, unexpected account codes and unspecified
					// operations.
					case "TERR_DMS_OPER_ABORTED":
						return "MakeCall aborted";
					case "TERR_DMS_MISMATCH_STATE":
						return "MakeCall mismatch state";
					case "TERR_DMS_UNEXP_ACCT":
						return "Unexpected AcctCode";
					case "TERR_DMS_ILL_OPERATION":
						return "Operation not specified";
					// Associated DN handling: invalid DNs, DNs tied to another session, the DN
					// count limit and set membership.
					case "TERR_DMS_INV_ASSOC_DN":
						return "Invalid AssociatedDN";
					case "TERR_DMS_ASSOC_OTH_SESS":
						return "AssociatedDN already associated with another session";
					case "TERR_DMS_MAX_NO_OF_LINES":
						return "Maximum number of DN has been reached";
					case "TERR_DMS_NO_RESOURCES":
						return "TERR_DMS_NO_RESOURCES";
					case "TERR_DMS_MISSING_ASSOC_DN":
						return "TERR_DMS_MISSING_ASSOC_DN";
					case "TERR_DMS_ALREADY_IN_SET":
						return "AssociatedDN already in set";
					case "TERR_DMS_NOT_IN_SET":
						return "AssociatedDN not in set";
					// DN, filter and parameter validation, ending with line configuration.
					case "TERR_DMS_INV_DN":
						return "Invalid DN";
					case "TERR_DMS_UNKNOWN_DN":
						return "Unknown DN";
					case "TERR_DMS_INV_FILTER":
						return "Invalid filter";
					case "TERR_DMS_MIS_PARAM":
						return "Missing parameter";
					case "TERR_DMS_INV_PARAM":
						return "Invalid parameter";
					case "TERR_DMS_INV_CONTENT":
						return "Invalid parameter content";
					case "TERR_DMS_INV_LINE_CONF":
						return "Invalid line configuration";
					// DMS agent login, position and password states, followed by ready and
					// not-ready conflicts and supervisor override.
					case "TERR_DMS_ALRDY_LOGIN":
						return "Agent already logged in";
					case "TERR_DMS_LOGID_IN_USE":
						return "Login ID in use elsewhere";
					case "TERR_DMS_POS_ALRD_LOGIN":
						return "Position already logged in";
					case "TERR_DMS_INV_SET_STATE":
						return "Invalid set state";
					case "TERR_DMS_INV_PASSWD":
						return "Password mismatch";
					case "TERR_DMS_RSRC_UNAVAIL":
						return "Resource unavailable";
					case "TERR_DMS_AGNT_NOT_LOGIN":
						return "Agent not logged in";
					case "TERR_DMS_AGNT_LOG_PEND":
						return "Agent logout pending";
					case "TERR_DMS_INV_POS_STATE":
						return "Invalid agent position state";
					case "TERR_DMS_AGNT_READY":
						return "Agent presently ready";
					case "TERR_DMS_AGNT_NOT_RDY":
						return "Agent presently not ready";
					case "TERR_DMS_SUPERV_OVERRIDE":
						return "Supervisor override";
					// Call reconnect, conference deletion and busy positions close the DMS group.
					// TERR_DMS_INV_DEL_FROM_CONF's text quotes a request name as plain words.
					case "TERR_DMS_INV_RECON_CALL":
						return "Invalid call reconnect request";
					case "TERR_DMS_INV_DEL_FROM_CONF":
						return "Invalid TDeleteFromConference request";
					case "TERR_DMS_AGENT_POSITION_BUSY":
						return "Agent position is busy";
					// This entry returns the empty string, which is also what default and the
					// final return give. An empty result therefore can't tell a known member with
					// no text from an unknown value.
					case "TERR_INTECOM_START":
						return "";
					// Intecom line, trunk, digit, OAI and message attribute validation, then ARC
					// origination rules.
					case "TERR_INTC_INVALID_LINE_ID":
						return "Invalid Line ID";
					case "TERR_INTC_INVALID_TRUNK_ID":
						return "Invalid Trunk ID";
					case "TERR_INTC_INVALID_DIGIT_STRING":
						return "Invalid Digits String";
					case "TERR_INTC_INVALID_OAI_VALUE":
						return "Invalid OAI value";
					case "TERR_INTC_INVALID_MSG_TYPE":
						return "Invalid message type";
					case "TERR_INTC_INVALID_MSG_ATTRIB":
						return "Invalid message attribute";
					case "TERR_INTC_ARC_ORIGIN_NOT_AVAIL":
						return "ARC origination not available";
					case "TERR_INTC_NOT_ARC_ORIGIN_CALL":
						return "ARC not origination call";
					case "TERR_INTC_ORIGIN_COS_DENIES_ARC_CALLS":
						return "Original COS denies ARC calls";
					// Intecom terminal, feature, database and trunk availability, route timeouts,
					// and destination and port IDs.
					case "TERR_INTC_INVALID_TERMINAL_TYPE":
						return "Invalid terminal type";
					case "TERR_INTC_FEATURE_NOT_AVAILABLE":
						return "Feature is not available";
					case "TERR_INTC_DB_ERROR":
						return "Potential Database Error";
					case "TERR_INTC_BUSY_IXL_TRUNKS":
						return "All IXL Trunks Busy";
					case "TERR_INTC_ROUTE_TIMEOUT":
						return "Route Period Expired";
					case "TERR_INTC_INVALID_DEST_ID":
						return "Invalid Destination ID";
					case "TERR_INTC_INVALID_PORT_ID":
						return "Invalid Port ID";
					// Intecom state, agent password and ID, call ID, timer value, system resources
					// and call facilities.
					case "TERR_INTC_INVALID_STATE_COND":
						return "Condition Or State Are Not Proper For Feature Operation";
					case "TERR_INTC_INVALID_AGENT_PASSWORD":
						return "Invalid ACD Agent's Password";
					case "TERR_INTC_INVALID_AGENT_ID":
						return "Invalid Agent's ID";
					case "TERR_INTC_INVALID_CALL_ID":
						return "Invalid Call ID";
					case "TERR_INTC_INVALID_TIMER_VALUE":
						return "Invalid Timer Value";
					case "TERR_INTC_LACK_SYS_RESOURCE":
						return "Lack Of System Resource";
					case "TERR_INTC_NO_IDLE_CALL_FACILITY":
						return "No Idle Call Origination Facility";
					// Intecom destination digits, state and address type checks, ending with an
					// internal error that shares its text with TERR_INTERNAL.
					case "TERR_INTC_BAD_DEST_DIGITS":
						return "Bad destination digits";
					case "TERR_INTC_INV_STATE":
						return "Invalid state";
					case "TERR_INTC_BAD_ADDR_TYPE":
						return "Bad address type";
					case "TERR_INTC_BAD_ADDR_INFO_TYPE":
						return "Bad address info type";
					case "TERR_INTC_INTERNAL":
						return "Internal error";
					// The Aspect group opens and closes with "Undocumented", and only the members
					// between them carry specific texts. The two bounding names return identical
					// strings.
					case "TERR_ASPECT_START":
						return "Undocumented";
					// Aspect acknowledgement, equipment, teleset state, CCT, dialing pattern,
					// mode, origination, route and reason code.
					case "TERR_ASPECT_NEGATIVE_ACKNOWLEDGEMENT":
						return "Negative acknowledgement";
					case "TERR_ASPECT_INVALID_EQUIPMENT":
						return "Invalid equipment";
					case "TERR_ASPECT_INVALID_TELESET_STATE":
						return "Invalid teleset state";
					case "TERR_ASPECT_INVALID_CCT":
						return "Invalid CCT";
					case "TERR_ASPECT_INVALID_DIALING_PATTERN":
						return "Invalid outbound dialing pattern";
					case "TERR_ASPECT_INVALID_MODE":
						return "Invalid mode";
					case "TERR_ASPECT_INVALID_ORIGINATION":
						return "Invalid origination";
					case "TERR_ASPECT_INVALID_ROUTE":
						return "Invalid route";
					case "TERR_ASPECT_INVALID_REASON_CODE":
						return "Invalid reason code";
					case "TERR_ASPECT_END":
						return "Undocumented";
					// The external routing group opens with an empty text. The entries that follow
					// cover server location, remote server and link state, protocol version,
					// feature initiation, route points and access numbers.
					case "TERR_EXR_START":
						return "";
					case "TERR_EXR_NO_SUCH_SERVER":
						return "Bad or missing server location name";
					case "TERR_EXR_REMOTE_SERVER_DISCONNECTED":
						return "Remote server is disconnected";
					case "TERR_EXR_REMOTE_SERVER_ERROR":
						return "Remote server has not processed request";
					case "TERR_EXR_WRONG_PROTOCOL_VERSION":
						return "Wrong extrouting protocol version";
					case "TERR_EXR_REMOTE_LINK_DISCONNECTED":
						return "Remote link is disconnected";
					case "TERR_EXR_FEATURE_NOT_INITED":
						return "Extrouter feature is not initiated";
					case "TERR_EXR_NO_FREE_CDNS":
						return "No more available route points on the remote switch";
					case "TERR_EXR_NO_ACCESS_NUMBER":
						return "No access phone number found";
					// External routing feature, route type, request, primary server and location
					// failures. The text at 1301 ends with a space, which is returned as is.
					case "TERR_EXR_TCS_FEATURE_NOT_INITIATED":
						return "TCS feature is not initiated";
					case "TERR_EXR_BAD_ROUTE_TYPE":
						return "Bad xroute type is specified";
					case "TERR_EXR_BAD_REQUEST":
						return "Invalid condition for the xrequest";
					case "TERR_EXR_NO_PRIMARY_ON_LOCATION":
						return "No one primary server was found on location ";
					case "TERR_EXR_BAD_LOCATION_SPECIFIED":
						return "Location is bad or missing";
					// The ISCC group mixes empty texts with texts shared with the external routing
					// group. TERR_ISCC_REMOTE_LINK_IS_DISCONNECTED matches
					// TERR_EXR_REMOTE_LINK_DISCONNECTED, and TERR_ISCC_FEATURE_IS_NOT_ENABLED
					// returns the same text as TERR_EXR_FEATURE_NOT_INITED.
					case "TERR_ISCC_START":
						return "";
					case "TERR_ISCC_LOCATION_IS_DISCONNECTED":
						return "";
					case "TERR_ISCC_REMOTE_LINK_IS_DISCONNECTED":
						return "Remote link is disconnected";
					case "TERR_ISCC_FEATURE_IS_NOT_ENABLED":
						return "Extrouter feature is not initiated";
					case "TERR_ISCC_BAD_LOCATION_SPECIFIED":
						return "";
					case "TERR_ISCC_TCS_FEATURE_NOT_INITIATED":
						return "";
					// ISCC transaction expiry, access resources, client authorization, transaction
					// type and data, location queries and origin or destination validation.
					case "TERR_ISCC_TRANSACTION_TIME_EXPIRED":
						return "Requested transaction time is expired";
					case "TERR_ISCC_ACCS_RESOURCE_NOT_CONFIGURED":
						return "No configured access resources are found";
					case "TERR_ISCC_ACCS_RESOURCE_NOT_REGISTERED":
						return "No registered access resources are found";
					case "TERR_ISCC_CLIENT_NOT_AUTHORIZED":
						return "Client is not authorized";
					case "TERR_ISCC_BAD_XACTION_TYPE":
						return "Bad transaction type is specified";
					case "TERR_ISCC_BAD_XACTION_DATA":
						return "Bad or missing transaction specific data";
					case "TERR_ISCC_BAD_LOCATION_QUERY_REQUEST":
						return "Bad location query request specified";
					case "TERR_ISCC_BAD_ORIGIN_LOCATION":
						return "Bad origin location is specified";
					case "TERR_ISCC_BAD_DESTINATION_DN":
						return "Destination DN is invalid";
					// The first CSTA entry returns the same text as TERR_CSTA_RO_GEN_UNREC_ADPU,
					// so either name gives "Unrecognized APDU".
					case "TERR_CSTA_START":
						return "Unrecognized APDU";
					// CSTA APDU-level problems (unrecognized, mistyped or badly structured), then
					// invoke-level problems such as duplicates, unknown operations, resource
					// limits and linked IDs.
					case "TERR_CSTA_RO_GEN_UNREC_ADPU":
						return "Unrecognized APDU";
					case "TERR_CSTA_RO_GEN_MISTYP_ADPU":
						return "Mistyped APDU";
					case "TERR_CSTA_RO_GEN_BAD_STR_ADPU":
						return "Badly structured APDU";
					case "TERR_CSTA_RO_INV_DUPLICATE":
						return "Duplicate invocation";
					case "TERR_CSTA_RO_INV_UNREC_OP":
						return "Unrecognized operation";
					case "TERR_CSTA_RO_INV_MISTYP_ARG":
						return "Mistyped argument";
					case "TERR_CSTA_RO_INV_RES_LIMIT":
						return "Resource limitation";
					case "TERR_CSTA_RO_INV_INITR_RELEASING":
						return "Initiator releasing";
					case "TERR_CSTA_RO_INV_UNREC_LINK_ID":
						return "Unrecognized linked ID";
					case "TERR_CSTA_RO_INV_LINK_RESP_UNEXP":
						return "Linked response unexpected";
					case "TERR_CSTA_RO_INV_UNEXP_CHILD_OP":
						return "Unexpected child operation";
					// CSTA result and error problems. TERR_CSTA_RO_RES_UNREC_INVOK and
					// TERR_CSTA_RO_ERR_UNREC_INVOK both return "Unrecognized invocation", so the
					// text does not show whether a result or an error carried it.
					case "TERR_CSTA_RO_RES_UNREC_INVOK":
						return "Unrecognized invocation";
					case "TERR_CSTA_RO_RES_RESP_UNEXP":
						return "Result response unexpected";
					case "TERR_CSTA_RO_RES_MISTYP_RES":
						return "Mistyped result";
					case "TERR_CSTA_RO_ERR_UNREC_INVOK":
						return "Unrecognized invocation";
					case "TERR_CSTA_RO_ERR_RESP_UNEXP":
						return "Error response unexpected";
					case "TERR_CSTA_RO_ERR_UNREC_ERROR":
						return "Unrecognized error";
					case "TERR_CSTA_RO_ERR_UNEXP_ERROR":
						return "Unexpected error";
					case "TERR_CSTA_RO_ERR_MISTYP_PARAM":
						return "Mistyped parameter";
					// CSTA operation errors: request/object compatibility, ranges, unknown objects
					// and invalid calling, called or forwarding devices.
					case "TERR_CSTA_OPER_GENERIC":
						return "Generic operation error";
					case "TERR_CSTA_OPER_REQ_INCOMPAT":
						return "Request incompatible with object";
					case "TERR_CSTA_OPER_OUT_OF_RANGE":
						return "Value out of range";
					case "TERR_CSTA_OPER_OBJ_NOT_KNOWN":
						return "Object not known";
					case "TERR_CSTA_OPER_INV_CALLING":
						return "Invalid calling device";
					case "TERR_CSTA_OPER_INV_CALLED":
						return "Invalid called device";
					case "TERR_CSTA_OPER_INV_FORWARDING":
						return "Invalid forwarding device";
					// CSTA privilege violations, each naming the device it applies to.
					case "TERR_CSTA_OPER_PRIV_VIOL_SPECIFIED":
						return "Privilege violation on specified device";
					case "TERR_CSTA_OPER_PRIV_VIOL_CALLED":
						return "Privilege violation on called device";
					case "TERR_CSTA_OPER_PRIV_VIOL_CALLING":
						return "Privilege violation on calling device";
					// CSTA identifier, destination, feature, allocation state, cross-reference and
					// object type errors, then the security violation.
					case "TERR_CSTA_OPER_INV_CALL_ID":
						return "Invalid call identifier";
					case "TERR_CSTA_OPER_INV_DEV_ID":
						return "Invalid device identifier";
					case "TERR_CSTA_OPER_INV_CONN_ID":
						return "Invalid connection identifier";
					case "TERR_CSTA_OPER_INV_DEST":
						return "Invalid destination";
					case "TERR_CSTA_OPER_INV_FEATURE":
						return "Invalid feature";
					case "TERR_CSTA_OPER_INV_ALLOC_STATE":
						return "Invalid allocation state";
					case "TERR_CSTA_OPER_INV_XREF_ID":
						return "Invalid cross-reference ID";
					case "TERR_CSTA_OPER_INV_OBJ_TYP":
						return "Invalid object type";
					case "TERR_CSTA_OPER_SEC_VIOL":
						return "Security violation";
					// CSTA state incompatibility: incorrect object state, invalid connection, and
					// no active, held, clearable, answerable or completable call.
					case "TERR_CSTA_INCOMP_GENERIC":
						return "Generic state incompatibility error";
					case "TERR_CSTA_INCOMP_INCORR_STATE":
						return "Incorrect object state";
					case "TERR_CSTA_INCOMP_INV_CONN_ID":
						return "Invalid connection ID";
					case "TERR_CSTA_INCOMP_NO_ACT_CALL":
						return "No active call";
					case "TERR_CSTA_INCOMP_NO_HELD_CALL":
						return "No held call";
					case "TERR_CSTA_INCOMP_NO_CALL_TO_CLEAR":
						return "No call to clear";
					case "TERR_CSTA_INCOMP_NO_CONN_TO_CLEAR":
						return "No connection to clear";
					case "TERR_CSTA_INCOMP_NO_CALL_TO_ANSW":
						return "No call to answer";
					case "TERR_CSTA_INCOMP_NO_CALL_TO_COMPL":
						return "No call to complete";
					// CSTA system resource availability: busy services and resources,
					// out-of-service resources and network, and overall monitor and conference
					// member limits.
					case "TERR_CSTA_SYSRES_GENERIC":
						return "Generic system resource availability error";
					case "TERR_CSTA_SYSRES_SERV_BUSY":
						return "Service busy";
					case "TERR_CSTA_SYSRES_RES_BUSY":
						return "Resource busy";
					case "TERR_CSTA_SYSRES_RES_OUT_OF_SERV":
						return "Resource out of service";
					case "TERR_CSTA_SYSRES_NET_BUSY":
						return "Network busy";
					case "TERR_CSTA_SYSRES_NET_OUT_OF_SERV":
						return "Network out of service";
					case "TERR_CSTA_SYSRES_MON_LIMIT_EXC":
						return "Overall monitor limit exceeded";
					case "TERR_CSTA_SYSRES_CONF_LIMIT_EXC":
						return "Conference member limit exceeded";
					// CSTA subscribed resource and performance limits: object monitors, external
					// trunks, outstanding requests and the generic performance error.
					case "TERR_CSTA_SUBRES_GENERIC":
						return "Generic subscribe resource availability error";
					case "TERR_CSTA_SUBRES_MON_LIMIT_EXC":
						return "Object monitor limit exceeded";
					case "TERR_CSTA_SUBRES_TRUNK_LIMIT_EXC":
						return "External trunk limit exceeded";
					case "TERR_CSTA_SUBRES_OUTST_LIMIT_EXC":
						return "Outstanding request limit exceeded";
					case "TERR_CSTA_PERF_GENERIC":
						return "Generic performance management error";
					case "TERR_CSTA_PERF_LIMIT_EXC":
						return "Performance limit exceeded";
					// CSTA security errors by kind (sequence number, time stamp, PAC, seal), then
					// the general unspecified error.
					case "TERR_CSTA_SECUR_UNSPECIFIED":
						return "Unspecified security error";
					case "TERR_CSTA_SECUR_SEQ_NUM_VIOL":
						return "Sequence number violated";
					case "TERR_CSTA_SECUR_TIME_STAMP_VIOL":
						return "Time stamp violated";
					case "TERR_CSTA_SECUR_PAC_VIOL":
						return "PAC violated";
					case "TERR_CSTA_SECUR_SEAL_VIOL":
						return "Seal violated";
					case "TERR_CSTA_UNSPECIFIED":
						return "Unspecified error";
					// Each ERI category member returns the generic text of the matching CSTA
					// group. For example, TERR_ERI_OPERATIONS gives the same "Generic operation
					// error" as TERR_CSTA_OPER_GENERIC.
					case "TERR_ERI_VOID":
						return "Unspecified error";
					case "TERR_ERI_OPERATIONS":
						return "Generic operation error";
					case "TERR_ERI_STATEINCOMPATIBILITY":
						return "Generic state incompatibility error";
					case "TERR_ERI_SYSTEMRESOURCEAVAILABILITY":
						return "Generic system resource availability error";
					case "TERR_ERI_SUBSCRIBEDRESOURCEAVAILABILITY":
						return "Generic subscribe resource availability error";
					case "TERR_ERI_PERFORMANCEMANAGEMENT":
						return "Generic performance management error";
					case "TERR_ERI_SECURITY":
						return "Unspecified security error";
					case "TERR_ERI_UNSPECIFIED":
						return "Unspecified error";
					// In the EOP group only the first two and last two entries have text; the rest
					// return "". The CSTA operation entries above have texts for the same kinds of
					// problem, but nothing here falls back to them, so an EOP member gets an empty
					// string where its CSTA counterpart has a sentence.
					case "TERR_EOP_VOID":
						return "Unspecified error";
					case "TERR_EOP_GENERIC":
						return "Generic operation error";
					case "TERR_EOP_REQUESTINCOMPATIBLEWITHOBJECT":
						return "";
					case "TERR_EOP_VALUEOUTOFRANGE":
						return "";
					case "TERR_EOP_OBJECTNOTKNOWN":
						return "";
					case "TERR_EOP_INVALIDCALLINGDEVICE":
						return "";
					case "TERR_EOP_INVALIDCALLEDDEVICE":
						return "";
					case "TERR_EOP_INVALIDFORWARDINGDESTINATION":
						return "";
					case "TERR_EOP_PRIVILEGEVIOLATIONDEVICE":
						return "";
					case "TERR_EOP_PRIVILEGEVIOLATIONCALLEDDEVICE":
						return "";
					case "TERR_EOP_PRIVILEGEVIOLATIONCALLINGDEVICE":
						return "";
					case "TERR_EOP_INVALIDCSTACALLIDENTIFIER":
						return "";
					case "TERR_EOP_INVALIDCSTADEVICEIDENTIFIER":
						return "";
					case "TERR_EOP_INVALIDCSTACONNECTIONIDENTIFIER":
						return "";
					case "TERR_EOP_INVALIDDESTINATION":
						return "";
					case "TERR_EOP_INVALIDFEATURE":
						return "";
					case "TERR_EOP_INVALIDALLOCATIONSTATE":
						return "";
					case "TERR_EOP_INVALIDCROSSREFID":
						return "";
					case "TERR_EOP_INVALIDOBJECTTYPE":
						return "Invalid object type";
					case "TERR_EOP_SECURITYVIOLATION":
						return "Security violation";
					// The EST state group alternates between shared CSTA texts and empty strings.
					// Which members end up with an empty description depends only on these
					// literals.
					case "TERR_EST_VOID":
						return "Unspecified error";
					case "TERR_EST_GENERIC":
						return "Generic state incompatibility error";
					case "TERR_EST_INVALIDOBJECTSTATE":
						return "";
					case "TERR_EST_INVALIDCONNECTIONID":
						return "Invalid connection ID";
					case "TERR_EST_NOACTIVECALL":
						return "";
					case "TERR_EST_NOHELDCALL":
						return "No held call";
					case "TERR_EST_NOCALLTOCLEAR":
						return "";
					case "TERR_EST_NOCONNECTIONTOCLEAR":
						return "No connection to clear";
					case "TERR_EST_NOCALLTOANSWER":
						return "";
					case "TERR_EST_NOCALLTOCOMPLETE":
						return "No call to complete";
					// The ESY system resource group gives texts for the void, generic, service and
					// resource entries, and empty strings for the network and limit entries.
					case "TERR_ESY_VOID":
						return "Unspecified error";
					case "TERR_ESY_GENERIC":
						return "Generic system resource availability error";
					case "TERR_ESY_SERVICEBUSY":
						return "Service busy";
					case "TERR_ESY_RESOURCEBUSY":
						return "Resource busy";
					case "TERR_ESY_RESOURCEOUTOFSERVICE":
						return "Resource out of service";
					case "TERR_ESY_NETWORKBUSY":
						return "";
					case "TERR_ESY_NETWORKOUTOFSERVICE":
						return "";
					case "TERR_ESY_MONITORLIMITEXCEEDED":
						return "";
					case "TERR_ESY_CONFERENCELIMITEXCEEDED":
						return "";
					// Every ESU entry has text, each matching the corresponding CSTA
					// subscribed-resource sentence above.
					case "TERR_ESU_VOID":
						return "Unspecified error";
					case "TERR_ESU_GENERIC":
						return "Generic subscribe resource availability error";
					case "TERR_ESU_OBJECTMONITORLIMITEXCEEDED":
						return "Object monitor limit exceeded";
					case "TERR_ESU_EXTERNALTRUNKLIMITEXCEEDED":
						return "External trunk limit exceeded";
					case "TERR_ESU_OUTSTANDINGREQUESTLIMITEXCEEDED":
						return "Outstanding request limit exceeded";
					// The EPE performance entries share their texts with the CSTA performance
					// group.
					case "TERR_EPE_VOID":
						return "Unspecified error";
					case "TERR_EPE_GENERIC":
						return "Generic performance management error";
					case "TERR_EPE_PERFORMANCELIMITEXCEEDED":
						return "Performance limit exceeded";
					// In the ESE security group only the unspecified entry has text; the four
					// specific violations return "".
					case "TERR_ESE_UNSPECIFIED":
						return "Unspecified security error";
					case "TERR_ESE_SEQUENCENUMBERVIOLATED":
						return "";
					case "TERR_ESE_TIMESTAMPVIOLATED":
						return "";
					case "TERR_ESE_PACVIOLATED":
						return "";
					case "TERR_ESE_SEALVIOLATED":
						return "";
					// The first MCI entry returns the same sentence as TERR_MCI_PARK_NOCALLID, so
					// either name gives the same description.
					case "TERR_MCI_START":
						return "Call has arrived from RDG w/o callid. PM requires callid.";
					case "TERR_MCI_PARK_NOCALLID":
						return "Call has arrived from RDG w/o callid. PM requires callid.";
					// Park request formatting failures. The double spaces inside some texts are
					// part of the literals and are returned unchanged.
					case "TERR_MCI_PM_NOT_AVAIL":
						return "no PM available";
					case "TERR_MCI_PARK_BADREQ":
						return "Parking Request badly formatted (no details)";
					case "TERR_MCI_PARK_BADREQ_INVALDATA":
						return "Parking Request badly formatted  (invalid data)";
					case "TERR_MCI_PARK_BADREQ_UNEXPINPUT":
						return "Parking Request badly formatted  (unexpected input)";
					case "TERR_MCI_PARK_BADREQ_MISSINGPARAM":
						return "Parking Request badly formatted  (missing parameter)";
					// Park requests that were well formed but rejected, with the detail in
					// parentheses.
					case "TERR_MCI_PARK_REJECT":
						return "Format OK , but req rejected (no details)";
					case "TERR_MCI_PARK_REJECT_CORPRES":
						return "Format OK , but req rejected (corp resources overused)";
					case "TERR_MCI_PARK_REJECT_800RES":
						return "Format OK , but req rejected (8xx resources overused)";
					case "TERR_MCI_PARK_REJECT_PPRES":
						return "Format OK , but req rejected (PP res overused)";
					// Unpark formatting and rejection variants, following the same pattern of a
					// general text plus detailed ones.
					case "TERR_MCI_UNPARK_BADREQ":
						return "Unpark request badly formatted (no details)";
					case "TERR_MCI_UNPARK_BADREQ_DESTLABEL":
						return "Unpark request badly formatted (invalid destlabel)";
					case "TERR_MCI_UNPARK_BADREQ_UNEXPINPUT":
						return "Unpark request badly formatted (unexpected input)";
					case "TERR_MCI_UNPARK_BADREQ_MISSINGPARAM":
						return "Unpark request badly formatted  (parameter missing)";
					case "TERR_MCI_UNPARK_REJECTED":
						return "Format OK , but req rejected (no details)";
					case "TERR_MCI_UNPARK_REJECTED_DESTBUSY":
						return "Format OK , but req rejected (destination busy)";
					case "TERR_MCI_UNPARK_REJECTED_DESTNOANS":
						return "Format OK , but req rejected (dest no answer)";
					// Park failures on extensions or on calls that were never parked.
					case "TERR_MCI_PARK_FAILED_CUSTEXT":
						return "Customer extension failed";
					case "TERR_MCI_PARK_FAILED_VMEXT":
						return "VM extension failed";
					case "TERR_MCI_PARK_FAILED_NEVERPARKED":
						return "Call was never parked";
					// Incompatible call state, first in general and then per operation. The
					// sub-entries return short lower-case fragments.
					// TERR_MCI_INCOMP_STATE_ROUTE_NOCALL and TERR_MCI_INCOMP_STATE_PARK_NOCALL
					// both give "no call", so the text alone doesn't say which operation was
					// refused.
					case "TERR_MCI_INCOMP_STATE":
						return "Call in incompatible state (general)";
					case "TERR_MCI_INCOMP_STATE_ROUTE":
						return "Call in incompatible state for Route (general)";
					case "TERR_MCI_INCOMP_STATE_ROUTE_NOCALL":
						return "no call";
					case "TERR_MCI_INCOMP_STATE_ROUTE_ROUTING":
						return "route already in progress";
					case "TERR_MCI_INCOMP_STATE_PARK":
						return "Call in incompatible state for Park (general)";
					case "TERR_MCI_INCOMP_STATE_PARK_NOCALL":
						return "no call";
					case "TERR_MCI_INCOMP_STATE_PARK_PARKED":
						return "already parked";
					case "TERR_MCI_INCOMP_STATE_PARK_UNPARKING":
						return "unparking in progress";
					case "TERR_MCI_PARK_INTERR":
						return "internal error";
					// Errors between the gateway and this server: constants, key numbers,
					// checksums, session IDs, parameters, message types and protocol order.
					case "TERR_MCI_HDW_TS_BAD_MCICONST":
						return "MciConst is bad";
					case "TERR_MCI_HDW_TS_BAD_KEYNUM":
						return "Encryption key number is invalid";
					case "TERR_MCI_HDW_TS_BAD_CHECKSUM":
						return "Checksum is bad";
					case "TERR_MCI_HDW_TS_BAD_SESSID":
						return "SessionId is bad";
					case "TERR_MCI_HDW_TS_BAD_PARAM":
						return "Bad parameter";
					case "TERR_MCI_HDW_TS_BAD_MESS_TYPE":
						return "Bad message type";
					case "TERR_MCI_HDW_TS_UNEXP_MESSAGE":
						return "Message out of protocol";
					// Transport and decoding errors (UDP reads, ASN decoding at two levels,
					// unknown hosts) and content problems. TERR_MCI_HDW_TS_MAX_ERRNO returns a
					// bounding label rather than an error description.
					case "TERR_MCI_HDW_TS_UDP_READ_ERROR":
						return "UDP read error";
					case "TERR_MCI_HDW_TS_COM_ASN_DECODE_ERROR":
						return "ASN decode failed on COM level";
					case "TERR_MCI_HDW_TS_APPL_ASN_DECODE_ERROR":
						return "ASN decode failed on APPL level";
					case "TERR_MCI_HDW_TS_APPL_UNEXP_MESSAGE":
						return "Unexpected message on APPL level";
					case "TERR_MCI_HDW_TS_INPUT_FROM_UNKN_HOST":
						return "Input from uknown host received";
					case "TERR_MCI_HDW_TS_BAD_CONTTYPE":
						return "Bad content type";
					case "TERR_MCI_HDW_TS_NOCONTENT":
						return "Content is absent";
					case "TERR_MCI_HDW_TS_MAX_ERRNO":
						return "maximum # of GWY to TServer errors";
					// The errors between this server and the PM mostly return the literal phrase
					// "same as for Gateway". The method does not substitute the gateway entry's
					// text, so callers see that phrase.
					case "TERR_MCI_HDW_TSPM_CONNECT_FAILED":
						return "Connection to PM failed";
					case "TERR_MCI_HDW_TSPM_BAD_MCICONST":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_KEYNUM":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_CHECKSUM":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_SESSID":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_PARAM":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_MESS_TYPE":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_UNEXP_MESSAGE":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_UDP_READ_ERROR":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_COM_ASN_DECODE_ERROR":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_APPL_ASN_DECODE_ERROR":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_APPL_UNEXP_MESSAGE":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_INPUT_FROM_UNKN_HOST":
						return "same as for Gateway";
					case "TERR_MCI_HDW_TSPM_BAD_CONTTYPE":
						return "Bad content type";
					case "TERR_MCI_HDW_TSPM_NOCONTENT":
						return "Content is absent";
					case "TERR_MCI_HDW_TSPM_MAX_ERRNO":
						return "maximum # of PM to TServer errors";
					// Negative acknowledgement causes from the gateway, ending with a bounding
					// entry. Undefined, unrecognized and unexpected-sequence causes each have
					// their own text.
					case "TERR_MCI_HDW_GWY_UNDEFINED":
						return "undefined";
					case "TERR_MCI_HDW_GWY_UNRECMSG":
						return "unrecognized message";
					case "TERR_MCI_HDW_GWY_UNEXPREQSEQ":
						return "unexpected ReqSequence";
					case "TERR_MCI_HDW_GWY_UNKNSVCID":
						return "Unknown ServiceId";
					case "TERR_MCI_HDW_GWY_UNSUPCONTENT":
						return "Unsupported content";
					case "TERR_MCI_HDW_GWY_CONTENTABS":
						return "Content absent";
					case "TERR_MCI_HDW_GWY_PROTERROR":
						return "Protocol error";
					case "TERR_MCI_HDW_GWY_MAX_ERRNO":
						return "maximum # of NACK from Gwy";
					// Negative acknowledgement causes from the PM, with the same bounding-entry
					// pattern as the gateway list.
					case "TERR_MCI_HDW_PM_UNDEFINED":
						return "undefined";
					case "TERR_MCI_HDW_PM_UNEXPSEQ":
						return "Sequence value is not expected";
					case "TERR_MCI_HDW_PM_UNSUPMSGTYPE":
						return "message type is bad or not supported";
					case "TERR_MCI_HDW_PM_NOWINDOW":
						return "no window avalilable for operation";
					case "TERR_MCI_HDW_PM_BADMSG":
						return "received message has bad format";
					case "TERR_MCI_HDW_PM_MAX_ERRNO":
						return "maximum # of NACK from PM";
					// Response error causes: unknown errors, invalid digits, unexpected data and
					// parameter problems. The MAX entries after each response list return "", as
					// does TERR_ABSOLUTE_MAX.
					case "TERR_MCI_HDW_TS_RSP_ERR_UKNOWN":
						return "The CAP has an error of unknown type";
					case "TERR_MCI_HDW_TS_RSP_ERR_DIAL_NO":
						return "the dialed digits were invalid";
					case "TERR_MCI_HDW_TS_RSP_ERR_UNEXP_INPUT_DATA":
						return "data in the request message was provided that was unexpected";
					case "TERR_MCI_HDW_TS_RSP_ERR_MISSING_PARAM":
						return "a parameter was optional, but required";
					case "TERR_MCI_HDW_TS_RSP_ERR_UNEXP_PARAM":
						return "unexpected parameter";
					case "TERR_MCI_HDW_TS_RSP_ERR_MAX":
						return "";
					// Response rejection causes: structure, mistyped parameters and resource
					// limits. TERR_MCI_HDW_TS_RSP_RJCT_MISTYPED_PARAM returns only an example
					// fragment.
					case "TERR_MCI_HDW_TS_RSP_RJCT_BAD_STRUCT_MSG":
						return "badly structured msg";
					case "TERR_MCI_HDW_TS_RSP_RJCT_MISTYPED_PARAM":
						return "e.g. out of range";
					case "TERR_MCI_HDW_TS_RSP_RJCT_RES_LIMIT":
						return "CAP did not have sufficient resources";
					case "TERR_MCI_HDW_TS_RSP_RJCT_MAX":
						return "";
					case "TERR_ABSOLUTE_MAX":
						return "";
					// The GLX group opens with an empty text. TERR_GLX_PD_FIRST returns a heading
					// for the predictive-dialing list rather than a specific error, and its number
					// is part of the fixed text.
					case "TERR_GLX_START":
						return "";
					case "TERR_GLX_PD_FIRST":
						return "PD - Predictive Dialing Errors - 28";
					// Predictive dialing failures: gates, dialing time and number validity, class
					// of service, trunks, switchover and termination.
					case "TERR_GLX_PD_GATE_ID_INVALID":
						return "Gate ID invalid";
					case "TERR_GLX_PD_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_PD_GATE_QUEUE_LIMIT":
						return "Gate queue limit is reached";
					case "TERR_GLX_PD_WRONG_TIME_TO_DIAL_NUMBER":
						return "Off-net number could not be dialed at this time";
					case "TERR_GLX_PD_INVALID_NUMBER":
						return "Off-net number invalid";
					case "TERR_GLX_PD_CLASS_TOO_LOW":
						return "Class-of-service assigned to answer detectors too low";
					case "TERR_GLX_PD_ALL_TRUNKS_BUSY":
						return "All trunks busy encountered";
					case "TERR_GLX_PD_TERMINATED_SWITCHOVER":
						return "Call terminated due to switchover";
					case "TERR_GLX_PD_TRUNK_RELEASED":
						return "Trunk was released";
					case "TERR_GLX_PD_CALL_TERMINATED":
						return "Call terminated during routing";
					// Predictive dialing call outcomes (busy, reorder, ring timeout, telco
					// recording) and answer detector state.
					case "TERR_GLX_PD_BUSY":
						return "Busy tone detected";
					case "TERR_GLX_PD_REORDER":
						return "Reorder tone detected";
					case "TERR_GLX_PD_RING_TIMEOUT":
						return "Ring timeout has occurred";
					case "TERR_GLX_PD_TELCO_RECORDING":
						return "Telco recording encountered";
					case "TERR_GLX_PD_ANSWER_DETECTOR_INOPERABLE":
						return "Answer detector inoperable";
					case "TERR_GLX_PD_ANSWER_DETECTOR_NOT_AVAILABLE":
						return "No answer detectors available";
					// Predictive dialing format errors and trunk abandonment. TERR_GLX_PD_SUCCESS
					// returns "Success" and TERR_GLX_PD_LAST a bounding label; the method treats
					// both like any other member.
					case "TERR_GLX_PD_NO_BIN":
						return "No bin";
					case "TERR_GLX_PD_NO_NULL_TERMINATOR":
						return "No NULL Terminator at end of digits";
					case "TERR_GLX_PD_TRUNK_ABANDONED":
						return "Answering Machine Detected";
					case "TERR_GLX_PD_SUCCESS":
						return "Success";
					case "TERR_GLX_PD_LAST":
						return "Last code for PD";
					// Dialing errors, opened by a heading text, covering positions, agents, number
					// validity, class of service, trunks and switchover.
					case "TERR_GLX_D_FIRST":
						return "D - Dialing Errors - 9";
					case "TERR_GLX_D_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_D_POSITION_ID_INVALID_CONDITION":
						return "Position is not in a valid condition to initiate dial request";
					case "TERR_GLX_D_AGENT_NOT_SIGNED_IN":
						return "Agent not signed in";
					case "TERR_GLX_D_WRONG_TIME_TO_DIAL_NUMBER":
						return "Off-net number could not be dialed at this time";
					case "TERR_GLX_D_INVALID_NUMBER":
						return "Off-net number is not valid";
					case "TERR_GLX_D_INVALID_POSITION_CLASS_OF_SERVICE":
						return "Position class-of-service is not valid";
					case "TERR_GLX_D_ALL_TRUNKS_BUSY":
						return "All trunks busy encountered";
					case "TERR_GLX_D_SWITCHOVER_IN_PROCESS":
						return "Switchover in process";
					// Further dialing failures: dial keys, routing termination, sequence numbers,
					// outdial completion, multiple calls and digit formatting. The entry after
					// TERR_GLX_D_UNKNOWN returns a bounding label.
					case "TERR_GLX_D_DIAL_KEY_IS_NOT_AVAILABLE":
						return "Dial key is not available";
					case "TERR_GLX_D_CALL_TERMINATED_DURING_ROUTING":
						return "Call terminated during routing";
					case "TERR_GLX_D_INVALID_CALL_SEQUENCE_NUMBER":
						return "Invalid call sequence number was encountered";
					case "TERR_GLX_D_UNABLE_TO_COMPLETE_OUTDIAL_CALL":
						return "Unable to complete outdial call";
					case "TERR_GLX_D_POSITION_HAS_MORE_THAN_ONE_CALL":
						return "Position has more than one call";
					case "TERR_GLX_D_NO_BIN":
						return "No bin";
					case "TERR_GLX_D_NO_NULL_TERMINATOR":
						return "No NULL Terminator at end of digits";
					case "TERR_GLX_D_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_D_LAST":
						return "Last code for PD";
					// Trunk dialing errors with a heading first and an empty bounding entry last.
					// The texts cover trunks, number validity, sequence numbers, inbound trunk
					// release, facility codes and trunk state.
					case "TERR_GLX_DFT_FIRST":
						return "DFR - Not Dialed For A Trunk Errors - 73";
					case "TERR_GLX_DFT_ALL_TRUNKS_BUSY":
						return "An All Trunks Busy condition was encounterd";
					case "TERR_GLX_DFT_INVALID_NUMBER":
						return "The off-net number is invalid";
					case "TERR_GLX_DFT_WRONG_TIME_TO_DIAL_NUMBER":
						return "The off-net number could not be dialed at this time";
					case "TERR_GLX_DFT_INVALID_CALL_SEQUENCE_NUMBER":
						return "Invalid call sequence number";
					case "TERR_GLX_DFT_SUBSCRIBER_RELEASED_FROM_AN_INBOUND_TRUNK":
						return "Subscriber released from an inbound trunk assosiated with the call sequence number";
					case "TERR_GLX_DFT_FACILITY_CODE_IS_INVALID":
						return "The facility code is invalid";
					case "TERR_GLX_DFT_TRUNK_FAILURE":
						return "Trunk or switch module aborted during routing";
					case "TERR_GLX_DFT_POSITION_ID_INVALID_CONDITION":
						return "Trunk is not in a valid state to initiate a dial request";
					case "TERR_GLX_DFT_UNKNOWN":
						return "Undocumended";
					case "TERR_GLX_DFT_LAST":
						return "";
					// Terminating-call errors: a heading, then position validity, position not on
					// a call, a held call, an undocumented entry and a bounding label.
					case "TERR_GLX_T_FIRST":
						return "T - Terminating Call Errors - 10";
					case "TERR_GLX_T_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_T_POSITION_ID_IS_NOT_ON_CALL":
						return "Position is not currently on a call";
					case "TERR_GLX_T_POSITION_HAS_CALL_ON_HOLD":
						return "Position has a call on hold";
					case "TERR_GLX_T_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_T_LAST":
						return "Last code for T";
					// Sign-in errors: a heading, position validity and condition, sign-in number
					// validity or duplication, and position service state.
					case "TERR_GLX_SI_FIRST":
						return "SI - Sign-In Errors - 11";
					case "TERR_GLX_SI_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_SI_POSITION_ID_INVALID_CONDITION":
						return "Position is not in a valid condition to allow the agent to sign in";
					case "TERR_GLX_SI_SIGN_IN_NUMBER_INVALID":
						return "Invalid Sign-In Number";
					case "TERR_GLX_SI_SIGN_IN_NUMBER_ALREADY_ACTIVE":
						return "Position Sign-In Number is already active at another console";
					case "TERR_GLX_SI_POSITION_OUT_OF_SERVICE":
						return "Position is out-of-service";
					case "TERR_GLX_SI_POSITION_SET_BUSY":
						return "Position is set busy";
					case "TERR_GLX_SI_POSITION_WITHOUT_HEADSET":
						return "Position is vacant; headset is not plugged into the console";
					// Remaining sign-in failures: switchover, information group, supervisor ID,
					// gate number and bin, then undocumented and bounding entries.
					case "TERR_GLX_SI_SWITCHOVER_IN_PROCESS":
						return "Switchover in process";
					case "TERR_GLX_SI_INFORMATION_GROUP_INVALID":
						return "Position information group is invalid";
					case "TERR_GLX_SI_INVALID_SUPERVISOR_ID":
						return "Position supervisor ID is invalid";
					case "TERR_GLX_SI_INVALID_GATE_NUMBER":
						return "Gate number is invalid";
					case "TERR_GLX_SI_NO_BIN":
						return "No bin";
					case "TERR_GLX_SI_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_SI_LAST":
						return "Last code for SI";
					// Sign-out errors: a heading, position validity, console condition, and
					// undocumented and bounding entries.
					case "TERR_GLX_SO_FIRST":
						return "SO - Sign-Out Errors - 12";
					case "TERR_GLX_SO_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_SO_CONSOLE_INVALID_CONDITION":
						return "Console is not in a valid condition to allow agent to sign out";
					case "TERR_GLX_SO_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_SO_LAST":
						return "Last code for SO";
					// Make-agent-available errors: a heading, then position, dialing, sign-in,
					// supervisor and service state checks.
					case "TERR_GLX_MAA_FIRST":
						return "MAA - Make Agent Available Errors - 41";
					case "TERR_GLX_MAA_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_MAA_AGENT_IN_DIALING_STATE":
						return "Agent in dialing state";
					case "TERR_GLX_MAA_AGENT_NOT_SIGNED_IN":
						return "Agent not signed in";
					case "TERR_GLX_MAA_SUPERVISOR_PRIORITY":
						return "Supervisor priority or camp on";
					case "TERR_GLX_MAA_POSITION_OUT_OF_SERVICE":
						return "Agent position out-of-service";
					case "TERR_GLX_MAA_POSITION_SET_BUSY":
						return "Agent position set busy";
					case "TERR_GLX_MAA_POSITION_VACANT":
						return "Agent position is vacant";
					case "TERR_GLX_MAA_SWITCHOVER_IN_PROCESS":
						return "Switchover in process";
					case "TERR_GLX_MAA_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_MAA_LAST":
						return "Last code for MAA";
					// Make-agent-unavailable errors keep only a heading, position validity and
					// undocumented and bounding entries. The four entries after them return "".
					case "TERR_GLX_MAU_FIRST":
						return "MAU - Make Agent Unavailable Errors - 42";
					case "TERR_GLX_MAU_POSITION_ID_INVALID":
						return "Position ID is invalid";
					case "TERR_GLX_MAU_UNKNOWN":
						return "Undocumented";
					case "TERR_GLX_MAU_LAST":
						return "Last code for MAU";
					case "TERR_GLX_D_UNCOMPLETED_CALL":
						return "";
					case "TERR_GLX_D_NOWHERE_TO_CALL":
						return "";
					case "TERR_GLX_PD_NOWHERE_TO_CALL":
						return "";
					case "TERR_GLX_TR_CAN_NOT_FIND_CALL":
						return "";
					// TERR_GLX_RT_CAN_NOT_FIND_CALL returns the heading "RT - Route Errors"
					// instead of a sentence about its own case.
					case "TERR_GLX_RT_CAN_NOT_FIND_CALL":
						return "RT - Route Errors";
					// DTMF out-tone errors: a heading with a trailing space, equipment failure,
					// state, agent termination, storage and digit formatting, then a bounding
					// label.
					case "TERR_GLX_DTMF_FIRST":
						return "DTMF - DTMF Out Tone Negative Response -112 ";
					case "TERR_GLX_DTMF_UNKNOWN":
						return "Undocumended";
					case "TERR_GLX_DTMF_MF_SENDER_EQUIP_FAIL":
						return "Bad MF Sender equipment";
					case "TERR_GLX_DTMF_TNDB_INVALID_STATE":
						return "TNDB Event occurred in an invalid state";
					case "TERR_GLX_DTMF_AGENT_TERMINATED_DIALING":
						return "Agent terminating dialing";
					case "TERR_GLX_DTMF_NO_FREE_STORAGE":
						return "No free storage";
					case "TERR_GLX_DTMF_NO_NULL_TERMINATOR":
						return "No NULL Terminator at end of digits";
					case "TERR_GLX_DTMF_LAST":
						return "Last Code for DTMF";
					// TERR_GLX_TR_ABORTED returns the heading "TR - Transfer Errors", followed by
					// general system and agent errors.
					case "TERR_GLX_TR_ABORTED":
						return "TR - Transfer Errors";
					case "TERR_GLX_GENERAL_SYSTEM_ERROR":
						return "General system error";
					case "TERR_GLX_INVALID_AGENT":
						return "Invalid agent";
					// Negative responses to call actions: a heading, two empty entries, then
					// state, type, sequence number and port ID texts, with unknown and bounding
					// entries last.
					case "TERR_GLX_NR_FIRST":
						return "First Code for Call Action Negative Response";
					case "TERR_GLX_NR_POSITION_ID_INVALID":
						return "";
					case "TERR_GLX_NR_REQUEST_CODE_INVALID":
						return "";
					case "TERR_GLX_NR_INVALID_STATE":
						return "Position in invalid state";
					case "TERR_GLX_NR_INVALID_TYPE":
						return "Request not valid for position type";
					case "TERR_GLX_NR_INVALID_SEQUENCE_NUMBER":
						return "Invalid Call Sequence number";
					case "TERR_GLX_NR_INVALID_PORT_ID":
						return "Invalid Target Port ID";
					case "TERR_GLX_NR_UNKNOWN":
						return "Unknown NR Error Code";
					case "TERR_GLX_NR_LAST":
						return "Last Code for NR";
					// The NEC group gives empty texts for its general entries. The code-reference
					// entries after them return short reference strings rather than sentences, and
					// those are returned as written.
					case "TERR_NEC_START":
						return "";
					case "TERR_NEC_CLIENTERROR":
						return "";
					case "TERR_NEC_SWITCH_ERROR":
						return "";
					case "TERR_NEC_NOCALL":
						return "";
					case "TERR_NEC_DN_NOT_REGISTERED":
						return "";
					case "TERR_NEC_INVALIDPARTY":
						return "IY, IX code 01";
					case "TERR_NEC_INVALIDPARTYSTATE":
						return "IY, IX code 02";
					case "TERR_NEC_INVALIDSEQUENCE":
						return "IY, IX code 04";
					case "TERR_NEC_INVALIDFIELD":
						return "IY, IX code 05";
					case "TERR_NEC_INTERNALERROR":
						return "IY, IX code 06";
					case "TERR_NEC_LOGONINUSE":
						return "IY, IX code 07";
					case "TERR_NEC_LOGONUNKNOWN":
						return "IY, IX code 08";
					case "TERR_NEC_POSITIONLOGGED":
						return "IY, IX code 09";
					case "TERR_NEC_LOGONINVALID":
						return "IY, IX code 10";
					// The remaining NEC entries all return "", the same as default, so for these
					// members the result holds no information beyond being empty.
					case "TERR_NEC_UNKNOWN_ERROR":
						return "";
					case "TERR_NEC_CALL_IN_ROUTING_STATE":
						return "";
					case "TERR_NEC_LOGIN_TOO_LONG":
						return "";
					case "TERR_NEC_DN_TOO_LONG":
						return "";
					case "TERR_NEC_TRANSFER_NUMBER_TOO_LONG":
						return "";
					case "TERR_NEC_ROUTE_NUMBER_TOO_LONG":
						return "";
					case "TERR_NEC_DESTINATION_NUMBER_TOO_LONG":
						return "";
					case "TERR_NEC_DESTINATION_NOT_ANSWERED":
						return "";
					case "TERR_NEC_CALL_TO_UNKNOWN_QUEUE":
						return "";
					case "TERR_NEC_DN_WITHOUT_PILOT":
						return "";
					// Agent reservation and soft-login failures: wrong ID, ID in use, password
					// mismatch, and login states.
					case "TERR_AGENT_ALREADY_RESERVED":
						return "Agent reservation attempt failed";
					case "TERR_SOFT_AGENT_WRONG_ID":
						return "Incorrect AgentID for SoftLogin";
					case "TERR_SOFT_AGENT_ID_IN_USE":
						return "AgentID is already in use";
					case "TERR_SOFT_AGENT_PSWD_DOESNT_MATCH":
						return "Password doesn't match";
					case "TERR_SOFT_AGENT_ALREADY_LOGGED_IN":
						return "Agent is already logged in";
					case "TERR_SOFT_AGENT_NOT_LOGGED_IN":
						return "Agent is not logged in";
					// The first preview entry returns the same text as TERR_CTL_CALL_REJECTED,
					// then come expiry and call state.
					case "TERR_CTL_START":
						return "Preview: Call has been rejected";
					case "TERR_CTL_CALL_REJECTED":
						return "Preview: Call has been rejected";
					case "TERR_CTL_CALL_EXPIRED":
						return "Preview: Call has been expired";
					case "TERR_CTL_INV_CALL_STATE":
						return "Invalid call state for this operation";
					// Treatment outcomes: an undocumented first entry, then timeouts, failure,
					// busy channels, unavailable resources, cancel, abandon and abort.
					case "TERR_GFA_START":
						return "Undocumented";
					case "TERR_GFA_TIMEOUT":
						return "Timeout";
					case "TERR_GFA_IPTIMEOUT":
						return "IP Timeout";
					case "TERR_GFA_FAILURE":
						return "Failure";
					case "TERR_GFA_CHANNELS_BUSY":
						return "Channels busy";
					case "TERR_GFA_RESOURCE_NOT_AVAILABLE":
						return "Resource not available";
					case "TERR_GFA_CANCELED":
						return "Treatment canceled";
					case "TERR_GFA_ABANDONED":
						return "Treatment abandoned";
					case "TERR_GFA_ABORT":
						return "Abort";
					// NAT/C entries: an undocumented first entry, then one text for each
					// unexpected network request type, and a general unexpected-message text.
					case "TERR_NATC_START":
						return "Undocumented";
					case "TERR_NATC_UNEXP_CONSULT":
						return "Unexpected NAT/C RequestNetworkConsult";
					case "TERR_NATC_UNEXP_ALTERNATE":
						return "Unexpected NAT/C RequestNetworkAlternate";
					case "TERR_NATC_UNEXP_RECONNECT":
						return "Unexpected NAT/C RequestNetworkReconnect";
					case "TERR_NATC_UNEXP_TRANSFER":
						return "Unexpected NAT/C RequestNetworkTransfer";
					case "TERR_NATC_UNEXP_MERGE":
						return "Unexpected NAT/C RequestNetworkMerge";
					case "TERR_NATC_UNEXP_SST":
						return "Unexpected NAT/C RequestNetworkSingleStepTransfer";
					case "TERR_NATC_UNEXP_NPS":
						return "Unexpected NAT/C RequestNetworkPrivateService";
					case "TERR_NATC_UNEXP_MSG":
						return "Unexpected NAT/C Message";
					// Any name without a label ends here, as does the number string ToString gives
					// for a value no member has.
					default:
						return "";
				}
			}

			// Reached only when enumType is not Errors. The same exact-type test and
			// cast-and-ToString pattern repeats for every block below, so the same rules hold for
			// Nullable types, undefined values and shared values.
			if (typeof(MediaType).Equals(enumType))
			{
				switch (((MediaType) value).ToString())
				{
					// Four media kinds have text here and the others return "". Callers can't tell
					// a listed medium with empty text from an unknown one.
					case "MediaVoice":
						return "Voice (PSTN) call";
					case "MediaVoIP":
						return "Voice over IP";
					case "MediaEMail":
						return "";
					case "MediaVMail":
						return "Voice Mail";
					case "MediaSMail":
						return "Scanned Mail";
					case "MediaChat":
						return "";
					case "MediaVideo":
						return "";
					case "MediaCobrowsing":
						return "";
					case "MediaWhiteboard":
						return "";
					case "MediaAppSharing":
						return "Application Sharing";
					case "MediaWebForm":
						return "";
					case "MediaWorkItem":
						return "work item (generic)";
					// The text here says higher values are kept for custom media. A custom value
					// that has no member of its own prints as digits through ToString, matches no
					// label and gets "" from default.
					case "MediaCustom0":
						return "all values above this one are reserved for custom media types";
					default:
						return "";
				}
			}

			// Every AddressInfoType case returns "", just as default does, so this block yields an
			// empty string for any value. Each case still lists a member name, which is where text
			// for that member would go.
			if (typeof(AddressInfoType).Equals(enumType))
			{
				switch (((AddressInfoType) value).ToString())
				{
					case "AddressStatus":
						return "";
					case "MsgWaitingStatus":
						return "";
					case "AssociationStatus":
						return "";
					case "CallForwardingStatus":
						return "";
					case "AgentStatus":
						return "";
					case "NumberOfAgentsInQueue":
						return "";
					case "NumberOfAvailableAgentsInQueue":
						return "";
					case "NumberOfCallsInQueue":
						return "";
					case "AddressType":
						return "";
					case "CallsQuery":
						return "";
					case "SendAllCallsStatus":
						return "";
					case "QueueLoginAudit":
						return "";
					case "NumberOfIdleClassifiers":
						return "";
					case "NumberOfClassifiersInUse":
						return "";
					case "NumberOfIdleTrunks":
						return "";
					case "NumberOfTrunksInUse":
						return "";
					case "DatabaseValue":
						return "";
					case "DNStatus":
						return "";
					case "QueueStatus":
						return "";
					default:
						return "";
				}
			}

			// AddressType cases all return "". Labels such as "Unknown" and "Announcement" also
			// appear in other blocks; each switch only sees names of its own enum, so the type
			// test alone decides which block handles a name.
			if (typeof(AddressType).Equals(enumType))
			{
				switch (((AddressType) value).ToString())
				{
					case "Unknown":
						return "";
					case "DN":
						return "";
					case "Position":
						return "";
					case "Queue":
						return "";
					case "RouteDN":
						return "";
					case "Trunk":
						return "";
					case "VoiceChannel":
						return "";
					case "DataChannel":
						return "";
					case "Announcement":
						return "";
					case "ASAI":
						return "";
					case "ACDGroup":
						return "";
					case "VSP":
						return "";
					case "RouteQueue":
						return "";
					case "AgentID":
						return "";
					case "Other":
						return "";
					default:
						return "";
				}
			}

			// AgentWorkMode cases all return "". The block still needs the type test first, since
			// "Unknown" here and "Unknown" in other enums are separate members of separate types.
			if (typeof(AgentWorkMode).Equals(enumType))
			{
				switch (((AgentWorkMode) value).ToString())
				{
					case "Unknown":
						return "";
					case "ManualIn":
						return "";
					case "AutoIn":
						return "";
					case "LegalGuard":
						return "";
					case "AfterCallWork":
						return "";
					case "AuxWork":
						return "";
					case "NoCallDisconnect":
						return "";
					case "WalkAway":
						return "";
					case "ReturnBack":
						return "";
					default:
						return "";
				}
			}

			// CallInfoType has two listed members, both with empty text, and default also gives
			// "".
			if (typeof(CallInfoType).Equals(enumType))
			{
				switch (((CallInfoType) value).ToString())
				{
					case "PartiesQuery":
						return "";
					case "StatusQuery":
						return "";
					default:
						return "";
				}
			}

			// CallState lists many call outcomes, all with empty text. Names such as "Busy",
			// "Held" and "Unknown" repeat in other enums but are matched only within this switch.
			if (typeof(CallState).Equals(enumType))
			{
				switch (((CallState) value).ToString())
				{
					case "Ok":
						return "";
					case "Transferred":
						return "";
					case "Conferenced":
						return "";
					case "GeneralError":
						return "";
					case "SystemError":
						return "";
					case "RemoteRelease":
						return "";
					case "Busy":
						return "";
					case "NoAnswer":
						return "";
					case "SitDetected":
						return "";
					case "AnsweringMachineDetected":
						return "";
					case "AllTrunksBusy":
						return "";
					case "SitInvalidnum":
						return "";
					case "SitVacant":
						return "";
					case "SitIntercept":
						return "";
					case "SitUnknown":
						return "";
					case "SitNocircuit":
						return "";
					case "SitReorder":
						return "";
					case "FaxDetected":
						return "";
					case "QueueFull":
						return "";
					case "Cleared":
						return "";
					case "Overflowed":
						return "";
					case "Abandoned":
						return "";
					case "Redirected":
						return "";
					case "Forwarded":
						return "";
					case "Consult":
						return "";
					case "Pickedup":
						return "";
					case "Dropped":
						return "";
					case "Droppednoanswer":
						return "";
					case "Unknown":
						return "";
					case "Covered":
						return "";
					case "ConverseOn":
						return "";
					case "Bridged":
						return "";
					case "SilenceDetected":
						return "";
					case "Deafened":
						return "";
					case "Held":
						return "";
					default:
						return "";
				}
			}

			// CallType cases return "". "Consult" appears both here and in CallState and is
			// resolved by the type test before the switch runs.
			if (typeof(CallType).Equals(enumType))
			{
				switch (((CallType) value).ToString())
				{
					case "Unknown":
						return "";
					case "Internal":
						return "";
					case "Inbound":
						return "";
					case "Outbound":
						return "";
					case "Consult":
						return "";
					default:
						return "";
				}
			}

			// ControlMode registration options, each returning "".
			if (typeof(ControlMode).Equals(enumType))
			{
				switch (((ControlMode) value).ToString())
				{
					case "RegisterDefault":
						return "";
					case "RegisterForce":
						return "";
					case "RegisterLocal":
						return "";
					default:
						return "";
				}
			}

			// DNRole cases return "" for every party role, including the observer role last.
			if (typeof(DNRole).Equals(enumType))
			{
				switch (((DNRole) value).ToString())
				{
					case "RoleUnknown":
						return "";
					case "RoleOrigination":
						return "";
					case "RoleDestination":
						return "";
					case "RoleConferenceMember":
						return "";
					case "RoleNewParty":
						return "";
					case "RoleAddedBy":
						return "";
					case "RoleDeletedBy":
						return "";
					case "RoleTransferredBy":
						return "";
					case "RoleDeletedParty":
						return "";
					case "RoleConferencedBy":
						return "";
					case "RoleObserver":
						return "";
					default:
						return "";
				}
			}

			// ForwardMode cases return "" for every forwarding condition.
			if (typeof(ForwardMode).Equals(enumType))
			{
				switch (((ForwardMode) value).ToString())
				{
					case "None":
						return "";
					case "Unconditional":
						return "";
					case "OnBusy":
						return "";
					case "OnNoAnswer":
						return "";
					case "OnBusyAndNoAnswer":
						return "";
					case "SendAllCalls":
						return "";
					default:
						return "";
				}
			}

			// MakeCallType cases return "". The same names recur in RouteType, each matched within
			// its own switch.
			if (typeof(MakeCallType).Equals(enumType))
			{
				switch (((MakeCallType) value).ToString())
				{
					case "Regular":
						return "";
					case "DirectAgent":
						return "";
					case "SupervisorAssist":
						return "";
					case "Priority":
						return "";
					case "DirectPriority":
						return "";
					default:
						return "";
				}
			}

			// MergeType and MonitorNextCallType below each list two members with empty text.
			if (typeof(MergeType).Equals(enumType))
			{
				switch (((MergeType) value).ToString())
				{
					case "ForTransfer":
						return "";
					case "ForConference":
						return "";
					default:
						return "";
				}
			}

			if (typeof(MonitorNextCallType).Equals(enumType))
			{
				switch (((MonitorNextCallType) value).ToString())
				{
					case "OneCall":
						return "";
					case "AllCalls":
						return "";
					default:
						return "";
				}
			}

			// LocationInfoType cases return "" for all query, monitor and cancel variants.
			if (typeof(LocationInfoType).Equals(enumType))
			{
				switch (((LocationInfoType) value).ToString())
				{
					case "AllLocations":
						return "";
					case "LocationData":
						return "";
					case "MonitorLocation":
						return "";
					case "CancelMonitorLocation":
						return "";
					case "MonitorAllLocations":
						return "";
					case "CancelMonitorAllLocations":
						return "";
					case "LocationMonitorCanceled":
						return "";
					case "AllLocationsMonitorCanceled":
						return "";
					default:
						return "";
				}
			}

			// RegisterMode cases return "" for the share, private and monitor modes.
			if (typeof(RegisterMode).Equals(enumType))
			{
				switch (((RegisterMode) value).ToString())
				{
					case "ModeShare":
						return "";
					case "ModePrivate":
						return "";
					case "ModeMonitor":
						return "";
					default:
						return "";
				}
			}

			// RouteType cases all return "". The block shows the same pattern as the others: a
			// label for each member name and an empty default.
			if (typeof(RouteType).Equals(enumType))
			{
				switch (((RouteType) value).ToString())
				{
					case "Unknown":
						return "";
					case "Default":
						return "";
					case "Label":
						return "";
					case "OverwriteDNIS":
						return "";
					case "DDD":
						return "";
					case "IDDD":
						return "";
					case "Direct":
						return "";
					case "Reject":
						return "";
					case "Announcement":
						return "";
					case "PostFeature":
						return "";
					case "DirectAgent":
						return "";
					case "Priority":
						return "";
					case "DirectPriority":
						return "";
					case "AgentID":
						return "";
					case "CallDisconnect":
						return "";
					default:
						return "";
				}
			}

			// ServerRole has two members, both with empty text.
			if (typeof(ServerRole).Equals(enumType))
			{
				switch (((ServerRole) value).ToString())
				{
					case "Primary":
						return "";
					case "Backup":
						return "";
					default:
						return "";
				}
			}

			// SetOpType cases return "" for every call-info and party operation.
			if (typeof(SetOpType).Equals(enumType))
			{
				switch (((SetOpType) value).ToString())
				{
					case "CreateCallInfo":
						return "";
					case "SetCallInfo":
						return "";
					case "DeleteCallInfo":
						return "";
					case "AddParty":
						return "";
					case "DeleteParty":
						return "";
					case "CallInfoUpdate":
						return "";
					default:
						return "";
				}
			}

			// SwitchInfoType cases return "".
			if (typeof(SwitchInfoType).Equals(enumType))
			{
				switch (((SwitchInfoType) value).ToString())
				{
					case "Unused":
						return "";
					case "DateTime":
						return "";
					case "ClassifierStat":
						return "";
					default:
						return "";
				}
			}

			// TreatmentType cases return "" for every treatment kind, from IVR to RAN.
			if (typeof(TreatmentType).Equals(enumType))
			{
				switch (((TreatmentType) value).ToString())
				{
					case "Unknown":
						return "";
					case "IVR":
						return "";
					case "Music":
						return "";
					case "RingBack":
						return "";
					case "Silence":
						return "";
					case "Busy":
						return "";
					case "CollectDigits":
						return "";
					case "PlayAnnouncement":
						return "";
					case "PlayAnnouncementAndDigits":
						return "";
					case "VerifyDigits":
						return "";
					case "RecordUserAnnouncement":
						return "";
					case "DeleteUserAnnouncement":
						return "";
					case "CancelCall":
						return "";
					case "PlayApplication":
						return "";
					case "SetDefaultRoute":
						return "";
					case "TextToSpeech":
						return "";
					case "TextToSpeechAndDigits":
						return "";
					case "FastBusy":
						return "";
					case "RAN":
						return "";
					default:
						return "";
				}
			}

			// XRouteType cases return "". The last label carries a prefix the other labels here
			// don't have; it still only matches a member spelled exactly that way.
			if (typeof(XRouteType).Equals(enumType))
			{
				switch (((XRouteType) value).ToString())
				{
					case "Default":
						return "";
					case "MIN":
						return "";
					case "Route":
						return "";
					case "Direct":
						return "";
					case "Reroute":
						return "";
					case "DirectUUI":
						return "";
					case "DirectANI":
						return "";
					case "DirectNoToken":
						return "";
					case "DNISPooling":
						return "";
					case "DirectDigits":
						return "";
					case "PullBack":
						return "";
					case "ExtProtocol":
						return "";
					case "RouteUUI":
						return "";
					// This label is matched exactly as spelled, like every other label.
					case "XRouteTypeDirectNetworkCallID":
						return "";
					default:
						return "";
				}
			}

			// Cause cases return "". Names such as "Busy" and "FaxDetected" also appear in
			// CallState but are resolved per enum type.
			if (typeof(Cause).Equals(enumType))
			{
				switch (((Cause) value).ToString())
				{
					case "Empty":
						return "";
					case "ACD":
						return "";
					case "Busy":
						return "";
					case "NoAnswer":
						return "";
					case "Reject":
						return "";
					case "Route":
						return "";
					case "Coverage":
						return "";
					case "ConverseOn":
						return "";
					case "Forward":
						return "";
					case "Redirect":
						return "";
					case "Transfer":
						return "";
					case "SingleStepTransfer":
						return "";
					case "Conference":
						return "";
					case "AMdetected":
						return "";
					case "FaxDetected":
						return "";
					case "SITdetected":
						return "";
					case "PathOptimization":
						return "";
					default:
						return "";
				}
			}

			// NetworkPartyRole, NetworkCallState and NetworkDestState below all return "" for
			// every listed member.
			if (typeof(NetworkPartyRole).Equals(enumType))
			{
				switch (((NetworkPartyRole) value).ToString())
				{
					case "RoleNtwUnknown":
						return "";
					case "RoleNtwOrigParty":
						return "";
					case "RoleNtwDestParty":
						return "";
					default:
						return "";
				}
			}

			if (typeof(NetworkCallState).Equals(enumType))
			{
				switch (((NetworkCallState) value).ToString())
				{
					case "NetworkCallStateUnknown":
						return "";
					case "NetworkCallStateConsulting":
						return "";
					case "NetworkCallStateConsultHeld":
						return "";
					case "NetworkCallStateTransferred":
						return "";
					case "NetworkCallStateConferenced":
						return "";
					case "NetworkCallStateReconnected":
						return "";
					case "NetworkCallStateDisconnected":
						return "";
					case "NetworkCallStateNull":
						return "";
					default:
						return "";
				}
			}

			if (typeof(NetworkDestState).Equals(enumType))
			{
				switch (((NetworkDestState) value).ToString())
				{
					case "NetworkDestStateUnknown":
						return "";
					case "NetworkDestStateRouting":
						return "";
					case "NetworkDestStateDelivering":
						return "";
					case "NetworkDestStateNoParty":
						return "";
					case "NetworkDestStateFailed":
						return "";
					case "NetworkDestStateOk":
						return "";
					default:
						return "";
				}
			}

			// PartyState ends with names carrying a mask suffix. If PartyState is a Flags enum and
			// value combines several bits, ToString returns a comma-separated list of names or
			// digits. That string matches no label and yields "" from default.
			if (typeof(PartyState).Equals(enumType))
			{
				switch (((PartyState) value).ToString())
				{
					case "Null":
						return "";
					case "Initiated":
						return "";
					case "Queued":
						return "";
					case "Alerting":
						return "";
					case "Busy":
						return "";
					case "Connected":
						return "";
					case "Detect":
						return "";
					case "Held":
						return "";
					case "Failed":
						return "";
					case "NoListen":
						return "";
					case "NoTalk":
						return "";
					case "Bridged":
						return "";
					case "Audit":
						return "";
					case "SvcObserving":
						return "";
					case "TreatmentReq":
						return "";
					case "Treatment":
						return "";
					case "Routing":
						return "";
					case "Dialing":
						return "";
					case "Uncertain":
						return "";
					case "GTS_mask":
						return "";
					case "STS_mask":
						return "";
					case "RTS_mask":
						return "";
					case "report_mask":
						return "";
					case "DDP_mask":
						return "";
					default:
						return "";
				}
			}

			// Reliability and SubscriptionOperationType below each return "" for every listed
			// member.
			if (typeof(Reliability).Equals(enumType))
			{
				switch (((Reliability) value).ToString())
				{
					case "Ok":
						return "";
					case "InPast":
						return "";
					case "Uncertain":
						return "";
					case "External":
						return "";
					default:
						return "";
				}
			}

			if (typeof(SubscriptionOperationType).Equals(enumType))
			{
				switch (((SubscriptionOperationType) value).ToString())
				{
					case "Start":
						return "";
					case "Stop":
						return "";
					case "Modify":
						return "";
					default:
						return "";
				}
			}

			// RegModeMask lists combined names such as "DefaultNoSync" as labels. A value ToString
			// prints as a comma-separated list of names matches none of them and gets "" from
			// default.
			if (typeof(RegModeMask).Equals(enumType))
			{
				switch (((RegModeMask) value).ToString())
				{
					case "Default":
						return "";
					case "Monitor":
						return "";
					case "Control":
						return "";
					case "NoSync":
						return "";
					case "DefaultNoSync":
						return "";
					case "NoPartyEvents":
						return "";
					case "NoPartyEventsNoSync":
						return "";
					case "NoCallEvents":
						return "";
					case "NoInternalPartyEvents":
						return "";
					case "NoInternalPartyEventsNoSync":
						return "";
					default:
						return "";
				}
			}

			// AddressStatusInfoType cases return "" for every address status, the last enum tested
			// in the chain.
			if (typeof(AddressStatusInfoType).Equals(enumType))
			{
				switch (((AddressStatusInfoType) value).ToString())
				{
					case "Idle":
						return "";
					case "Origination":
						return "";
					case "Dialing":
						return "";
					case "Talking":
						return "";
					case "Ringing":
						return "";
					case "Held":
						return "";
					case "Treatment":
						return "";
					case "LockedOut":
						return "";
					case "Maintenance":
						return "";
					case "Available":
						return "";
					case "Vacant":
						return "";
					default:
						return "";
				}
			}

			// Reached only when enumType is none of the tested types, including a null enumType.
			// The result is then the same empty string the known-but-empty members give.
			return "";
		}
	}
}
