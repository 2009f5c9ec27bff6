using Torravan.Enterprise.Model.ComponentModel;
using Xunit;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// A broker manager on its default broker type hands each event once to a static handler
    /// registered twice, and no more once it is unregistered.
    /// </summary>
    public class DualBrokerManagerTests
    {
        private static int calls;

        private static void OnEvent(string e) { calls++; }

        [Fact]
        public void AStaticHandlerRegisteredTwiceIsCalledOnceAndNotAfterUnregister()
        {
            calls = 0;
            var manager = new DualBrokerManager<string>(new object());
            manager.Register(OnEvent);
            manager.Register(OnEvent);
            manager.Publish("first");
            Assert.Equal(1, calls);

            manager.Unregister(OnEvent);
            manager.Publish("second");
            Assert.Equal(1, calls);
        }
    }
}
