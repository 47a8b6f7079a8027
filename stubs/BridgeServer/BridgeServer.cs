// Stand-in for the application server: hosts the project's own session contract
// (KNmIctsyBD.ServiceReference.IBridgeService) and answers from what each call received and from
// its session. It is no real server: there is no database, no report and no process behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using KNmIctsyBD.ServiceReference;

namespace BridgeServer
{
    public class BridgeHost : ServiceHost
    {
        public readonly string User;
        public readonly string Password;
        public readonly TimeSpan Idle;
        public const int DefaultIdleSeconds = 600;

        BridgeHost(string user, string password, int idleSeconds) : base(typeof(BridgeService))
        {
            User = user;
            Password = password;
            Idle = TimeSpan.FromSeconds(idleSeconds);
        }

        /// <summary>
        /// Opens the service at net.tcp://{hostPort}/{service}, the address ServiceWrapper builds.
        /// </summary>
        public static BridgeHost Start(string hostPort, string service, string user, string password, int idleSeconds = DefaultIdleSeconds)
        {
            BridgeHost host = new BridgeHost(user, password, idleSeconds);
            host.AddServiceEndpoint(typeof(IBridgeService), new NetTcpBinding(SecurityMode.None),
                "net.tcp://" + hostPort + "/" + service);
            // Under Mono's default throttle a new session waits once some ten are open.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 100 });
            host.Open();
            return host;
        }

        // BridgeServer.exe HOST:PORT SERVICE USER PASSWORD [IDLE_SECONDS]
        static void Main(string[] args)
        {
            BridgeHost host = Start(args[0], args[1], args[2], args[3], args.Length > 4 ? int.Parse(args[4]) : DefaultIdleSeconds);
            Console.WriteLine("listening on " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class BridgeService : IBridgeService
    {
        bool loggedIn;
        DateTime lastCall = DateTime.Now;
        object company;
        string program;
        readonly List<string> providers = new List<string>();

        static BridgeHost Host
        {
            get { return (BridgeHost)OperationContext.Current.Host; }
        }

        /// <summary>
        /// Prints the call's line and returns the text of its values. A session idle for longer than
        /// the host's idle time is dropped, and a session with no login may only log in.
        /// </summary>
        string Take(string call, params object[] values)
        {
            string text = string.Join(", ", values.Select(Text));
            Console.WriteLine("company " + Text(company) + ", program " + Text(program) + ": " + call + "(" + text + ")");
            if (DateTime.Now - lastCall > Host.Idle)
            {
                Console.WriteLine("session dropped after " + Host.Idle.TotalSeconds + " s of inactivity");
                OperationContext.Current.Channel.Abort();
                throw new FaultException("The session was dropped for inactivity");
            }
            lastCall = DateTime.Now;
            if (!loggedIn && call != "ProgramLogin")
            {
                throw new FaultException("A login is needed before " + call);
            }
            return text;
        }

        static string Text(object value)
        {
            if (value is object[] items)
            {
                return "[" + string.Join(", ", items.Select(Text)) + "]";
            }
            if (value is string s)
            {
                return "\"" + s + "\"";
            }
            return value == null ? "null" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        byte[] Packet(string provider, string call, params object[] values)
        {
            byte[] packet = Encoding.UTF8.GetBytes(Take(call, new object[] { provider }.Concat(values).ToArray()));
            if (!providers.Contains(provider))
            {
                providers.Add(provider);
            }
            return packet;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Take("ProgramLogin", pDataIN.FirstOrDefault());
            loggedIn = pDataIN.Length > 1 && Equals(pDataIN[0], Host.User) && Equals(pDataIN[1], Host.Password);
            pDataOUT = loggedIn ? new object[] { Host.User } : new object[0];
            pStError = loggedIn ? "" : "Wrong user or password";
            return loggedIn ? 0 : 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Take("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo("Procesar", pDataIN, out pDataOUT, out pStError);
        }

        public int Progreso(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo("Progreso", pDataIN, out pDataOUT, out pStError);
        }

        int Echo(string call, object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Take(call, pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Take("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Take("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Take("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "programs");
            pDataOUT = pArrPrograma.Select(p => (object)Path.Combine(folder, Convert.ToString(p))).ToArray();
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Take("AsignaEmpresa", pDataIN);
            company = pDataIN[0];
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Take("ActualizarSalidas", pStCodProg);
            program = pStCodProg;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            // RecsOut just echoes the requested Count, -1 included, whereas a MIDAS provider
            // reports how many records it actually returned.
            RecsOut = Count;
            return Packet(ProviderName, "AS_GetRecords", Count, Options, CommandText, Params, OwnerData);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Packet(ProviderName, "AS_GetParams", OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Packet(ProviderName, "AS_RowRequest", Row, RequestType, OwnerData);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Packet(ProviderName, "AS_DataRequest", new object[] { Data });
        }

        public object AS_GetProviderNames()
        {
            Take("AS_GetProviderNames");
            // Lists only the providers this session has called, in order of first use, whereas a
            // MIDAS application server's AS_GetProviderNames lists every provider it exports.
            return Encoding.UTF8.GetBytes(Text(providers.ToArray<object>()));
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Packet(ProviderName, "AS_ApplyUpdates", Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Packet(ProviderName, "AS_Execute", CommandText, Params, OwnerData);
        }
    }
}
