/*
 * Exposes a COM object that forwards each call to a WCF service channel held in one field and
 * returns the results to COM callers. Set_Appserver must run first, because it stores the host and
 * port and builds the channel; until then every call fails on the null channel. ProgramLogin
 * records its input so that InicializaServer can later rebuild the channel and log in again with
 * the same values. AS_ApplyUpdates, AS_GetRecords, AS_DataRequest, AS_GetProviderNames,
 * AS_GetParams, AS_RowRequest and EjecutarSQL retry once after such a reconnect on some
 * communication failures; other failures are rethrown as COMException. Dispose closes or aborts
 * the channel.
 */
namespace KGnItemsBD
{
    using System;
    using System.ServiceModel;
    using System.Runtime.InteropServices;
    using KactusDiscovery;

    /// <summary>
    /// AutoDual makes COM build a class interface from the public members, so COM clients reach
    /// every public method, and the ProgId lets them create the object by name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("A413D9CD-7831-44AD-AADB-A55BB51994FE")]
    [System.Runtime.InteropServices.ProgId("KGnItemsBD.KGnItems")]
    public class KGnItems : KGnItemsBD.IKGnItems, Midas.IAppServer, IDisposable
    {        
        /// <summary>
        /// The live service channel: null until Set_Appserver, replaced on each reconnect, and
        /// closed or aborted by Dispose. It is cast to IClientChannel to read its state and to shut
        /// it down.
        /// </summary>
        private ServiceReference.IKGnItemsWCF com;        
        /// <summary>
        /// Fixed user-facing text that is placed after the exception type name instead of the
        /// exception message. It is used for timeouts in several methods and for communication
        /// failures in Generic through AsignaEmpresa.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Builds no channel, so Set_Appserver has to be called before any service method.
        /// </summary>
        public KGnItems()
		{
            
		}

        /// <summary>
        /// Sends the delta to the service and returns its result. A null result is turned into
        /// DBNull.Value, so COM callers get a database null rather than a null reference.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object _Retorno = com.AS_ApplyUpdates(ProviderName,
                                                      Delta,
                                                      MaxErrors,
                                                      out ErrorCount,
                                                      ref OwnerData);
                if (_Retorno == null)
                    return DBNull.Value;
                else
                    return _Retorno;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this clause must stay
                // ahead of the next one. A fault is the service's own error reply and is passed on
                // with its message and no retry.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // The channel may be faulted, so this reconnects, logs in again with the stored
                // values and repeats the same call once. Anything thrown here or by the retry
                // leaves the method as it is, because sibling catch clauses do not catch it.
                InicializaServer();
                object _Retorno = com.AS_ApplyUpdates(ProviderName,
                                                      Delta,
                                                      MaxErrors,
                                                      out ErrorCount,
                                                      ref OwnerData);

