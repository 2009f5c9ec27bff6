/*
 * Supplies unmarshalling helpers and the WorkbinType enum. MCRInteractionsResolver chooses the
 * object a key-value list becomes from marker keys, and InteractionAttributesAction adds keys to
 * an InteractionAttributes object's OtherFields when CheckConditions finds that type current.
 * DateTimeConverter and BoolConverter map nullable dates and booleans to text and integers,
 * passing null through.
 */
using System;
using System.ComponentModel;
using System.Globalization;


using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
{
    internal class InteractionAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, Object val, UnmarshalContext ctx)
        {
           // OtherFields is created on first use, so the first key starts a new collection and
           // later keys join it. Each cast throws InvalidCastException unless CurrentObject is an
           // InteractionAttributes, the case CheckConditions tests.
           if (((InteractionAttributes)ctx.CurrentObject).OtherFields == null)
               ((InteractionAttributes)ctx.CurrentObject).OtherFields = new KeyValueCollection();
           ((InteractionAttributes)ctx.CurrentObject).OtherFields.Add(key, val);
           return ctx;
        }

        public bool CheckConditions(string key, Object val, UnmarshalContext ctx)
        {
            if (ctx.CurrentObject is InteractionAttributes)
                return true;
            return false;
        }
    }
    internal class MCRInteractionsResolver : IResolver
    {
        public UnmarshalContext Resolve(string key, KeyValueCollection kvlist)
        {
            UnmarshalContext res = UnmarshalContext.CreateRootContext();
            // The first marker key found wins: a list holding both WorkbinType and InteractionId
            // becomes a WorkbinTypeDetails. With none of the three keys, the root context returns
            // with CurrentObject as CreateRootContext left it.
            if (kvlist.Get("NumberOfInteractions") != null)
            {
                res.CurrentObject = new WorkbinStatisticDetails();
                return res;
            }
            if (kvlist.Get("WorkbinType") != null)
            {
                res.CurrentObject = new WorkbinTypeDetails();
                return res;
            }
            if (kvlist.Get("InteractionId") != null)
            {
                res.CurrentObject = new InteractionAttributes();
                return res;
            }
            return res;
        }
    } 
    internal class DateTimeConverter
    { 
        public static String FromDateTime( NullableDateTime val)
        { 
            if (val != null)
            {
                DateTime nd = (DateTime)val; 
                // The output is in UTC and cut to whole seconds, with a literal T and Z; a local
                // 14:30:05.7 two hours ahead of UTC becomes ...T12:30:05Z.
                return nd.ToUniversalTime().ToString(@"yyyy-MM-ddTHH:mm:ssZ");
            }
            return null;
        }      
        public static NullableDateTime ToDateTime(String val)
        {
            if (val == null)
            {
              return null;
            }
            // ParseExact throws FormatException on any other layout, such as fractional seconds;
            // the styles yield a UTC value, so the ToUniversalTime call below leaves it unchanged.
            DateTime dt = DateTime.ParseExact(val , @"yyyy-MM-ddTHH:mm:ssZ", null,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            return new NullableDateTime(dt.ToUniversalTime());
        }
    }

    internal class BoolConverter
    { 
        public static NullableInt FromBool(NullableBool val)
        {
            if (val != null)
            {
                bool b = (bool)val;
                if (b)
                  return 1;
                else  
                  return 0;
            }
            return null;
        }      
        public static NullableBool ToBool(NullableInt val)
        {
            if (val == null)
            {
              return null;
            }
            // Only 1 maps to true; 0 and any other integer, such as 2 or -1, map to false, so a 2
            // read here returns as 0 through FromBool.
            if ((int)val == 1)
            {
                return new NullableBool(true);

            }
            else
            { 
                return new NullableBool(false);
            }
        }

    }

    /// Specifies the type of workbin. 
    public enum WorkbinType
    { 
        Agent = 1,
        Place = 2,
        PlaceGroup = 3,
        AgentGroup = 4,
        /// <summary>
        /// The names the desktop's views give the kinds of workbin: an agent's own (personal)
        /// workbin, a group's (team, shared) workbin; the current one and the media ones (chat,
        /// email) are no owner type the server gives.
        /// </summary>
        PersonalWorkbin = Agent,
        /// <summary>
        /// These aliases share the numbers of Agent (1) and AgentGroup (4), so WB_SHARED ==
        /// AgentGroup is true and a switch cannot give them separate cases.
        /// </summary>
        WB_PERSONAL = Agent,
        WB_TYPE_PERSONAL = Agent,
        TeamWorkbin = AgentGroup,
        WB_SHARED = AgentGroup,
        WB_TYPE_CURRENT = 5,
        chat = 6,
        email = 7
    }

} //Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes
