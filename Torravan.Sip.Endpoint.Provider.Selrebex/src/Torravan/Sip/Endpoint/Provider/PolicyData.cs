/*
 * A bare pair of public fields holding one string and one integer.
 */
using System;

namespace Torravan.Sip.Endpoint.Provider
{
    public class PolicyData
    {
        public string strValue;
        public Int32 intValue;
    }
}
