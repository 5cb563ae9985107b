using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KGnItemsBD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KGnItemsBD.Tests
{
    /// <summary>
    /// Each test goes the way a desktop client goes: new KGnItems, Set_Appserver, ProgramLogin, then
    /// the call under test, against the application server stand-in hosted in this process.
    /// </summary>
    public class KGnItemsTests : IDisposable
    {
        private const int Port = 8741;
        /// <summary>
        /// Not readonly because RestartServer replaces it with a new host on the same port.
        /// </summary>
        private ServiceHost host = AppServerService.Open(Port);
        private readonly KGnItems items = new KGnItems();

        public void Dispose()
        {
            items.Dispose();
            // Abort, unlike Close, drops the host at once without waiting for open sessions to
            // end.
            host.Abort();
        }

        private int Login(string user, out object dataOut, out string error)
        {
            items.Set_Appserver("localhost", Port.ToString());
            return items.ProgramLogin(new object[] { user, "clave" }, out dataOut, out error);
        }

        private void Login()
        {
            object dataOut;
            string error;
            Assert.Equal(0, Login("ana", out dataOut, out error));
        }

        [Fact]
        public void Login_AcceptsUserAndRefusesEmptyUser()
        {
            object dataOut;
            string error;
            Assert.Equal(0, Login("ana", out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            Assert.Equal("", error);

            Assert.Equal(1, Login("", out dataOut, out error));
            Assert.Equal("Usuario no informado", error);
        }

        [Fact]
        public void EjecutarSQL_AnswersWithTheAssignedCompanyAndTheSql()
        {
            Login();
            // The host is per session, so the company stored here is what EjecutarSQL on the same
            // session answers with: "E01" and "SELECT 1" give {"E01", "SELECT 1"}.
            items.AsignaEmpresa(new object[] { "E01" });
            object dataOut;
            string error;
            Assert.Equal(0, items.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "E01", "SELECT 1" }, (object[])dataOut);
        }

        [Fact]
        public void Generic_SendsNullVariantAsEmptyString()
        {
            Login();
            object dataOut;
            Assert.Equal(1, items.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_IsCloseToNow()
        {
            Login();
            // The host runs in this process, so server and test read the same clock.
            Assert.True(Math.Abs((items.BuscarFechaServidor() - DateTime.Now).TotalMinutes) < 1);
        }

        [Fact]
        public void ActualizarSalidas_ReachesTheServer()
        {
            Login();
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                items.ActualizarSalidas("P042");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("P042", output.ToString());
        }

        [Fact]
        public void BuscarPathProgramaArreglo_ReturnsTheServerArray()
        {
            Login();
            object dataOut;
            items.BuscarPathProgramaArreglo(new object[] { "P042", "Nomina" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "P042", "Nomina" }, (object[])dataOut);
        }

        [Fact]
        public void GenerarRMT_ReturnsTheServerResult()
        {
            Login();
            Assert.Equal(3, items.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void AppServerData_ApplyUpdatesThenGetRecords()
        {
            Login();
            byte[] packet = { 1, 2, 3 };
            object ownerData = "";
            int errorCount;
            Assert.Equal(DBNull.Value, items.AS_ApplyUpdates("Empleados", packet, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.Equal("Empleados", items.AS_GetProviderNames());

            int recsOut;
            object param = 5;
            Assert.Equal(packet, items.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal("5", ownerData);
            Assert.Equal("", param);

            param = DBNull.Value;
            items.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref param, ref ownerData);
            Assert.Equal("", ownerData);

            COMException ex = Assert.Throws<COMException>(() => items.AS_GetRecords("Cargos", -1, out recsOut, 0, "", ref param, ref ownerData));
            Assert.Contains("Cargos", ex.Message);
        }

        [Fact]
        public void AppServerRequests_DataRequestExecuteGetParamsRowRequest()
        {
            Login();
            Assert.Equal("", items.AS_DataRequest("Empleados", DBNull.Value));
            // A plain string is not accepted as request data: the test expects an
            // InvalidCastException, not a COMException.
            Assert.Throws<InvalidCastException>(() => items.AS_DataRequest("Empleados", "x"));

            object param = "01";
            object ownerData = "";
            items.AS_Execute("Empleados", "UPDATE", ref param, ref ownerData);
            Assert.Equal("01", items.AS_GetParams("Empleados", ref ownerData));

            Assert.Equal("fila", items.AS_RowRequest("Empleados", "fila", 1, ref ownerData));
        }

        [Fact]
        public void Reconnect_ReplaysLoginOnTheNewSession()
        {
            Login();
            items.AsignaEmpresa(new object[] { "E01" });
            RestartServer();

            object dataOut;
            string error;
            Assert.Equal(0, items.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            // The restarted host starts a new session with no company. The call succeeding with
            // null where "E01" was shows that KGnItems reconnected and logged in again, and that
            // AsignaEmpresa was not repeated.
            Assert.Equal(new object[] { null, "SELECT 1" }, (object[])dataOut);

            // A replayed login that the server refuses is reported with the server's text.
            Assert.Equal(1, Login("", out dataOut, out error));
            RestartServer();
            COMException ex = Assert.Throws<COMException>(() => items.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal("Usuario no informado", ex.Message);
        }

        private void RestartServer()
        {
            // Aborting drops the live session, so the client's next call meets a new host with
            // empty state.
            host.Abort();
            host = AppServerService.Open(Port);
        }

        [Fact]
        public void Errors_BeforeSetAppserverAndAfterDispose()
        {
            object dataOut;
            string error;
            // No server address has been set yet; the test expects the failure as a COMException
            // whose message names NullReferenceException.
            COMException ex = Assert.Throws<COMException>(() => items.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Contains("NullReferenceException", ex.Message);

            Login();
            items.Dispose();
            // After Dispose, any call the test makes is expected to fail as a COMException.
            Assert.Throws<COMException>(() => items.BuscarFechaServidor());
        }
    }
}
