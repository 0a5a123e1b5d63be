/*
 * Exposes a COM-visible, dual-interface data-access object whose data and login methods forward
 * their calls to a WCF channel held in com, then translate the outcome for COM callers.
 * Set_Appserver must run first: it stores the server and service strings and builds the channel
 * that the other calls use. ProgramLogin records its input so that InicializaServer can later
 * rebuild the channel, replay that login, and let some methods retry once after a
 * CommunicationException or TimeoutException. Service faults and other errors are rethrown as
 * COMException. Dispose closes the channel, or aborts it when it is faulted.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace KEd3mocaBD
{
    /// <summary>
    /// ''' Servicio de Acceso a Datos
    /// ''' </summary>
    /// ''' <remarks></remarks>
    [ComVisibleAttribute(true), GuidAttribute("F720767C-2C16-467B-BE1A-C7A92B148F21"), ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
    [ProgId("KEd3mocaBD.KEd3moca")]
    public class KEd3moca : IKEd3moca, Midas.IAppServer, IDisposable
    {
        #region Atributos
        /// <summary>
        /// WCF proxy created by Set_Appserver and replaced on each reconnect. It is null until
        /// Set_Appserver runs, so an earlier call fails with a NullReferenceException, which the
        /// general catch turns into a COMException.
        /// </summary>
        ServiceReference.IKEd3mocaWCF com;
        #endregion

        // ''' <summary>
        // ''' Crea o actualiza los Datos
        // ''' </summary>
        // ''' <param name="ProviderName"></param>
        // ''' <param name="Delta"></param>
        // ''' <param name="MaxErrors"></param>
        // ''' <param name="ErrorCount"></param>
        // ''' <param name="OwnerData"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // Catch order matters throughout this class. FaultException derives from
            // CommunicationException, so it is caught first, and a fault reported by the service
            // is passed on as a COMException instead of triggering a reconnect and retry.
            try
            {
                var x = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is replaced with DBNull.Value, so the COM caller receives a Null
                // variant rather than an empty one.
                if (x == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return x;
                }
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // On a transport failure the channel is rebuilt and the login replayed, then the
                // same update is sent once more. This retry runs outside any try, so a second
                // failure escapes as the raw .NET exception, not a COMException.
                InicializaServer();
                var x = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (x == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return x;
                }
            }
            catch (TimeoutException ex)
            {
                // A timeout is handled here the same way as a transport failure: reconnect, then a
                // single retry with the same Delta, MaxErrors and OwnerData.
                InicializaServer();
                var x = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (x == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return x;
                }
            }
            catch (Exception Ex)
            {
                // Any other error is rethrown with the exception type name joined directly to its
                // message, with no separator. For example, a failed cast gives
                // "System.InvalidCastExceptionSpecified cast is not valid."
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Carga los datos
        // ''' </summary>
        // ''' <param name="ProviderName"></param>
        // ''' <param name="Count"></param>
        // ''' <param name="RecsOut"></param>
        // ''' <param name="Options"></param>
        // ''' <param name="CommandText"></param>
        // ''' <param name="Params"></param>
        // ''' <param name="OwnerData"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent to the service as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }

            // Turns Params into the object[] the contract requires. DBNull first becomes "" and is
            // then wrapped below, giving {""}. An existing object[] such as {1, "a"} is passed as
            // it is, and any other single value, e.g. 5, becomes {5}.
            if (Params is System.DBNull)
            {
                Params = "";
            }

            object[] obj;

            if (Params is object[] && !(Params is System.DBNull))
            {
                obj = (object[])Params;
            }
            else
            {
                obj = new object[1];
                obj[0] = Params;
            }
            try
            {
                var x = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                // obj is passed by ref and may be replaced by the service, but that value is not
                // copied back. After a successful call the caller's Params is reset to an empty
                // string.
                Params = "";
                return x;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Reconnects and retries once with the same obj. The retry sits outside any try,
                // so its own failure is not converted to COMException.
                this.InicializaServer();
                var x = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                Params = "";
                return x;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                var x = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                Params = "";
                return x;
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Consulta Datos
        // ''' </summary>
        // ''' <param name="ProviderName"></param>
        // ''' <param name="Data"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] objData;
            // Data other than DBNull is cast straight to object[] before the try. A non-array
            // argument therefore fails with an InvalidCastException that is not converted to
            // COMException, and a null Data passes through as a null array. DBNull becomes the
            // one-element array {""}.
            if (!(Data is DBNull))
            {
                objData = (object[])Data;
            }
            else
            {
                objData = new object[1];
                objData[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Only transport failures are retried in this method. A timeout is reported
                // instead of retried.
                this.InicializaServer();
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (TimeoutException ex)
            {
                // The message is the type name followed directly by g_TxtInactividad, with no
                // space between them.
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Retorna los Valores para la Consulta
        // ''' </summary>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Same pattern as AS_DataRequest: reconnect and one retry for a transport failure,
                // and a COMException for a timeout.
                this.InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Trae los datos según los filtros enviados
        // ''' </summary>
        // ''' <param name="ProviderName"></param>
        // ''' <param name="OwnerData"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Reconnects and replays the call once. OwnerData is passed by ref again, so the
                // caller receives the value set by the retry.
                this.InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        /// <summary>
        /// Forwards a row request unchanged. Like AS_GetParams, it retries once after a transport
        /// failure and reports a timeout as a COMException carrying g_TxtInactividad.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                this.InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Ejecuta la accion
        // ''' </summary>
        // ''' <param name="ProviderName"></param>
        // ''' <param name="CommandText"></param>
        // ''' <param name="Params"></param>
        // ''' <param name="OwnerData"></param>
        // ''' <remarks></remarks>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Unlike the other AS_ methods, AS_Execute never reconnects. A transport failure
                // is reported with only its own message.
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        /// <summary>
        /// Error text written by the re-login in InicializaServer. A login result of 1 makes
        /// InicializaServer throw this text as a COMException.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server and service strings saved by Set_Appserver, so that InicializaServer can rebuild
        /// the channel with the same arguments.
        /// </summary>
        private string g_servidor;
        private string g_servicio;
        /// <summary>
        /// Inactivity message appended to the exception type name when several methods report a
        /// transport failure or timeout.
        /// </summary>
        private string g_TxtInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Last value handed to ProgramLogin. InicializaServer replays it after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output of the replayed login in InicializaServer.
        /// </summary>
        private object g_data_out;

        // ''' <summary>
        // ''' Procesa el ProgramLogin
        // ''' </summary>
        // ''' <param name="p_data_in"></param>
        // ''' <param name="p_data_out"></param>
        // ''' <param name="p_txtError"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the cast and the call, so InicializaServer replays it
                // even if this login fails.
                g_data_in = p_data_in;
                // The cast is inside the try, so a non-array input surfaces as a COMException that
                // carries only the cast's message.
                object[] obj = (object[])p_data_in;
                object[] tmp;
                var x = com.ProgramLogin(obj, out tmp, out p_txtError);
                p_data_out = tmp;
                return x;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Transport failures and timeouts do not throw here. The method returns 0, sets
                // p_data_out to a boxed 0 and puts the exception message in p_txtError.
                // InicializaServer throws only when the result is 1, so such a failure during
                // re-login does not stop its caller's retry.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Overloads Para obtener la Fecha del Servidor
        // ''' </summary>
        // ''' <param name="pDataIN"></param>
        // ''' <param name="pDataOUT"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] obj;
            // DBNull input becomes the one-element array {""}. Anything else is cast before the
            // try, so a non-array fails with an InvalidCastException outside the COMException
            // conversion.
            if (pDataIN is System.DBNull)
            {
                obj = new object[1];
                obj[0] = "";
            }
            else
            {
                obj = (object[])pDataIN;
            }
            try
            {
                object[] tmp;
                var x = com.Generic(obj, out tmp);
                pDataOUT = tmp;
                return x;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Generic never reconnects. Both transport failures and timeouts become a
                // COMException carrying the inactivity message.
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Fecha Actual - Devuelve la Fecha del Servidor
        // ''' </summary>
        // ''' <remarks></remarks>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // From here on, messages put two spaces between the type name and the text, for
                // example the type name, then "  ", then g_TxtInactividad.
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Actualiza los Socket para Verificar la Salida del Aplicativo
        // ''' </summary>
        // ''' <remarks></remarks>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Buscar el Programa del Path
        // ''' </summary>
        // ''' <param name="pArrPrograma"></param>
        // ''' <param name="pStParams"></param>
        // ''' <param name="pStTipUsua"></param>
        // ''' <param name="pStCodUsua"></param>
        // ''' <param name="pDataOUT"></param>
        // ''' <remarks></remarks>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a non-array pArrPrograma is reported as a
                // COMException naming System.InvalidCastException.
                object[] obj = (object[])pArrPrograma;
                object[] tmp;
                com.BuscarPathProgramaArreglo(obj, pStParams, pStTipUsua, pStCodUsua, out tmp);
                // The service's object[] result is handed back through the object-typed out
                // parameter.
                pDataOUT = tmp;

            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Mueve los procesos de RMM a RMT (Renglon Modelo a Renglon Transacción)
        // ''' </summary>
        // ''' <param name="pDataIN"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] obj = (object[])pDataIN;
                // GenerarRMT does not retry. Every failure, including a transport failure or
                // timeout, becomes a COMException.
                return com.GenerarRMT(obj);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Buscar Empresa
        // ''' </summary>
        // ''' <param name="pDataIN"></param>
        // ''' <remarks></remarks>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] obj = (object[])pDataIN;
                // No result is returned, so success shows only as the absence of a COMException.
                com.AsignaEmpresa(obj);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.GetType().FullName + "  " + g_TxtInactividad);
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Ejecuto un SQL con el Servicio de Ed3moca
        // ''' </summary>
        // ''' <param name="pDataIN"></param>
        // ''' <param name="pDataOUT"></param>
        // ''' <param name="pStError"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] tmp = (object[])pDataIN;
                object[] obj;
                var returnValue = com.EjecutarSQL(tmp, out obj, out pStError);
                pDataOUT = obj;
                return returnValue;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // After rebuilding the channel and replaying the login, the retry repeats the cast
                // and the call outside any try. pDataOUT and pStError take the values from the
                // retry.
                this.InicializaServer();
                object[] tmp = (object[])pDataIN;
                object[] obj;
                var returnValue = com.EjecutarSQL(tmp, out obj, out pStError);               
                pDataOUT = obj;
                return returnValue;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                object[] tmp = (object[])pDataIN;
                object[] obj;
                var returnValue = com.EjecutarSQL(tmp, out obj, out pStError);
                pDataOUT = obj;
                return returnValue;
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Procesa SP
        // ''' </summary>
        // ''' <param name="pDataIn"></param>
        // ''' <param name="pDataOut"></param>
        // ''' <param name="pStError"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] obj = (object[])pDataIn;
                object[] tmp;
                var x = com.Procesar(obj, out tmp, out pStError);
                pDataOut = tmp;
                return x;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message:  ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Procesar does not reconnect. Transport failures and timeouts return 0, with a
                // boxed 0 in pDataOut and the exception message in pStError, the same pattern as
                // ProgramLogin.
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        // ''' <summary>
        // ''' Procesa Progreso
        // ''' </summary>
        // ''' <param name="pDataIn"></param>
        // ''' <param name="pDataOut"></param>
        // ''' <param name="pStError"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] obj = (object[])pDataIn;
                object[] tmp;
                var x = com.Progreso(obj, out tmp, out pStError);
                pDataOut = tmp;
                return x;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: ex.Message);
                //se caerá si el servizcio esta mal implementado
            }
            catch (CommunicationException ex)
            {
                // Progreso reconnects and retries once after a transport failure or timeout,
                // repeating the cast. An exception from the retry is not converted.
                this.InicializaServer();
                object[] obj = (object[])pDataIn;
                object[] tmp;
                var x = com.Progreso(obj, out tmp, out pStError);
                pDataOut = tmp;
                return x;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                object[] obj = (object[])pDataIn;
                object[] tmp;
                var x = com.Progreso(obj, out tmp, out pStError);
                pDataOut = tmp;
                return x;
            }
            catch (Exception Ex)
            {
                throw new System.Runtime.InteropServices.COMException(message: Ex.GetType().FullName + "  " + Ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the connection after a transport failure or timeout. It reuses g_servidor,
        /// g_servicio and g_data_in, so Set_Appserver and ProgramLogin must have run earlier.
        /// </summary>
        private void InicializaServer()
        {
            // A new channel replaces the one that just failed. The contract declares
            // SessionMode.Required, so the new channel also starts a new session.
            Set_Appserver(g_servidor, g_servicio);
            // The last login input is replayed on the new session, and a result of 1 throws
            // g_Txterror. ProgramLogin rethrows faults and other errors as COMException, and these
            // propagate out of the catch block that called this method.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                //se caerá si el servizcio esta mal implementado
                throw new System.Runtime.InteropServices.COMException(message: g_Txterror);
            }
        }

        /// <summary>
        /// Metodo AppServer
        /// </summary>

        public void Set_Appserver(string pStServidor, string pStServicio)
        {
            // The arguments are stored first, so InicializaServer can later rebuild the channel
            // with the same server and service.
            g_servidor = pStServidor;
            g_servicio = pStServicio;
            // The wrapper's Channel becomes the proxy for every later call. The previous channel
            // is replaced, not closed, here.
            com = new ServiceWrapper<ServiceReference.IKEd3mocaWCF>(pStServidor, pStServicio).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
            //aqui no hace nada
        }
        #region "IDisposable Support"

        /// <summary>
        /// Metodo Dispose
        /// </summary>

        public void Dispose()
        {
            //libera la conexion
            if (com != null)
            {
                // A WCF channel in the Faulted state throws if it is closed, so it is aborted
                // instead. Otherwise Close ends it normally.
                if (((System.ServiceModel.IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.ICommunicationObject)com).Close();
                }
            }
        }
        #endregion
    }
}
