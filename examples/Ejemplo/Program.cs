/*
 * Connects a KEd3moca object to a server and service, logs in with a user and password, and prints
 * the server date and provider names. If a fifth argument names a provider, it also prints that
 * provider's rows, one line each. It exits with 0 on success, or 1 on wrong usage, a login result
 * of 1 or a COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using KEd3mocaBD;

namespace Ejemplo
{
    /// <summary>
    /// Usa KEd3moca como lo hace un programa Delphi/MIDAS: conecta, inicia sesión y consulta
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // UTF8Encoding(false) writes UTF-8 with no byte-order mark at the start of the output.
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length < 4)
            {
                Console.WriteLine("Uso: Ejemplo servidor servicio usuario clave [proveedor]");
                return 1;
            }
            var datos = new KEd3moca();
            try
            {
                datos.Set_Appserver(args[0], args[1]);
                object salida;
                string error;
                // A result of 1 means login failed, and the error text from the out parameter is
                // printed.
                if (datos.ProgramLogin(new object[] { args[2], args[3] }, out salida, out error) == 1)
                {
                    Console.WriteLine(error);
                    return 1;
                }
                Console.WriteLine("Fecha del servidor: " + datos.BuscarFechaServidor());
                Console.WriteLine("Proveedores: " + datos.AS_GetProviderNames());
                if (args.Length > 4)
                {
                    int registros;
                    // Parameters go in as DBNull by reference.
                    object parametros = DBNull.Value;
                    object propietario = null;
                    // Each element of the returned array must itself be an object array, or the
                    // foreach cast throws InvalidCastException.
                    var filas = (object[])datos.AS_GetRecords(args[4], -1, out registros, 0, "", ref parametros, ref propietario);
                    foreach (object[] fila in filas)
                    {
                        Console.WriteLine(string.Join(" | ", fila));
                    }
                }
                return 0;
            }
            catch (COMException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            finally
            {
                // Runs after every return and every exception once the object exists.
                datos.Dispose();
            }
        }
    }
}
