using System;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Enterprise.Model.Channel
{
    /// <summary>
    /// One endpoint of an <see cref="IProtocolConfiguration2"/>: where it is and how to connect.
    /// </summary>
    public interface IEndPointConfiguration
    {
        string Name { get; set; }

        Uri Uri { get; set; }

        KeyValueConfiguration KeyValueConfiguration { get; set; }
    }
}
