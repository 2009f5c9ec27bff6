/*
 * A read-only contract that exposes a string array Filter and a Guid Uid.
 */
using System;

namespace Torravan.Enterprise.Model.Attributes
{
    public interface IEnterpriseAttributeInfo
    {
        String[] Filter { get;}
        Guid Uid { get; }
    }
}
