/*
 * Logs in with the command-line user and password, then prints the server's date and, decoded as
 * UTF-8 text, the packet AS_GetRecords returns for the named provider. A ProgramLogin result of 1
 * prints only the error text, and the client is disposed in either case.
 */
using System;
using System.Text;
using KNmIctsyBD;

namespace Example
{
    /// <summary>
    /// Plays the COM client's part: Example.exe HOST:PORT SERVICE USER PASSWORD PROVIDER
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            KNmIctsy server = new KNmIctsy();
            server.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            if (server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) == 1)
            {
                Console.WriteLine(error);
            }
            else
            {
                Console.WriteLine(server.BuscarFechaServidor());
                int recsOut;
                object parameters = DBNull.Value;
                object ownerData = null;
                // Count -1 asks for every record, and DBNull parameters stand for no parameters.
                object packet = server.AS_GetRecords(args[4], -1, out recsOut, 0, null, ref parameters, ref ownerData);
                Console.WriteLine(Encoding.UTF8.GetString((byte[])packet));
            }
            server.Dispose();
        }
    }
}
