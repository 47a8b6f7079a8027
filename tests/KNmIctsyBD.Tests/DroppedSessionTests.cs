/*
 * Checks how a KNmIctsy client behaves once the IdleServer fixture has dropped its session. Each
 * test logs in fresh clients, waits past the one-second idle limit, and only then makes the first
 * call. Progreso and AS_GetRecords are expected to return ordinary answers. Every other call is
 * expected to throw a COMException carrying the client's inactivity text.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace KNmIctsyBD.Tests
{
    /// <summary>
    /// Sessions that the stand-in drops after one idle second.
    /// </summary>
    public class DroppedSessionTests : IClassFixture<IdleServer>
    {
        const string Inactivity = "El tiempo de inactividad ha sido superado";
        readonly IdleServer server;

        public DroppedSessionTests(IdleServer server)
        {
            this.server = server;
        }

        KNmIctsy[] IdleClients(int count)
        {
            KNmIctsy[] clients = Enumerable.Range(0, count).Select(i => server.LoggedIn()).ToArray();
            // 1.5 s is past the server's 1 s idle time, so every session in the batch has expired
            // when its first call arrives. All clients are created before this one sleep, so a
            // batch of any size costs a single wait.
            Thread.Sleep(1500);
            return clients;
        }

        static void Dispose(KNmIctsy[] clients)
        {
            foreach (KNmIctsy client in clients)
            {
                client.Dispose();
            }
        }

        [Fact]
        public void SomeCallsLogInAgainAndReturnTheAnswer()
        {
            KNmIctsy[] clients = IdleClients(2);
            object dataOut;
            string error;
            object parameters = "p1";
            object ownerData = null;
            int count;

            Assert.Equal(0, clients[0].Progreso(new object[] { "P1" }, out dataOut, out error));
            Assert.Equal(new object[] { "P1" }, dataOut);
            object packet = clients[1].AS_GetRecords("Clientes", 3, out count, 0, "", ref parameters, ref ownerData);
            // Params "p1" appears inside brackets, so the scalar reached the server as a one-item
            // array, just as on a live session.
            Assert.Equal("\"Clientes\", 3, 0, \"\", [\"p1\"], null", KNmIctsyTests.Text(packet));
            Dispose(clients);
        }

        [Fact]
        public void TheOtherCallsReportTheInactivityMessage()
        {
            object dataOut;
            string error;
            object ownerData = null;
            object parameters = "";
            int count;
            Action<KNmIctsy>[] calls =
            {
                // Not sent again after a timeout: the first attempt may already have run.
                c => c.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error),
                c => c.AS_ApplyUpdates("Clientes", "delta", 0, out count, ref ownerData),
                c => c.Generic(new object[] { "a" }, out dataOut),
                c => c.AS_DataRequest("Clientes", new object[] { "a" }),
                c => c.AS_GetProviderNames(),
                c => c.AS_GetParams("Clientes", ref ownerData),
                c => c.AS_RowRequest("Clientes", "row", 0, ref ownerData),
                c => c.AS_Execute("Clientes", "run", ref parameters, ref ownerData),
                c => c.BuscarFechaServidor(),
                c => c.ActualizarSalidas("PRG7"),
                c => c.BuscarPathProgramaArreglo(new object[] { "NM001" }, "", "", "", out dataOut),
                c => c.GenerarRMT(new object[] { "r" }),
                c => c.AsignaEmpresa(new object[] { "EMP1" }),
                c => c.Procesar(new object[] { "P1" }, out dataOut, out error),
            };
            // One client per call, because the server aborts a session's channel when it drops it.
            // Each call must therefore be the first one on its own expired session.
            KNmIctsy[] clients = IdleClients(calls.Length);
            for (int i = 0; i < calls.Length; i++)
            {
                COMException e = Assert.Throws<COMException>(() => calls[i](clients[i]));
                // The server's fault text is English and differs from this constant, so the
                // message checked here is built by the client, not passed through from the server.
                Assert.Contains(Inactivity, e.Message);
            }
            Dispose(clients);
        }
    }
}
