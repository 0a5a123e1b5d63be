using System;
using System.Runtime.InteropServices;

namespace KEd3mocaBD
{
    // ''' <summary>
    // ''' Clase Interface
    // ''' </summary>
    // ''' <remarks></remarks>
    [ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual), GuidAttribute("783A6370-446E-4C68-9EEB-C2BFC328B5D3")]
    public interface IKEd3moca
    {
        // ''' <summary>
        // ''' Asignar valores para el funcionamiento del Acceso a Datos
        // ''' </summary>
        // ''' <param name="pStServidor"></param>
        // ''' <param name="pStServicio"></param>
        // ''' <remarks></remarks>
        void Set_Appserver(string pStServidor, string pStServicio);

        /// <summary>
        /// Members of a dual interface are laid out in declaration order. Inserting or reordering
        /// them breaks COM clients built against the registered layout.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        // ''' <summary>
        // ''' Overloads Generico
        // ''' </summary>
        // ''' <param name="pDataIN"></param>
        // ''' <param name="pDataOUT"></param>
        // ''' <returns></returns>
        // ''' <remarks></remarks>
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int Procesar(object pDataIn, out object pDataOut, out string pStError);

        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
