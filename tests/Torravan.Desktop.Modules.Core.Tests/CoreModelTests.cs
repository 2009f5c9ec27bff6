/*
 * Exercises core models, each with a small container and one input: an agent and a bundle whose
 * medias report not ready without an action code, a place refresh, a bundle party after its
 * members are cleared, the delegate publisher after a stop, jukebox setup over audio endpoints and
 * disposition code ordering. Containers come from AgentTests.CreateContainer or
 * Fixtures.CreateContainer. The Endpoint helper builds audio devices from Moq objects whose out
 * parameters hand back prepared values, the way the COM audio API returns its results. Each test
 * then asserts the state the model ends up in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Xunit;

namespace Torravan.Desktop.Modules.Core.Tests
{
    /// <summary>The core's agent, place, party and helper models on the input their users give them.</summary>
    public class CoreModelTests
    {
        [Fact]
        public void AChannelNotReadyWithAnEmptyActionCodeFromTheServerGivesTheAgentThatState()
        {
            var container = AgentTests.CreateContainer();
            var agent = container.Resolve<IAgent>();
            agent.Place = container.Resolve<IPlace>();
            // Auto loading is off so the place loads only once, through the explicit Load after
            // its name is set.
            agent.Place.AutoLoad = false;
            agent.Place.PlaceName = "#IsNoRequiredPlace#";
            agent.Place.Load();
            var voice = new ServerMedia(container, agent);
            agent.Place.ListOfPossibleMedia.Add(voice);
            agent.Login();

            // The configuration server's change carries no action code.
            voice.ServerReports(Status.NotReadyActionCode, null);

            Assert.Equal(Status.NotReadyActionCode, agent.MyState.State);
        }

        [Fact]
        public void ABundleWhoseMediasAreNotReadyWithoutAnActionCodeIsNotReadyWithoutOne()
        {
            var container = AgentTests.CreateContainer();
            var agent = container.Resolve<IAgent>();
            var voice = new ServerMedia(container, agent);
            var chat = new ServerMedia(container, agent);
            var bundle = new ServerBundle(container);
            bundle.Medias.Add(voice);
            bundle.Medias.Add(chat);
            // Both medias start Ready before Initialize, so the bundle starts in Ready and the
            // later reports are a change from it.
            voice.ServerReports(Status.Ready);
            chat.ServerReports(Status.Ready);
            bundle.Initialize();

            voice.ServerReports(Status.NotReadyActionCode, null);
            chat.ServerReports(Status.NotReadyActionCode, null);

            Assert.Equal(Status.NotReadyActionCode, bundle.MediaState.State);
        }

        [Fact]
        public void ATechnicalPlaceRefreshAppliesTheNewPlacesOwnConfiguration()
        {
            var dictionary = new Mock<IConfigDictionary>();
            // As adds IConfigPlace to the same Moq object, so the place's configuration dictionary
            // is also where its place options are loaded.
            var placeOptions = dictionary.As<IConfigPlace>();
            var container = AgentTests.CreateContainer(dictionary.Object);
            var place = container.Resolve<IPlace>();
            place.AutoLoad = false;
            place.PlaceName = "Place_5001";
            // Built by reflection through a nonpublic two-argument constructor with both arguments
            // null; it only needs to be the very instance Verify checks.
            var cfgPlace = (CfgPlace)Activator.CreateInstance(typeof(CfgPlace), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null, null }, null);

            place.RefreshTechnicalPlace(cfgPlace);

            // Load must receive that same CfgPlace exactly once.
            placeOptions.Verify(p => p.Load(cfgPlace), Times.Once());
        }

        [Fact]
        public void AClearedBundlePartyNoLongerFollowsItsFormerMembers()
        {
            Fixtures.CreateContainer(new Dictionary<string, object>());
            var bundle = new BundleParty();
            var shown = new Mock<IFormattedObject>().Object;
            var member = new Mock<IInteractionParty>();
            member.Setup(p => p.UserData).Returns(new ObservableDictionary<string, object>());
            member.Setup(p => p.FormattedObject).Returns(new Mock<IFormattedObject>().Object);
            bundle.RelatedInteractionParties.Add(member.Object);
            bundle.FormattedObject = shown;

            bundle.RelatedInteractionParties.Clear();
            // Raised on the removed member after Clear; Assert.Same then checks that the bundle's
            // FormattedObject is still the one set before the clear.
            member.Raise(p => p.PropertyChanged += null, new PropertyChangedEventArgs("FormattedObject"));

            Assert.Same(shown, bundle.FormattedObject);
        }

        [Fact]
        public void AfterAStopDuringARunningActionThePublisherStillRunsOneActionAtATime()
        {
            var publisher = new AsyncDelegatePublisher();
            var firstMayEnd = new ManualResetEvent(false);
            // The first action blocks until firstMayEnd is set, for at most 10 seconds, so Stop
            // runs while an action is still running.
            publisher.Handle(() => firstMayEnd.WaitOne(TimeSpan.FromSeconds(10)));
            publisher.Stop();
            // Lets the first action finish only after Stop, so the publisher handles later actions
            // after a stop that happened mid-action.
            firstMayEnd.Set();

            var secondStarted = new ManualResetEvent(false);
            var thirdRan = new ManualResetEvent(false);
            var thirdDone = new ManualResetEvent(false);
            // Becomes true only if the third action runs within the 2 seconds the second spends
            // waiting, which would mean the two overlapped.
            bool thirdRanDuringSecond = false;
            publisher.Handle(() =>
            {
                secondStarted.Set();
                // The third action, if it overlapped this one, would run meanwhile.
                thirdRanDuringSecond = thirdRan.WaitOne(TimeSpan.FromSeconds(2));
            });
            publisher.Handle(() => { thirdRan.Set(); thirdDone.Set(); });

            Assert.True(secondStarted.WaitOne(TimeSpan.FromSeconds(10)));
            // The third action must still run after the second, within 10 seconds.
            Assert.True(thirdDone.WaitOne(TimeSpan.FromSeconds(10)));
            Assert.False(thirdRanDuringSecond);
        }

        /// <summary>An audio endpoint whose friendly name the property store gives, or none when it gives no name.</summary>
        static Torravan.Desktop.Modules.Core.Sounds.Interfaces.IMMDevice Endpoint(string friendlyName)
        {
            var store = new Mock<Torravan.Desktop.Modules.Core.Sounds.Interfaces.IPropertyStore>();
            object value = new Torravan.Desktop.Modules.Core.Sounds.Interfaces.PropVariant();
            // The private fields are set on a boxed copy, so both reflective writes change the
            // same box, which is then unboxed into name.
            typeof(Torravan.Desktop.Modules.Core.Sounds.Interfaces.PropVariant).GetField("vt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(value, (short)31);
            // The friendly name is copied to unmanaged memory as a Unicode string; a null name is
            // written as an empty string.
            typeof(Torravan.Desktop.Modules.Core.Sounds.Interfaces.PropVariant).GetField("pointerValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(value, System.Runtime.InteropServices.Marshal.StringToHGlobalUni(friendlyName ?? ""));
            var name = (Torravan.Desktop.Modules.Core.Sounds.Interfaces.PropVariant)value;
            // For any property key, GetValue hands out name and returns 1 when there is no
            // friendly name and 0 otherwise.
            store.Setup(p => p.GetValue(ref It.Ref<Torravan.Desktop.Modules.Core.Sounds.Interfaces.PropertyKey>.IsAny, out name)).Returns(friendlyName == null ? 1 : 0);
            var device = new Mock<Torravan.Desktop.Modules.Core.Sounds.Interfaces.IMMDevice>();
            var opened = store.Object;
            // OpenPropertyStore returns 0 and hands out the store in any access mode.
            device.Setup(d => d.OpenPropertyStore(It.IsAny<Torravan.Desktop.Modules.Core.Sounds.Interfaces.StorageAccessMode>(), out opened)).Returns(0);
            return device.Object;
        }

        [Fact]
        public void AnActiveAudioEndpointWithoutAReadableNameLeavesTheOtherEndpointsPlugged()
        {
            var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "sounds.preloadfiles", "" } });
            var unnamed = Endpoint(null);
            var speakers = Endpoint("Speakers");
            var endpoints = new Mock<Torravan.Desktop.Modules.Core.Sounds.Interfaces.IMMDeviceCollection>();
            // Two active endpoints: index 0 has no readable name and index 1 has the name
            // Speakers.
            int count = 2;
            endpoints.Setup(c => c.GetCount(out count)).Returns(0);
            endpoints.Setup(c => c.Item(0, out unnamed)).Returns(0);
            endpoints.Setup(c => c.Item(1, out speakers)).Returns(0);
            var enumerator = new Mock<Torravan.Desktop.Modules.Core.Sounds.Interfaces.IMMDeviceEnumerator>();
            var active = endpoints.Object;
            enumerator.Setup(e => e.EnumAudioEndpoints(It.IsAny<Torravan.Desktop.Modules.Core.Sounds.Interfaces.DataFlow>(), It.IsAny<Torravan.Desktop.Modules.Core.Sounds.Interfaces.DeviceState>(), out active)).Returns(0);
            // The default endpoint is the named one.
            enumerator.Setup(e => e.GetDefaultAudioEndpoint(It.IsAny<Torravan.Desktop.Modules.Core.Sounds.Interfaces.DataFlow>(), It.IsAny<Torravan.Desktop.Modules.Core.Sounds.Interfaces.Role>(), out speakers)).Returns(0);
            var renderer = new Mock<IDSDeviceFrontEnd>();
            // SetupAllProperties lets IsPlugged and IsDefault keep what Initialize assigns; Name
            // is fixed to a text that contains the endpoint's name, Speakers.
            renderer.SetupAllProperties();
            renderer.Setup(r => r.Name).Returns("Speakers (High Definition Audio)");
            var frontEnd = new Mock<IDSFrontEnd>();
            frontEnd.Setup(f => f.GetDevicesOfCat(It.IsAny<Guid>())).Returns(new[] { renderer.Object });
            frontEnd.Setup(f => f.GetMMDeviceEnumerator()).Returns(enumerator.Object);
            container.RegisterInstance(frontEnd.Object);
            Fixtures.Register<IJukebox>(container, "Sounds.Jukebox");

            container.Resolve<IJukebox>().Initialize();

            Assert.True(renderer.Object.IsPlugged);
            Assert.True(renderer.Object.IsDefault);
        }

        [Fact]
        public void TwoUnnamedDispositionCodesOfTheSameOrderCompareAsEqualBothWays()
        {
            // Two separate instances, neither with a name, given the same order 3.
            var first = (IDispositionCodeValue)SdkObjects.Core("Model.BusinessAttributes.DispositionCodeValue");
            var second = (IDispositionCodeValue)SdkObjects.Core("Model.BusinessAttributes.DispositionCodeValue");
            first.Order = 3;
            second.Order = 3;

            Assert.Equal(0, first.CompareTo(second));
            Assert.Equal(0, second.CompareTo(first));
            // Compared with itself, the instance must also give 0.
            Assert.Equal(0, first.CompareTo(first));
        }
    }
}
