/*
 * Drives connect and disconnect on Hosts made unconnected, and compares the events each Host
 * records, in order. A refused call returns a negative code and raises an "error" event carrying
 * that code. The first refusal is kept for getErrorCode until clearError.
 */
using TorbeRel.OmronCore;
using Xunit;

namespace TorbeRel.OmronTests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectAndDisconnectRaiseTheirEvents()
        {
            using (Host host = new Host(false)) {
                Assert.Equal(0, host.Core.connect(Host.SensorIp));
                Assert.True(host.Core.IsConnected);
                Assert.Equal(Host.SensorIp, host.Core.IpAddress);
                // The "closed" from disconnect follows the "started" raised by connect.
                Assert.Equal(0, host.Core.disconnect());
                Assert.False(host.Core.IsConnected);
                Assert.Equal(new[] { "started", "closed" }, host.Events);
            }
        }

        [Fact]
        public void ConnectFromALocalAddressKeepsTheSensorAddressWhenNoneIsGiven()
        {
            using (Host host = new Host(false)) {
                host.Core.IpAddress = Host.SensorIp;
                // An empty sensor address, with a local address as the second argument, keeps the
                // IpAddress set just before.
                Assert.Equal(0, host.Core.connect("", Host.SensorIp));
                Assert.True(host.Core.IsConnected);
                Assert.Equal(Host.SensorIp, host.Core.IpAddress);
                Assert.Equal(new[] { "started" }, host.Events);
            }
        }

        [Fact]
        public void AMalformedAddressIsRefusedWithAnError()
        {
            using (Host host = new Host(false)) {
                int refusal = host.Core.connect("sensor.local.");
                Assert.True(refusal < 0);
                // A bad local address gives the same refusal code as a bad sensor address, and
                // neither one connects.
                Assert.Equal(refusal, host.Core.connect(Host.SensorIp, "no address"));
                Assert.False(host.Core.IsConnected);
                Assert.Equal(new[] { "error " + refusal, "error " + refusal }, host.Events);
            }
        }

        [Fact]
        public void MeasuringBeforeConnectIsRefusedUntilTheErrorIsCleared()
        {
            using (Host host = new Host(false)) {
                int refusal = host.Core.measure();
                // Ruling out -1000 keeps this code apart from the one the file and index tests
                // expect.
                Assert.True(refusal < 0 && refusal != -1000);
                Assert.Equal(new[] { "error " + refusal }, host.Events);
                Assert.Equal(refusal, host.Core.getErrorCode());
                Assert.Equal(0, host.Core.clearError());
                Assert.Equal(0, host.Core.getErrorCode());
                // Clearing the error does not connect, so imageUpdate is refused with the same
                // code.
                Assert.Equal(refusal, host.Core.imageUpdate());
            }
        }
    }
}
