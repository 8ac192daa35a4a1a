/*
 * Declares the WCF service contract that KNmBasli's client channel is typed as. Each operation's
 * Action and ReplyAction must match what the service expects, or the calls will not dispatch. The
 * array-typed parameters here take the place of the object parameters in the COM-facing interface,
 * which is why KNmBasli casts its inputs to object[]. SessionMode.Required means the channel's
 * binding must support sessions, and each channel carries its own session.
 */
namespace KNmBasliBD.ServiceReference {
    using System;
    
    
    /// <summary>
    /// Endpoint configuration refers to the contract by ConfigurationName, so renaming it means
    /// updating that configuration too.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmBasliWCF", SessionMode=global::System.ServiceModel.SessionMode.Required)]
    public interface IKNmBasliWCF {
        
        /// <summary>
        /// ServiceKnownType lets the serializer carry object[] in parameters declared as object,
        /// such as Delta, OwnerData and the return value.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmBasliWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Params is object[] here, while AS_GetRecords receives it as object; that is why it wraps
        /// non-array values there.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmBasliWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmBasliWCF/AS_DataRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmBasliWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_GetParams", ReplyAction="http://kactus/IKNmBasliWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmBasliWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Params stays object here, so AS_Execute forwards it without the array wrapping that
        /// AS_GetRecords applies.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AS_Execute", ReplyAction="http://kactus/IKNmBasliWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// pDataOUT is object[] here, and KNmBasli.ProgramLogin hands it to COM callers as a plain
        /// object.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/ProgramLogin", ReplyAction="http://kactus/IKNmBasliWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/Generic", ReplyAction="http://kactus/IKNmBasliWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmBasliWCF/BuscarFechaServidorResponse")]
        global::System.DateTime BuscarFechaServidor();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmBasliWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        /// <summary>
        /// pArrPrograma must already be an array, so KNmBasli casts its COM argument before
        /// calling.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmBasliWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/GenerarRMT", ReplyAction="http://kactus/IKNmBasliWCF/GenerarRMTResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmBasliWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Same in and out shape as ProgramLogin: an int result plus an output array and error
        /// text.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmBasliWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmBasliWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
