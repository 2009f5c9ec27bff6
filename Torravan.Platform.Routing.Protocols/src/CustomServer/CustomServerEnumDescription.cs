/*
 * Maps an enumeration type and an integer value to a description string. The type is compared with
 * ErrorCode and Status, the integer is cast to that enum, and the member name from ToString picks
 * a branch in a switch. The event data classes forward their GetEnumDescription calls here.
 */
using Torravan.Platform.Routing.Protocols.CustomServer;
using System;
using System.Linq;

namespace Torravan.Platform.Routing.Protocols.CustomServer
{
    /// <summary>
    /// Tools for retrieving enum descriptions
    /// </summary>
    public
        class CustomServerEnumDescription
    {
        /// <summary>
        /// Returns the description of the value from an enumeration.
        /// </summary>
        /// <param name="value">The value.</param>
        public static string GetDescription(System.Type enumType, int
                                                                      value)
        {
            // Type equality decides which enum the integer is cast to. Any other type skips both
            // blocks and reaches the final return.
            if (typeof(ErrorCode).Equals(enumType))
            {
                // Casting an int to an enum never throws. An undefined value such as 9 gives the
                // ToString "9", matches no case and falls through to the return after the switch.
                switch (((ErrorCode)(value)).ToString())
                {
                    case "NoError":
                        return
                            "";
                    case "SyntaxError":
                        return
                            "";
                    case "NotOwner":
                        return
                            "";
                    case "NotUser":
                        return
                            "";
                    case "NotAvailable":
                        return
                            "";
                    case "IOError":
                        return
                            "";
                }
                return
                    "";
            }
            // Status follows the same scheme: 0 and 1 name Info and NoMore, and any other integer,
            // such as 2, drops to the return after the switch.
            if (typeof(Status).Equals(enumType))
            {
                switch (((Status)(value)).ToString())
                {
                    case "Info":
                        return
                            "";
                    case "NoMore":
                        return
                            "";
                }
                return
                    "";
            }
            return
                "";
        }
    }
}
