/*
 * Looks up a description for one constant of a BasicChat enumeration, given its Type and integer
 * value; EventErrorData.GetEnumDescription forwards here. Each block tests for one enum type,
 * casts the int to it and switches on the member's name, returning as soon as a type matches, so
 * at most one block runs.
 */
using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat {
	public class BasicChatEnumDescription
	{

		// Get description of a generic enumeration
		//    enumType - type of the enumeration
		//    value - constant from the enumeration
		// Returns: description of the constant
	    public static String GetDescription(Type enumType, int value)
        {
        	// The Type is compared with Equals against each known enum in turn, so a null enumType
        	// matches none and reaches the final return.
        	if (typeof(Action).Equals(enumType))
        	{
        		// The switch works on the member name from ToString, not the number; a value with
        		// no named member, such as 99, prints as "99" and falls to default.
        		switch (((Action)value).ToString())
        		{
        			case "KeepAlive":
        				return "";
        			case "CloseIfNoAgents":
        				return "";
        			case "ForceClose":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	if (typeof(UserType).Equals(enumType))
        	{
        		switch (((UserType)value).ToString())
        		{
        			case "Client":
        				return "";
        			case "Agent":
        				return "";
        			case "Supervisor":
        				return "";
        			case "External":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	if (typeof(ProtocolType).Equals(enumType))
        	{
        		switch (((ProtocolType)value).ToString())
        		{
        			case "Basic":
        				return "";
        			case "Flex":
        				return "";
        			case "Esp":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	if (typeof(UserStatus).Equals(enumType))
        	{
        		switch (((UserStatus)value).ToString())
        		{
        			case "On":
        				return "";
        			case "Off":
        				return "";
        			case "Keep":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	if (typeof(SessionStatus).Equals(enumType))
        	{
        		switch (((SessionStatus)value).ToString())
        		{
        			case "Alive":
        				return "";
        			case "Over":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	if (typeof(Visibility).Equals(enumType))
        	{
        		switch (((Visibility)value).ToString())
        		{
        			case "All":
        				return "";
        			case "Int":
        				return "";
        			case "Vip":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	
        	// String switches are case-sensitive, so these labels must keep the upper-case
        	// spelling of the TreatAs member names to match.
        	if (typeof(TreatAs).Equals(enumType))
        	{
        		switch (((TreatAs)value).ToString())
        		{
        			case "NORMAL":
        				return "";
        			case "SYSTEM":
        				return "";
	        		default:
        				return "";
        		}
        	}
			
        	// Reached when enumType is none of the seven enum types tested above.
        	return "";
        }
	}
}
