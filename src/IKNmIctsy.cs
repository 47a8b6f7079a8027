/*
 * Declares the COM-visible interface, under a fixed GUID, that KNmIctsy implements for COM
 * clients. Set_Appserver has to be called first, because it creates the service channel that every
 * other member uses. ProgramLogin's input is kept so that a lost connection can be rebuilt with a
 * fresh login.
 */
using System;
using System.Runtime.InteropServices;
using Midas;


namespace KNmIctsyBD
{
    [ComVisible(true),
    Guid("F9370453-00D1-46A7-B9B7-60A901E3F930")]
    public interface IKNmIctsy
    {
        void Set_Appserver(string valueA, string valueB);


        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIN, out object pDataOUT, out string pStError);
        int Progreso(object pDataIN, out object pDataOUT, out string pStError);
    }
}
