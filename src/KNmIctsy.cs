/*
 * Implements a COM class that passes each interface and AS_ call to a remote WCF service over one
 * client channel, and turns service errors into COMException. Set_Appserver builds the channel and
 * must run first. ProgramLogin saves its input so InicializaServer can rebuild the channel and log
 * in again. Several methods reconnect through InicializaServer and repeat the request once after a
 * CommunicationException; AS_GetRecords and Progreso also do so after a TimeoutException, and the
 * rest only wrap the error. FaultException is caught before CommunicationException everywhere, so
 * service faults never trigger a reconnect. Dispose closes the channel, or aborts it if faulted.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KactusDiscovery;

namespace KNmIctsyBD
{
[ComVisible(true),
Guid("D45C5DA2-3237-4D41-BA94-B3C268B395BC"),
ClassInterface(ClassInterfaceType.AutoDual),
ProgId("KNmIctsyBD.KNmIctsy")]
public class KNmIctsy: KNmIctsyBD.IKNmIctsy, IAppServer, IDisposable
{
    /// <summary>
    /// Text reported after the exception type name when a call times out, and in some methods also
    /// when the connection fails. The AS_ methods and Generic join the two with no separator; the
    /// other methods put two spaces between them, e.g. "System.TimeoutException  El tiempo de
    /// inactividad...".
    /// </summary>
    private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

    /// <summary>
    /// The channel is not created here, so Set_Appserver has to be called before any forwarding
    /// method.
    /// </summary>
    public KNmIctsy()
    {
    }

    /// <summary>
    /// Channel that every forwarding method calls. It is null until Set_Appserver runs, so a call
    /// made earlier fails with a NullReferenceException, which the general catch clause turns into
    /// a COMException.
    /// </summary>
    private KNmIctsyBD.ServiceReference.IBridgeService com;
    
    
    /// <summary>
    /// Login input saved by the latest ProgramLogin call, which InicializaServer replays to log in
    /// again after a reconnect. g_data_out and g_Txterror only receive the outputs of that replayed
    /// login and are not read anywhere else.
    /// </summary>
    private object g_data_in;
    private object g_data_out;
    private string g_Txterror;
    /// <summary>
    /// Rebuilds the channel from the values saved by the last Set_Appserver, which aborts the
    /// failed one, then logs in again with the saved input. Only a result of 1 counts as failure
    /// and throws. ProgramLogin returns 0 when the login itself hits a communication error or
    /// timeout, so in that case no exception is raised here and the caller goes straight on to its
    /// retry on the new channel.
    /// </summary>
    private void InicializaServer()
    {
        Set_Appserver(g_valueA, g_valueB);
        if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) {
            throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }
    }

    /// <summary>
    /// Last arguments given to Set_Appserver, kept so that InicializaServer can build an equivalent
    /// channel again without the caller supplying them.
    /// </summary>
    private string g_valueA;
    private string g_valueB;
    
    
    public void Set_Appserver(string valueA, string valueB)
    {
        g_valueA = valueA;
        g_valueB = valueB;
        // The previous channel, if any, is aborted before it is replaced.
        if (com != null)
        {
            ((System.ServiceModel.IClientChannel)com).Abort();
        }
        // A new ServiceWrapper is built from the two values on each call and only its Channel is
        // kept. That channel serves all later calls until the next Set_Appserver.
        com = new ServiceWrapper<KNmIctsyBD.ServiceReference.IBridgeService>(valueA, valueB).Channel;
    }
    
    
    private void OnChannelFaulted(object sender, EventArgs e)
    {
    }



    #region AppServer
    /// <summary>
    /// Actualiza los cambios en el servidor
    /// </summary>
    /// <param name="ProviderName">Nombre del Provider a usar</param>
    /// <param name="Delta">Cambios</param>
    /// <param name="MaxErrors">Máximo número de errores a aceptar</param>
    /// <param name="ErrorCount">Número de errores encontrados</param>
    /// <param name="OwnerData">Owner Data a ser enviados con la llamada</param>
    /// <returns>Pendientes por actualizar en el servidor por errores</returns>
    public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
    {
        try
        {
            object res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
            // A null result is returned as DBNull.Value, which COM interop hands to the caller as
            // a null variant (VT_NULL), whereas a plain null would arrive as an empty one.
            if (res is null)
            {
                return DBNull.Value;
            }
            else
            {
                return res;
            }
        }
        catch (System.ServiceModel.FaultException eS)
        {
            // FaultException derives from CommunicationException, so this clause must stay above
            // the next one. Otherwise a fault reported by the service would be handled as a lost
            // connection, and the update would be sent a second time.
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // Reconnects, logs in again and repeats the update once. An exception thrown by this
            // second attempt is not handled by the clauses below; it leaves the method as thrown,
            // not as a COMException.
            InicializaServer();

            object res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
            if (res is null)
            {
                return DBNull.Value;
            }
            else
            {
                return res;
            }
        }
        catch (System.TimeoutException eT)
        {
            // A timeout is not retried: the first attempt may already have applied the delta on the
            // server, so it is reported with the inactivity message.
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            // Any other error is reported as the exception's full type name followed directly by
            // its message.
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

    /// <summary>
    /// Obtiene registros del Servidor
    /// </summary>
    /// <param name="ProviderName">Nombre del Provider a usar</param>
    /// <param name="Count">Cantidad de registros a obtener</param>
    /// <param name="RecsOut">Número de registros obtenidos</param>
    /// <param name="Options">Opciones del Provider a usar</param>
    /// <param name="CommandText">Texto de comando a usar</param>
    /// <param name="Params">Parámetros a usar</param>
    /// <param name="OwnerData">OwnerData a usar</param>
    /// <returns>Los datos obtenidos</returns>
    public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText,
    ref object Params, ref object OwnerData)
    {
        // A null command text is sent as an empty string.
        if (CommandText is null)
        {
            CommandText = "";
        }

        // Params is normalised to the object[] that the service contract requires. DBNull first
        // becomes "", then any value that is not an array is wrapped in a one-element array: 5
        // becomes {5} and DBNull becomes {""}. An object[] is passed as it is.
        if (Params is DBNull)
        {
            Params = "";
        }

        object[] par;

        if (Params is object[] && !(Params is DBNull))
        {
            par = (object[])Params;
        }
        else
        {
            par = new object[1];
            par[0] = Params;
        }
        try
        {
            object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
            // par goes to the service by ref, but what comes back in it is not copied to the
            // caller. The caller's Params is set to an empty string after every successful
            // attempt.
            Params = "";

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            InicializaServer();

            object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
            Params = "";

            return res;
        }
        catch (System.TimeoutException eT)
        {
            // Unlike AS_ApplyUpdates, a timeout here also leads to a reconnect and one more
            // attempt, just as a communication error does above.
            InicializaServer();

            object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
            Params = "";

            return res;
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

        /// <summary>
        /// Hace requerimientos definidos por el usuario
        /// </summary>
        /// <param name="ProviderName">Nombre del Provider a usar</param>
        /// <param name="Data">Datos a usar</param>
        /// <returns>Datos retornados</returns>
        public object AS_DataRequest(string ProviderName, object Data)
    {
        object[] datos;
        // Data must be DBNull or an object[]; DBNull is sent as {""}. The cast runs before the
        // try, so a value of any other type raises InvalidCastException directly to the caller
        // rather than a COMException.
        if (!(Data is DBNull))
        {
            datos = (object[])Data;
        }
        else
        {
            datos = new object[1];
            datos[0] = "";
        }

        try
        {
            return com.AS_DataRequest(ProviderName, datos);
        }
        catch(System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch(System.ServiceModel.CommunicationException eCE)
        {
            // A lost connection gets one reconnect and retry. A timeout, below, is reported
            // without retrying.
            InicializaServer();

            return com.AS_DataRequest(ProviderName, datos);
        }
        catch(System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

        /// <summary>
        /// Obtiene los nombres de los Providers en el servidor
        /// </summary>
        /// <returns>Array con nombre de Providers</returns>
        public object AS_GetProviderNames()
    {
        try
        {
            return com.AS_GetProviderNames();
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // Same handling as AS_DataRequest: reconnect and retry once on a communication error
            // only, and an exception from the retry is not converted.
            InicializaServer();

            return com.AS_GetProviderNames();
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

        /// <summary>
        /// Obtiene los parámetros del Provider usado por AppServer
        /// </summary>
        /// <param name="ProviderName">Nombre del Provider a usar</param>
        /// <param name="OwnerData">OwnerData</param>
        /// <returns>PArámetros del Provider</returns>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
    {
        try
        {
            return com.AS_GetParams(ProviderName, ref OwnerData);
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // Reconnects and retries once. OwnerData passes by ref to both attempts, so the caller
            // sees whatever the successful attempt returns in it.
            InicializaServer();

            return com.AS_GetParams(ProviderName, ref OwnerData);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

        /// <summary>
        /// Hace requerimientos de Row
        /// </summary>
        /// <param name="ProviderName">Nombre del Provider a usar</param>
        /// <param name="Row">Row a usar</param>
        /// <param name="RequestType">Tipo de requerimiento</param>
        /// <param name="OwnerData">OwnerData a usar</param>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
    {
        try
        {
            // Row is forwarded unchanged, without the DBNull or array conversion that
            // AS_GetRecords and AS_DataRequest apply.
            return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // One reconnect and retry on a lost connection. A timeout is reported without
            // retrying.
            InicializaServer();

            return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }

        /// <summary>
        /// Método para ejecutar
        /// </summary>
        /// <param name="ProviderName">Nombre del Provider a usar</param>
        /// <param name="CommandText">Texto de comando a usar</param>
        /// <param name="Params">Parámetros</param>
        /// <param name="OwnerData">OwnerData</param>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
    {
        try
        {
            // Params and OwnerData pass straight through by ref, so values returned by the service
            // reach the caller. AS_GetRecords, in contrast, resets Params to an empty string.
            com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // A lost connection is not retried here. It is converted with the exception's own
            // message rather than the inactivity text.
            throw new System.Runtime.InteropServices.COMException(eCE.Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    #endregion AppServer
    #region servicio
    /// <summary>
    /// Login del sistema
    /// </summary>
    public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
    {
        try
        {
            // Saved before the cast and the service call, so InicializaServer replays this input
            // even when this login fails.
            g_data_in = p_data_in;
            object[] datos = (object[])p_data_in;
            object[] out_localdata;

            int res = com.ProgramLogin(datos, out out_localdata, out p_txtError);

            p_data_out = out_localdata;

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // A lost connection or timeout is reported through the return value and p_txtError
            // instead of an exception. p_data_out becomes a boxed 0 rather than an array, and the
            // result is 0, which InicializaServer does not treat as failure.
            p_data_out = 0;
            p_txtError = eCE.Message;
            return 0;
        }
        catch(System.TimeoutException eT)
        {
            p_data_out = 0;
            p_txtError = eT.Message;
            return 0;
        }
        catch( Exception e)
        {
            // Other errors carry only their message, without the type name that the other methods
            // put in front of it.
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }

    }

    /// <summary>
    /// Método genérico
    /// </summary>
    public int Generic(object pDataIN, out object pDataOUT)
    {
        object[] datos;

        // DBNull input is sent as {""}; any other value must be an object[]. Because this cast
        // runs outside the try, an input of another type raises InvalidCastException rather than a
        // COMException.
        if (pDataIN is DBNull)
        {
            datos = new object[1];
            datos[0] = "";
        }
        else {
            datos = (object[])pDataIN;
        }

        try
        {
            object[] outDatos;

            int res = com.Generic(datos, out outDatos);
            pDataOUT = outDatos;

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // A lost connection is not retried. It is reported with the inactivity text, just like
            // a timeout.
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }

    }

    /// <summary>
    /// Busca la fecha en el servidor
    /// </summary>
    /// <returns>Fecha del servidor</returns>
    public DateTime BuscarFechaServidor()
    {
        try
        {
            return com.BuscarFechaServidor();
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // Communication errors and timeouts are both reported as the type name, two spaces and
            // the inactivity text, with no reconnect.
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }

    }

    /// <summary>
    /// Actualiza las salidas en el servidor
    /// </summary>
    /// <param name="pStCodProg">Código de programa</param>
    public void ActualizarSalidas(string pStCodProg)
    {
        try
        {
            com.ActualizarSalidas(pStCodProg);

        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // As in BuscarFechaServidor, no error path reconnects, so a dropped channel stays
            // unusable until Set_Appserver or a retrying method rebuilds it.
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
    {
        try
        {
            // The cast is inside the try, so an argument that is not an object[] surfaces as a
            // COMException naming InvalidCastException. The result array reaches the caller only
            // through pDataOUT.
            object[] datos = (object[])pArrPrograma;
            object[] d_out;
            com.BuscarPathProgramaArreglo(datos, pStParams, pStTipUsua, pStCodUsua, out d_out);
            pDataOUT = d_out;
        }
        catch ( System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    /// <summary>
    /// Para generar RMTs
    /// </summary>
    /// <param name="pDataIN">Datos de entrada para Reportes</param>
    public int GenerarRMT(object pDataIN)
    {
        try
        {

            // The input must be an object[]. The service's integer result is returned unchanged,
            // and no error path retries.
            object[] datos = (object[])pDataIN;

            return com.GenerarRMT(datos);

        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    /// <summary>
    /// Asigna una empresa
    /// </summary>
    /// <param name="pDataIN">Información de empresa a asignar</param>
    public void AsignaEmpresa(object pDataIN)
    {
        try
        {
            // The input must be an object[]. There is no result, and failures of any kind are only
            // reported, never retried.
            object[] datos = (object[])pDataIN;
            com.AsignaEmpresa(datos);

        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    /// <summary>
    /// Ejecuta el SQL
    /// </summary>
    /// <param name="pDataIN">SQL a ejecutar</param>
    /// <param name="pDataOUT">Datos de respuesta</param>
    /// <param name="pStError">Texto de Error</param>
    public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
    {
        try
        {
            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.EjecutarSQL(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // A dropped connection replays the login and runs the SQL once more. A timeout is not
            // retried, because the first attempt may already have run the statement on the server.
            InicializaServer();

            // datos and out_datos belong to the try block's scope, so the retry has to cast
            // pDataIN again. An exception thrown here leaves the method without conversion.
            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.EjecutarSQL(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    /// <summary>
    /// Ejecuta procesos
    /// </summary>
    /// <param name="pDataIN">Datos de entrada</param>
    /// <param name="pDataOUT">Datos de salida</param>
    /// <param name="pStError">Texto de Error</param>
    public int Procesar(object pDataIN, out object pDataOUT, out string pStError)
    {
        try
        {
            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.Procesar(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // Processing requests are not retried, whether the connection is lost or the call
            // times out.
            throw new System.Runtime.InteropServices.COMException(eCE.GetType().FullName + "  " + Message);
        }
        catch (System.TimeoutException eT)
        {
            throw new System.Runtime.InteropServices.COMException(eT.GetType().FullName + "  " + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }

    /// <summary>
    /// Progress queries reconnect and retry once on both communication errors and timeouts, like
    /// AS_GetRecords.
    /// </summary>
    public int Progreso(object pDataIN, out object pDataOUT, out string pStError)
    {
        try
        {
            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.Progreso(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (System.ServiceModel.FaultException eS)
        {
            throw new System.Runtime.InteropServices.COMException(eS.Message);
        }
        catch (System.ServiceModel.CommunicationException eCE)
        {
            // The try block's locals are out of scope here, so the input is cast again for the
            // second call. An exception from that call leaves the method unconverted.
            InicializaServer();

            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.Progreso(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (System.TimeoutException eT)
        {
            // A timeout takes the same path as a lost connection: reconnect, log in again, retry
            // once.
            InicializaServer();

            object[] datos = (object[])pDataIN;
            object[] out_datos;

            int res = com.Progreso(datos, out out_datos, out pStError);
            pDataOUT = out_datos;

            return res;
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
        }
    }
    #endregion servicio

    #region IDisposable Members
    public void Dispose()
    {
        if (com != null)
        {
            // A faulted WCF channel must be aborted, because calling Close on it throws. A channel
            // in any other state is closed normally.
            if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }
            else
            {
                ((System.ServiceModel.IClientChannel)com).Close();
            }
        }
    }
    #endregion

}
}
