// Stand-in for the application server, which can't be had here. It serves the IKGnItemsWCF
// contract over net.tcp without security, one instance per session, and answers each call from
// the request and from what that session has stored. It has no database and runs no SQL.
namespace AppServer
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading;
    using KGnItemsBD.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IKGnItemsWCF
    {
        private string company;
        private readonly Dictionary<string, object> deltas = new Dictionary<string, object>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Opens a host at net.tcp://localhost:{port}/IKGnItemsWCF, the address ServiceWrapper builds.
        /// </summary>
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IKGnItemsWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/IKGnItemsWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            using (Open(int.Parse(args[0])))
            {
                Console.WriteLine("Application server stand-in listening on port " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no informado";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            company = (string)pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[] { company, pDataIN[0] };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            deltas[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            object delta;
            if (!deltas.TryGetValue(ProviderName, out delta))
                throw new FaultException("Proveedor sin datos: " + ProviderName);
            RecsOut = 1;
            OwnerData = string.Join(",", Params);
            return delta;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            return string.Join(",", deltas.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            object value;
            parameters.TryGetValue(ProviderName, out value);
            return value;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            parameters[ProviderName] = Params;
        }
    }
}