                if (_Retorno == null)
                    return DBNull.Value;
                else
                    return _Retorno;
            }
            catch (TimeoutException)
            {
                // A timeout gets the same reconnect and the same single retry.
                InicializaServer();
                object _Retorno = com.AS_ApplyUpdates(ProviderName,
                                                      Delta,
                                                      MaxErrors,
                                                      out ErrorCount,
                                                      ref OwnerData);

                if (_Retorno == null)
                    return DBNull.Value;
                else
                    return _Retorno;
            }
            catch (Exception ex)
            {
                // Any other failure is reported as its type name directly followed by its message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        
        /// <summary>
        /// Adapts the COM argument forms to the typed service contract, which needs a string
        /// command and an object array of parameters.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // A DBNull parameter becomes an empty string, which the next check then wraps, giving
            // a one-element array holding "".
            if (Params is DBNull)
                Params = "";

            object[] _Params;

            // A scalar such as 5 is wrapped as a one-element array holding 5; an object[] such as
            // (a, b) is passed as it is.
            if ((!(Params is object[])) || Params is DBNull)
            {
                _Params = new object[1];
                _Params[0] = Params;                
            }
            else
            { 
                _Params = (object[])Params;
            }

            try
            {
                object _Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);                                                 
                // After a successful call the caller's Params is reset to an empty string; the
                // array the service hands back through _Params is not copied to it.
                Params = "";
                return _Retorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and retries once with the already adapted _Params and CommandText.
                InicializaServer();
                object _Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);
                Params = "";
                return _Retorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object _Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _Params, ref OwnerData);
                Params = "";
                return _Retorno;
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] _Data;

            // Data must be DBNull or an object[]. The cast sits outside the try, so any other
            // value raises InvalidCastException straight to the caller.
            if (!(Data is DBNull))
            {
                _Data = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding an empty string.
                _Data = new object[1];
                _Data[0] = "";
            }
            
            try
            {
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only a communication failure is retried here; a timeout is reported at once with
                // the fixed text.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);   
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }           
        }
        
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and repeats the request once; a second failure escapes unwrapped.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }            
        }
        
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams( ProviderName,
                                         ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Same single reconnect and retry; OwnerData is passed by reference again to the
                // new channel.
                InicializaServer();
                return com.AS_GetParams(ProviderName, 
                                        ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, 
                                         Row, 
                                         RequestType, 
                                         ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName,
                                         Row,
                                         RequestType, 
                                         ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        
        /// <summary>
        /// Unlike the other AS_ methods, this one does not retry on a communication failure; it
        /// becomes a COMException carrying the exception's own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects with the values stored by the last Set_Appserver and ProgramLogin calls. A
        /// result of 1 from the login is reported as a COMException carrying the server error text,
        /// or the exception message when the login failed for a communication reason or timeout.
        /// The retry that follows then runs against the new channel.
        /// </summary>
        private void InicializaServer()
        {
            // Relies on Set_Appserver and ProgramLogin having run before; otherwise the stored
            // host, port and login input are null. The relogin overwrites g_data_out and
            // g_Txterror with its own results.
            Set_Appserver(g_host, g_port);
            int error = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);

            if (error == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        #region IKGnItems Members
        /// <summary>
        /// Reconnection state: host and port from Set_Appserver, login input from ProgramLogin, and
        /// the output and error text of the last login made through InicializaServer.
        /// </summary>
        string g_host;
        string g_port;
        object g_data_in, g_data_out;
        string g_Txterror;

        /// <summary>
        /// Stores the endpoint values for reconnection and replaces the current channel with a new
        /// one. The current channel is aborted first: it may be faulted or its server gone.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;

            // On the first call there is no channel yet. Abort, unlike Close, does not wait on the
            // channel and does not throw for a faulted one.
            if (com != null)
                ((IClientChannel)this.com).Abort();
            // Every later call, including a retry after InicializaServer, goes through this new
            // channel.
            this.com = new KactusDiscovery.ServiceWrapper<KGnItemsBD.ServiceReference.IKGnItemsWCF>(host, port).Channel;            
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {            
            
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast and the call, so even a failed login replaces the input
                // that InicializaServer will reuse.
                g_data_in = p_data_in;
                // A value that is not an object[] fails this cast and is reported through the last
                // catch clause as a COMException.
                object[] _pDataInt = (object[])p_data_in;
                object[] _pDataOutt;




                // The result and the error text come straight from the service; only
                // InicializaServer treats a result of 1 as failure.
                int _Return = com.ProgramLogin(
                _pDataInt
                              
                , out _pDataOutt

                , out p_txtError
                );
                p_data_out = _pDataOutt;
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // On a communication failure or timeout the method does not throw. It returns 1,
                // as for a refused login, sets the output data to 0, and sets the error text to the
                // exception message.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;                
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex) 
            {
                // Other errors, including an invalid cast of the input, carry only the message,
                // without the type name.
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {

              object[] _pDataInt;
          
            // DBNull input is sent as a one-element array holding an empty string; anything else
            // must be an object[], and its cast sits outside the try.
            if (pDataIN is DBNull) 
            {
                _pDataInt = new object[1];
                _pDataInt[0] = "";
            }
            else
            {
                _pDataInt = (object[])pDataIN;
            }

            try
            {
                object[] _pDataOutt;




                int _Return = com.Generic(
                _pDataInt
                               
                , out _pDataOutt
                );
                pDataOUT = _pDataOutt;
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {                
                // No reconnect here: communication failures and timeouts both become the fixed
                // text.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // From this method on, two spaces separate the type name from the text.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array argument is reported as a
                // COMException.
                object[] _pArrProgramaInt = (object[])pArrPrograma;
                object[] _pDataOutt;




                com.BuscarPathProgramaArreglo(
                _pArrProgramaInt
                              
                
                , pStParams
                
                , pStTipUsua
                
                , pStCodUsua
                
                , out _pDataOutt

                );
                // pDataOUT is assigned only after the service replies; every failure path throws
                // instead.
                pDataOUT = _pDataOutt;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // No DBNull handling here: unlike Generic, a DBNull input fails the cast and is
                // reported as a COMException.
                object[] _pDataInt = (object[])pDataIN;




                return com.GenerarRMT(
                _pDataInt
                );
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] _pDataInt = (object[])pDataIN;



                com.AsignaEmpresa(
                _pDataInt
                );
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex) 
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] _pDataInt = (object[])pDataIN;
                object[] _pDataOutt;

                int _Return = com.EjecutarSQL(
                _pDataInt                              
                , out _pDataOutt
                , out pStError);
                
                pDataOUT = _pDataOutt;
                
                return _Return;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects, casts the input again because the locals of the try block are out of
                // scope here, and repeats the query once. pDataOUT, pStError and the result all
                // come from the retried call.
                InicializaServer();                
                object[] _pDataInt = (object[])pDataIN;
                object[] _pDataOutt;

                int _Return = com.EjecutarSQL(
                _pDataInt
                , out _pDataOutt
                , out pStError);

                pDataOUT = _pDataOutt;

                return _Return;
            }
            catch (TimeoutException)
            {
                // A timeout follows the same single reconnect and retry.
                InicializaServer();
                object[] _pDataInt = (object[])pDataIN;
                object[] _pDataOutt;

                int _Return = com.EjecutarSQL(
                _pDataInt
                , out _pDataOutt
                , out pStError);

                pDataOUT = _pDataOutt;

                return _Return;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead; with
                // no channel, nothing happens.
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                }
                else
                {
                    ((IClientChannel)this.com).Close();
                }
            }
               
        }

        #endregion
        
    }

    /// <summary>
    /// COM-visible contract for the session and helper methods; the AS_ methods are not part of it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("45A0FF39-0610-4BCD-9C82-53E8A1FA1054")]
    public interface IKGnItems
    {
        void Set_Appserver(string host, string port);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
    
        int Generic(object pDataIN, out object pDataOUT);
    
        DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
