using System.Collections.Generic;
using TorbeRel.OmronCore;
using Xunit;

namespace TorbeRel.OmronTests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectRaisesProcessStarted()
        {
            OmronFQ2Control core = new OmronFQ2Control();
            List<string> events = new List<string>();
            core.OnProcessStarted += () => events.Add("started");
            Assert.Equal(0, core.connect("127.0.0.1"));
            Assert.True(core.IsConnected);
            Assert.Equal(new[] { "started" }, events);
        }
    }
}
