using System;
using System.Net;
using System.Net.Sockets;
using BridgeServer;

namespace KNmIctsyBD.Tests
{
    /// <summary>
    /// The stand-in application server, started in the test process on a free port of 127.0.0.1.
    /// </summary>
    public class StandInServer : IDisposable
    {
        public readonly string Address;
        readonly BridgeHost host;

        public StandInServer() : this(BridgeHost.DefaultIdleSeconds)
        {
        }

        protected StandInServer(int idleSeconds)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = BridgeHost.Start(Address, "Bridge", "demo", "secret", idleSeconds);
        }

        /// <summary>
        /// A KNmIctsy as a COM client sets it up: Set_Appserver, then ProgramLogin.
        /// </summary>
        public KNmIctsy LoggedIn()
        {
            KNmIctsy client = new KNmIctsy();
            client.Set_Appserver(Address, "Bridge");
            object dataOut;
            string error;
            client.ProgramLogin(new object[] { "demo", "secret" }, out dataOut, out error);
            return client;
        }

        public void Dispose()
        {
            host.Abort();
        }
    }

    /// <summary>
    /// A stand-in server that drops a session after one idle second.
    /// </summary>
    public class IdleServer : StandInServer
    {
        public IdleServer() : base(1)
        {
        }
    }
}
