namespace KEd3mocaBD.ServiceReference {
    using System;
    
    
    /// <summary>
    /// ServiceContract AplicativoMocaWCF
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKEd3mocaWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKEd3mocaWCF {
        
        /// <summary>
        /// Crea o modifica los datos
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="Delta">Arreglo para actualizar la Tabla con los Datos según los modelos</param>
        /// <param name="MaxErrors">Maximo de Errores</param>
        /// <param name="ErrorCount">Contador de Errores</param>
        /// <param name="OwnerData">Params del SQL</param>
        /// <returns>Retorna el Arreglo Delta luego del proceso de Insertar/Actualizar</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKEd3mocaWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Busca la informacion de la Tabla según la consulta parametrizada
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="Count">Cantidad</param>
        /// <param name="RecsOut">Registros de Salida</param>
        /// <param name="Options">Opción</param>
        /// <param name="CommandText">Comando de Texto CommandText</param>
        /// <param name="Params">Parámetros</param>
        /// <param name="OwnerData">Params del SQL</param>
        /// <returns>Retorna el Arreglo de Respuesta</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_GetRecords", ReplyAction="http://kactus/IKEd3mocaWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <summary>
        /// Consulta los Datos de la Tabla según los Parámetros
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="Data">Datos recibidos</param>
        /// <returns>Retorna un objeto del tipo DataSet para manipular por el lado de cliente</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_DataRequest", ReplyAction="http://kactus/IKEd3mocaWCF/AS_DataRequestResponse")]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Retorna la lista de Proveedores de Datos
        /// </summary>
        /// <returns>Retorna la Lista de Proveedores</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKEd3mocaWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        /// <summary>
        /// Consulta los Datos de la Tabla según los Parámetros
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="OwnerData">Params del SQL</param>
        /// <returns>Retorna un objeto del tipo ArrayCampos</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_GetParams", ReplyAction="http://kactus/IKEd3mocaWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        /// <summary>
        /// Metodo AS_RowRequest
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="Row">Fila</param>
        /// <param name="RequestType">Tipo de consulta</param>
        /// <param name="OwnerData">Params del SQL</param>
        /// <returns>Retorna un Valor VariantType</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_RowRequest", ReplyAction="http://kactus/IKEd3mocaWCF/AS_RowRequestResponse")]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Metodo AS_Execute
        /// </summary>
        /// <param name="ProviderName">Nombre de Proveedor</param>
        /// <param name="CommandText">Comando de Texto</param>
        /// <param name="Params">Parámetros</param>
        /// <param name="OwnerData">Params del SQL</param>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AS_Execute", ReplyAction="http://kactus/IKEd3mocaWCF/AS_ExecuteResponse")]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// Autenticación de Login
        /// </summary>
        /// <param name="pDataIN">Arreglo de Datos de Entrada</param>
        /// <param name="pDataOUT">Arreglo de Datos de Entrada</param>
        /// <param name="pStError">Error</param>
        /// <returns>Retorna 0 si es exitoso nd lo cotrario retorna 1</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/ProgramLogin", ReplyAction="http://kactus/IKEd3mocaWCF/ProgramLoginResponse")]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// Overloads Para obtener la Fecha del Servidor
        /// </summary>
        /// <param name="pDataIN">Parámetros un arreglo de objetos</param>
        /// <param name="pDataOUT">Retorna la Fecha (FechaActual)</param>
        /// <returns>Retorna un Entero</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/Generic", ReplyAction="http://kactus/IKEd3mocaWCF/GenericResponse")]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Fecha Actual - Devuelve la Fecha del Servidor
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKEd3mocaWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        /// <summary>
        /// Actualiza los Socket para Verificar la Salida del Aplicativo
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKEd3mocaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        /// <summary>
        /// Buscar el Programa del Path
        /// </summary>
        /// <param name="pArrPrograma">Parámetros del Programa</param>
        /// <param name="pStParams">Params</param>
        /// <param name="pStTipUsua">Tipo de Usuario</param>
        /// <param name="pStCodUsua">Código de Usuario</param>
        /// <param name="pDataOUT">Arreglo de Salida</param>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKEd3mocaWCF/BuscarPathProgramaArregloResponse")]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        /// <summary>
        /// Mueve los procesos de RMM a RMT (Renglon Modelo a Renglon Transacción)
        /// </summary>
        /// <param name="pDataIN">Arreglo de Datos de Entrada</param>
        /// <returns>Retorna un Entero</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/GenerarRMT", ReplyAction="http://kactus/IKEd3mocaWCF/GenerarRMTResponse")]
        int GenerarRMT(object[] pDataIN);
        
        /// <summary>
        /// Buscar Empresa
        /// </summary>
        /// <param name="pDataIN">Arreglo de Datos de Entrada</param>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKEd3mocaWCF/AsignaEmpresaResponse")]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Ejecuto un SQL con el Servicio de Ed3moca
        /// </summary>
        /// <param name="pDataIN">Arreglo de Datos de Entrada</param>
        /// <param name="pDataOUT">Retorna un arreglo de Datos</param>
        /// <param name="pStError">Retorna el Error</param>
        /// <returns>Retorna la Cantidad de SQL Ejecutados</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/EjecutarSQL", ReplyAction="http://kactus/IKEd3mocaWCF/EjecutarSQLResponse")]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// Procesa SP
        /// </summary>
        /// <param name="pDataIn">Arreglo de Datos de Entrada</param>
        /// <param name="pDataOut">Retorna un arreglo</param>
        /// <param name="pStError">Error</param>
        /// <returns>Retorna la cantidad procesada</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/Procesar", ReplyAction="http://kactus/IKEd3mocaWCF/ProcesarResponse")]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError);
        
        /// <summary>
        /// Procesa Progreso
        /// </summary>
        /// <param name="pDataIn">Arreglo de Datos de Entrada</param>
        /// <param name="pDataOut">Retorna un arreglo</param>
        /// <param name="pStError">Error</param>
        /// <returns>Retorna la cantidad procesada</returns>
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3mocaWCF/Progreso", ReplyAction="http://kactus/IKEd3mocaWCF/ProgresoResponse")]
        int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
