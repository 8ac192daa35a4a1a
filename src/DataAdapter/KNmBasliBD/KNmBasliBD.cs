/*
 * Exposes a WCF service to COM clients. Each public method forwards its arguments to the client
 * channel held in com and turns WCF exceptions into COMException. Set_Appserver must run first,
 * because it creates com and saves the two values needed to rebuild it; ProgramLogin then saves
 * its input so InicializaServer can recreate the channel and log in again. On a
 * CommunicationException, AS_ApplyUpdates, AS_GetRecords, AS_DataRequest, AS_GetProviderNames,
 * AS_GetParams, AS_RowRequest and EjecutarSQL reconnect through InicializaServer and repeat the
 * call once, and AS_GetRecords does the same on a timeout. Dispose closes or aborts the channel.
 */
namespace KNmBasliBD
{
    using System;
    using System.Runtime.InteropServices;
    using Midas;
    using KactusDiscovery;
    using System.ServiceModel;


    /// <summary>
    /// COM registration and clients find this class by the fixed Guid and ProgId, so changing
    /// either detaches existing clients. AutoDual publishes a class interface that supports both
    /// early and late binding.
    /// </summary>
    [Guid("E5588BBA-9968-41BF-93F8-DFF601C01079"), ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmBasliBD.KNmBasli")]
    [ComVisible(true)]
    public class KNmBasli : IKNmBasli, IAppServer, IDisposable
    {

        #region  Configuracion iniciar IIS para test = cliente
        /// <summary>
        /// Text appended to the exception type name in the COMException raised for timeouts, and in
        /// several methods for communication failures.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Service client that every method calls through. It stays null until Set_Appserver runs,
        /// so an earlier call ends in the catch-all as a COMException naming
        /// NullReferenceException.
        /// </summary>
        private ServiceReference.IKNmBasliWCF com;

        /// <summary>
        /// Last login input, saved by ProgramLogin and replayed by InicializaServer; g_data_out and
        /// g_Txterror receive the outputs of that replay.
        /// </summary>
        object g_data_in; //Guarda datos iniciales para volver a generar cliente http
        object g_data_out;//Guarda datos iniciales para volver a generar cliente http
        
        string g_Txterror;//Guarda datos iniciales para volver a generar cliente http
        /// <summary>
        /// The two values from the last Set_Appserver call, passed again by InicializaServer to
        /// rebuild the client.
        /// </summary>
        string g_valueA;//Guarda datos iniciales para volver a generar cliente http
        string g_valueB;//Guarda datos iniciales para volver a generar cliente http

        /// <summary>
        /// Does no setup of its own, so Set_Appserver must be called before any service method.
        /// </summary>
        public KNmBasli()
        {
          

        }

        /// <summary>
        /// Rebuilds the client from the saved values and repeats the saved login, so it depends on
        /// Set_Appserver and ProgramLogin having run before. It is only called from catch blocks,
        /// so whatever it throws leaves the calling method without passing through that method's
        /// other handlers.
        /// </summary>
        private void InicializaServer()
        {
            //Crea Cliente HTTP
            Set_Appserver(g_valueA, g_valueB);

            //Datos de Registro HTTP
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                // A result of 1 is treated as failure. For example, if the repeated login hits
                // another CommunicationException, ProgramLogin returns 1 with that message in
                // g_Txterror, and this line throws it to the COM caller.
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Both values are saved before the client is created, so InicializaServer can repeat
        /// exactly this call.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            
            // The Channel of a new ServiceWrapper built from the two values becomes the client;
            // Dispose later casts it to IClientChannel.
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmBasliWCF>(valueA, valueB).Channel;
          
 
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// A faulted channel is aborted, because calling Close on it throws. Otherwise Close is
        /// tried, and a CommunicationException raised during Close falls back to Abort.
        /// </summary>
        public void Dispose()
        {

            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    try
                    {
                        ((IClientChannel)com).Close();
                    }
                    catch (CommunicationException)
                    {
                        ((IClientChannel)com).Abort();//Sesion caida sin canal en falla
                    }
            }
        }
        #endregion

        /// <summary>
        /// Forwards an update batch to the service. Only a CommunicationException leads to a
        /// reconnect and a second attempt with the same arguments; every other failure is reported
        /// as a COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {

            try
            {
                object _ret_AS_ApplyUpdates = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null reply reaches the COM caller as DBNull.Value, which COM receives as a
                // null variant; any other reply is passed through unchanged.
                if (_ret_AS_ApplyUpdates == null)
                    return System.DBNull.Value;
                else
                    return _ret_AS_ApplyUpdates;
            }

            catch (System.ServiceModel.FaultException e)
            {
                // Service faults keep only their message, while the other handlers prefix the full
                // exception type name.
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();//Reiniciar WCFHTTP en el conexiones caidas
                // If this second attempt fails too, its exception escapes without the COMException
                // wrapping applied by the handlers below.
                object _ret_AS_ApplyUpdates = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (_ret_AS_ApplyUpdates == null)
                    return System.DBNull.Value;
                else
                    return _ret_AS_ApplyUpdates;
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);//El servidor pudo aplicarlo ya: no se repite
            }
            catch (Exception e)
            {
                // The catch-all joins the type name and the message with no separator, for example
                // "System.InvalidCastException" followed directly by the message text.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }


        /// <summary>
        /// Normalises COM inputs before forwarding them: a null CommandText becomes an empty
        /// string, and Params is always sent to the service as object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            //Correccion para DataAdapter Kactus
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] _param;
            // An object[] is sent as it is. Any other value, such as the int 5, is wrapped as {5},
            // and DBNull, already turned into "" above, becomes {""}.
            if (Params is object[] && !(Params is System.DBNull))
                _param = (object[])Params;
            else
            {
                _param = new object[1];
                _param[0] = Params;
            }

            try
            {
                object _ret_AS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _param, ref OwnerData);
                // The caller's Params is reset to an empty string, and values the service returns
                // through the array are not copied back.
                Params = "";
                return _ret_AS_GetRecords;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object _ret_AS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _param, ref OwnerData);
                Params = "";
                return _ret_AS_GetRecords;
                
            }
            catch (System.TimeoutException)
            {
                // A timeout here is handled like a dropped connection: the method reconnects and
                // makes one more attempt.
                InicializaServer();
                object _ret_AS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _param, ref OwnerData);
                Params = "";
                return _ret_AS_GetRecords;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
                
            }
        }

        /// <summary>
        /// DBNull becomes {""}. The cast sits outside the try, so any other non-null value that is
        /// not object[] throws InvalidCastException to the caller unwrapped.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] _param;
            if (!(Data is System.DBNull))
                _param = (object[])Data;
            else
            {
                _param = new object[1];
                _param[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, _param);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();//Reiniciar WCFHTTP en el conexiones caidas
                return com.AS_DataRequest(ProviderName, _param);


            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Takes no input, so after a reconnect the retry repeats the call unchanged.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();//Reiniciar WCFHTTP en el conexiones caidas
                return com.AS_GetProviderNames();

            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by ref in both attempts, and the caller receives the service's
        /// updated value only from a call that succeeds.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();//Reiniciar WCFHTTP en el conexiones caidas
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Row is forwarded unchanged, without the DBNull or array conversion that AS_DataRequest
        /// and AS_GetRecords apply.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Unlike the other AS_ methods, a CommunicationException here is not retried. It becomes a
        /// COMException carrying only its message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);

            }
            catch (System.TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code. Communication failures and timeouts do not throw:
        /// they return 1, set p_data_out to the boxed int 0 and set p_txtError to the exception
        /// message, so callers must test the result before reading the outputs. Faults and other
        /// errors, including a non-array p_data_in, throw COMException with the message alone.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            
            try
            {
                // Saved before the cast and the call, so InicializaServer replays the latest input
                // even when this login failed.
                g_data_in = p_data_in; //AGREGE REGISTRO PARA VOLVER A GENERAR HTTP
                object[] _pDataIN = (object[])p_data_in;
                object[] _pDataOUT;
                int _ret_ProgramLogin = com.ProgramLogin(_pDataIN, out _pDataOUT, out p_txtError);
                p_data_out = _pDataOUT;
                return _ret_ProgramLogin; 
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // The out value is an int rather than an array, so a COM caller that reads it
                // without checking the result gets 0.
                p_data_out = 0;
                p_txtError = e.Message;
                
                return 1;
            }
            catch (System.TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }


        /// <summary>
        /// DBNull input becomes {""} before the call. Any other non-null, non-array value fails the
        /// cast outside the try and escapes unwrapped. Communication failures are reported with the
        /// inactivity text and are not retried.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;
            if (pDataIN is System.DBNull)
            {
                _pDataIN = new object[1];
                _pDataIN[0] = "";
            }
            else
                _pDataIN = (object[])pDataIN;
            try
            {
                object[] _pDataOUT;
                int _ret_Generic = com.Generic(_pDataIN, out _pDataOUT);
                pDataOUT = _pDataOUT;
                return _ret_Generic;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }


        /// <summary>
        /// Returns the server's DateTime as given. The messages in this and the following methods
        /// separate the type name from the text with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
        
        /// <summary>
        /// Sends the program code and returns nothing; no failure leads to a reconnect.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// The cast of pArrPrograma is inside the try, so a non-array value surfaces as a
        /// COMException naming InvalidCastException. pDataOUT is set only when the service call
        /// returns.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] _program = (object[])pArrPrograma;
                object[] _pDataOUT;
                com.BuscarPathProgramaArreglo(_program, pStParams, pStTipUsua, pStCodUsua, out _pDataOUT);
                pDataOUT = _pDataOUT;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// Returns the service's int unchanged. The array cast is inside the try, and no failure
        /// leads to a reconnect.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;
                return com.GenerarRMT(_pDataIN);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        
        /// <summary>
        /// A non-null pDataIN that is not object[] is reported as a COMException naming
        /// InvalidCastException; no failure is retried.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;
                com.AsignaEmpresa(_pDataIN);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code, with pDataOUT and pStError taken from the service. A
        /// CommunicationException reconnects and sends the statements once more.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                int _ret_EjecutarSQL = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return _ret_EjecutarSQL;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {

                    InicializaServer();//Reiniciar WCFHTTP en el conexiones caidas
                    // The input is cast again because the variable from the first cast is scoped
                    // to the try block.
                    object[] _pDataIN = (object[])pDataIN;
                    object[] _pDataOUT;
                    int _ret_EjecutarSQL = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                    pDataOUT = _pDataOUT;
                    return _ret_EjecutarSQL;

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);//El servidor pudo ejecutarla ya: no se repite
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
    }
}
