/*
 * Builds voice channels through the channel service from a configuration that lists one or more
 * endpoints, with a 50 ms RetryDelay. A TServerStandIn serves as the live server. DeadUri yields a
 * loopback port with nothing listening, so a connection to it is refused. One test lists a dead
 * endpoint first and expects ChannelOpened naming the live port. The other lists only a dead
 * endpoint and expects AllEndpointsTriedUnsuccessfully for round 0, then round 1.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Connection.Configuration;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// A channel made from a list of endpoints opens on the first that answers and says so
    /// (ChannelOpened); when none answers it says which round failed (AllEndpointsTriedUnsuccessfully).
    /// </summary>
    public class WarmStandbyChannelTests : IDisposable
    {
        private readonly TServerStandIn server = new TServerStandIn();
        private readonly EnterpriseServiceProvider provider = new EnterpriseServiceProvider(null);

        public void Dispose()
        {
            provider.Dispose();
            server.Dispose();
        }

        /// <summary>
        /// A plain property bag the channel service reads. Properties left unset, such as
        /// ReconnectionRandomDelayRange, stay at their defaults.
        /// </summary>
        internal class Configuration : IProtocolConfiguration2
        {
            public string Name { get; set; }
            public string ProtocolAssemblyName { get; set; }
            public string ProtocolType { get; set; }
            public IDictionary<string, object> ProtocolInformation { get; set; }
            public IList<IEndPointConfiguration> EndPoints { get; set; }
            public int ReconnectionRandomDelayRange { get; set; }
            public int RetryDelay { get; set; }
        }

        internal class EndPoint : IEndPointConfiguration
        {
            public string Name { get; set; }
            public Uri Uri { get; set; }
            public KeyValueConfiguration KeyValueConfiguration { get; set; }
        }

        /// <summary>
        /// Starting a listener on port 0 and stopping it frees a port the OS chose. A connection to
        /// that port is refused unless another process takes it in between.
        /// </summary>
        private static Uri DeadUri()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("tcp://127.0.0.1:" + port);
        }

        private IClientChannel Create(params Uri[] uris)
        {
            var endpoints = new List<IEndPointConfiguration>();
            // All endpoints share the name voice and differ only in order and Uri; the list order
            // is the order the channel tries them.
            foreach (var uri in uris) endpoints.Add(new EndPoint { Name = "voice", Uri = uri });
            var channels = provider.Resolve<IChannelService>("channelService");
            channels.CreateChannel("voice", new Configuration
            {
                Name = "voice",
                ProtocolAssemblyName = "Torravan.Platform.Voice.Protocols",
                ProtocolType = "Torravan.Platform.Voice.Protocols.TServerProtocol",
                EndPoints = endpoints,
                RetryDelay = 50
            });
            return channels.GetChannel("voice");
        }

        [Fact]
        public void OpensOnNextEndpointWhenFirstIsDownAndReportsIt()
        {
            var channel = Create(DeadUri(), server.Uri);
            var opened = new BlockingCollection<WSOpenedEventArgs>();
            channel.ChannelOpened += (s, e) => opened.Add(e as WSOpenedEventArgs);

            channel.OpenStraightWay();
            WSOpenedEventArgs args;
            Assert.True(opened.TryTake(out args, 10000));
            Assert.Equal(server.Uri.Port, args.Endpoint.Port);
            channel.Close();
        }

        [Fact]
        public void ReportsEachRoundWhenNoEndpointAnswers()
        {
            var channel = Create(DeadUri());
            var rounds = new BlockingCollection<int>();
            channel.AllEndpointsTriedUnsuccessfully += (s, e) => rounds.Add(((WSAllTriedUnsuccessfullyEventArgs)e).RetryNumber);

            channel.OpenStraightWay();
            int round;
            Assert.True(rounds.TryTake(out round, 10000));
            // Rounds count from 0. A second report shows the channel starts another round after
            // the first failed instead of stopping.
            Assert.Equal(0, round);
            Assert.True(rounds.TryTake(out round, 10000));
            Assert.Equal(1, round);
            channel.Close();
        }
    }
}
