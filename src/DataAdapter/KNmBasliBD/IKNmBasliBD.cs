/*
 * Declares the COM-visible contract of KNmBasli. Its payloads are typed object so they cross COM
 * as variants, and the implementation casts them to object[] for the WCF service.
 */
using System;
using System.Runtime.InteropServices;


namespace KNmBasliBD
{
    [ComVisible(true)]
    [System.Runtime.InteropServices.Guid("C3E78C57-3BB5-46C3-A92B-F3B5BB966235")]
    public interface IKNmBasli
    {
        /// <summary>
        /// Call this before any other member, because it creates the service client that all of
        /// them use.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);

        #region Public
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);//Ejecuta instrucciones SQL originales.
        #endregion
    }
}
