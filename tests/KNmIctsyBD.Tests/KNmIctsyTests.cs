using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KNmIctsyBD.Tests
{
    public class KNmIctsyTests : IClassFixture<StandInServer>, IDisposable
    {
        readonly StandInServer server;
        readonly KNmIctsy client;
        object dataOut;
        string error;

        public KNmIctsyTests(StandInServer server)
        {
            this.server = server;
            client = server.LoggedIn();
        }

        public void Dispose()
        {
            client.Dispose();
        }

        internal static string Text(object packet)
        {
            return Encoding.UTF8.GetString((byte[])packet);
        }

        /// <summary>
        /// What the in-process stand-in prints while the call runs.
        /// </summary>
        static string Printed(Action call)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            // The in-process server writes from its own threads, so the capturing writer is
            // synchronized. Console.Out is process-wide, so it is restored in finally even when
            // the call throws.
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                call();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        [Fact]
        public void ProgramLoginReturnsTheServersCodeDataAndError()
        {
            Assert.Equal(1, client.ProgramLogin(new object[] { "demo", "wrong" }, out dataOut, out error));
            Assert.Equal("Wrong user or password", error);
            Assert.Equal(0, client.ProgramLogin(new object[] { "demo", "secret" }, out dataOut, out error));
            Assert.Equal(new object[] { "demo" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void BuscarFechaServidorReturnsTheServersDate()
        {
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void GenericSendsTheDataAndReturnsTheAnswer()
        {
            Assert.Equal(2, client.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, dataOut);
        }

        [Fact]
        public void ActualizarSalidasSetsTheSessionsProgram()
        {
            string printed = Printed(() =>
            {
                client.ActualizarSalidas("PRG7");
                client.BuscarFechaServidor();
            });
            // The server prints each call's line before that call takes effect, so the program set
            // by ActualizarSalidas first shows on the line of the next call.
            Assert.Contains("program \"PRG7\": BuscarFechaServidor()", printed);
        }

        [Fact]
        public void AsignaEmpresaSetsTheSessionsCompany()
        {
            string printed = Printed(() =>
            {
                client.AsignaEmpresa(new object[] { "EMP1" });
                client.BuscarFechaServidor();
            });
            // Each test's session is new, so the program is still null, while the company is the
            // first item of the array sent.
            Assert.Contains("company \"EMP1\", program null: BuscarFechaServidor()", printed);
        }

        [Fact]
        public void BuscarPathProgramaArregloReturnsAPathForEachProgram()
        {
            client.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "A", "demo", out dataOut);
            object[] paths = (object[])dataOut;
            Assert.Equal(2, paths.Length);
            Assert.Equal("NM002", Path.GetFileName((string)paths[1]));
        }

        [Fact]
        public void GenerarRMTReturnsTheServersAnswer()
        {
            Assert.Equal(3, client.GenerarRMT(new object[] { "r", 1, 2 }));
        }

        [Fact]
        public void EjecutarSQLReturnsTheServersAnswer()
        {
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void ProcesarAndProgresoReturnTheServersAnswer()
        {
            Assert.Equal(0, client.Procesar(new object[] { "P1" }, out dataOut, out error));
            Assert.Equal(new object[] { "P1" }, dataOut);
            Assert.Equal(0, client.Progreso(new object[] { "P1", 50 }, out dataOut, out error));
            Assert.Equal(new object[] { "P1", 50 }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void AS_GetRecordsSendsItsValuesAndGivesParamsBackEmpty()
        {
            int recsOut;
            object parameters = new object[] { "p1", 2 };
            object ownerData = "own";
            object packet = client.AS_GetRecords("Clientes", 10, out recsOut, 1, "where x", ref parameters, ref ownerData);
            // The packet lists provider, Count, Options and CommandText, then Params and OwnerData
            // as the server received them, with the two-item array shown in brackets.
            Assert.Equal("\"Clientes\", 10, 1, \"where x\", [\"p1\", 2], \"own\"", Text(packet));
            Assert.Equal(10, recsOut);
            // Although an array went out, the ref parameters comes back as an empty string.
            Assert.Equal("", parameters);
        }

        [Fact]
        public void AS_GetParamsReturnsTheServersPacket()
        {
            object ownerData = "own";
            Assert.Equal("\"Clientes\", \"own\"", Text(client.AS_GetParams("Clientes", ref ownerData)));
        }

        [Fact]
        public void AS_GetProviderNamesReturnsTheProvidersTheSessionUsed()
        {
            object ownerData = null;
            client.AS_GetParams("Clientes", ref ownerData);
            client.AS_GetParams("Empleados", ref ownerData);
            Assert.Equal("[\"Clientes\", \"Empleados\"]", Text(client.AS_GetProviderNames()));
        }

        [Fact]
        public void AS_RowRequestReturnsTheServersPacket()
        {
            object ownerData = "own";
            Assert.Equal("\"Clientes\", \"row\", 2, \"own\"", Text(client.AS_RowRequest("Clientes", "row", 2, ref ownerData)));
        }

        [Fact]
        public void AS_DataRequestSendsTheDataArray()
        {
            Assert.Equal("\"Clientes\", [\"a\", 1]", Text(client.AS_DataRequest("Clientes", new object[] { "a", 1 })));
        }

        [Fact]
        public void AS_ApplyUpdatesTurnsANullResultIntoDBNull()
        {
            int errorCount;
            object ownerData = "own";
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Clientes", "delta", 5, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
        }

        [Fact]
        public void AS_ExecuteSendsItsValues()
        {
            object parameters = "p1";
            object ownerData = "own";
            // AS_Execute returns nothing, so its arguments are checked through the line the server
            // prints.
            string printed = Printed(() => client.AS_Execute("Clientes", "run", ref parameters, ref ownerData));
            Assert.Contains("AS_Execute(\"Clientes\", \"run\", \"p1\", \"own\")", printed);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            // The class's own Dispose runs again after this test, so a second Dispose on the same
            // client must not throw.
            client.Dispose();
            COMException e = Assert.Throws<COMException>(() => client.BuscarFechaServidor());
            // The failure surfaces as a COMException whose message begins with the exception's
            // type name.
            Assert.StartsWith("System.ObjectDisposedException", e.Message);
        }

        [Fact]
        public void ACallBeforeLoginGivesTheServersFaultText()
        {
            using (KNmIctsy other = new KNmIctsy())
            {
                other.Set_Appserver(server.Address, "Bridge");
                COMException e = Assert.Throws<COMException>(() => other.Generic(new object[] { "a" }, out dataOut));
                Assert.Equal("A login is needed before Generic", e.Message);
            }
        }

        [Fact]
        public void DBNullAndNullInputsAreSentAsEmptyStrings()
        {
            client.Generic(DBNull.Value, out dataOut);
            // DBNull goes out as a one-item array holding an empty string, which Generic echoes
            // back.
            Assert.Equal(new object[] { "" }, dataOut);
            Assert.Equal("\"Clientes\", [\"\"]", Text(client.AS_DataRequest("Clientes", DBNull.Value)));

            int recsOut;
            object parameters = DBNull.Value;
            object ownerData = null;
            object packet = client.AS_GetRecords("Clientes", 0, out recsOut, 0, null, ref parameters, ref ownerData);
            // A null CommandText arrives as "", DBNull Params arrives as [""], and Count 0 passes
            // through to RecsOut.
            Assert.Equal("\"Clientes\", 0, 0, \"\", [\"\"], null", Text(packet));
            Assert.Equal("", parameters);
            parameters = 5;
            packet = client.AS_GetRecords("Clientes", 0, out recsOut, 0, "", ref parameters, ref ownerData);
            // A scalar Params such as 5 is wrapped into a one-item array.
            Assert.Equal("\"Clientes\", 0, 0, \"\", [5], null", Text(packet));
        }

        [Fact]
        public void AValueThatIsNotAnArrayIsRefused()
        {
            Assert.Throws<InvalidCastException>(() => client.AS_DataRequest("Clientes", "x"));
            Assert.Throws<InvalidCastException>(() => client.Generic("x", out dataOut));
            // Generic and AS_DataRequest let the InvalidCastException through as it is. GenerarRMT
            // instead reports it as a COMException whose message starts with that exception's type
            // name.
            COMException e = Assert.Throws<COMException>(() => client.GenerarRMT("x"));
            Assert.StartsWith("System.InvalidCastException", e.Message);
        }
    }
}
