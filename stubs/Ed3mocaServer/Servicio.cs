// Stand-in del servidor de aplicaciones Ed3moca de Kactus: el contrato IKEd3mocaWCF
// sobre una base SQLite en memoria que comparten todas las sesiones.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using KEd3mocaBD.ServiceReference;
using Mono.Data.Sqlite;

namespace Ed3mocaServer
{
    /// <summary>
    /// Servicio Ed3moca: una instancia por sesión
    /// </summary>
    /// <remarks>El WCF de Mono solo envía al cliente el texto de una FaultException con IncludeExceptionDetailInFaults</remarks>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servicio : IKEd3mocaWCF
    {
        /// <summary>
        /// Base compartida por las sesiones, creada al iniciar el servidor
        /// </summary>
        internal static SqliteConnection Base;

        private string usuario;
        private object empresa;
        private int ejecutados;
        private int total;

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            var filas = Consultar("SELECT CODIGO, TIPO FROM USUARIOS WHERE CODIGO = ? AND CLAVE = ?", pDataIN, 1);
            if (filas.Length == 0)
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave no válidos";
                return 1;
            }
            pDataOUT = (object[])filas[0];
            pStError = null;
            usuario = (string)pDataOUT[0];
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { DateTime.Now };
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Sesion();
            empresa = pDataIN[0];
        }

        public object AS_GetProviderNames()
        {
            Sesion();
            var tablas = Consultar("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", new object[0], -1);
            return string.Join(",", tablas.Select(tabla => ((object[])tabla)[0]));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Sesion();
            return Columnas(ProviderName);
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Sesion();
            var filas = Consultar(string.IsNullOrEmpty(CommandText) ? "SELECT * FROM " + ProviderName : CommandText, Valores(Params), Count);
            RecsOut = filas.Length;
            return filas;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Sesion();
            return PorClave(ProviderName, Data);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Sesion();
            return PorClave(ProviderName, new[] { Row }).FirstOrDefault();
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Sesion();
            var errores = new List<object>();
            foreach (object[] fila in (object[])Delta)
            {
                if (MaxErrors >= 0 && errores.Count > MaxErrors)
                {
                    break;
                }
                try
                {
                    Ejecutar("INSERT OR REPLACE INTO " + ProviderName + " VALUES (" + Marcas(fila.Length) + ")", fila);
                }
                catch (SqliteException ex)
                {
                    errores.Add(ex.Message);
                }
            }
            ErrorCount = errores.Count;
            return errores.Count > 0 ? errores.ToArray() : null;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Sesion();
            Ejecutar(CommandText, Valores(Params));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Sesion();
            pDataOUT = null;
            pStError = null;
            int ejecutadas = 0;
            lock (Base)
            {
                try
                {
                    foreach (string sql in pDataIN)
                    {
                        using (var comando = Comando(sql, new object[0]))
                        using (var lector = comando.ExecuteReader())
                        {
                            if (lector.FieldCount > 0)
                            {
                                pDataOUT = Leer(lector, -1);
                            }
                        }
                        ejecutadas++;
                    }
                }
                catch (SqliteException ex)
                {
                    pStError = ex.Message;
                }
            }
            return ejecutadas;
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Sesion();
            pDataOut = null;
            pStError = null;
            ejecutados = 0;
            total = pDataIn.Length;
            int cambiadas = 0;
            lock (Base)
            {
                using (var transaccion = Base.BeginTransaction())
                {
                    try
                    {
                        foreach (string sql in pDataIn)
                        {
                            cambiadas += Ejecutar(sql, new object[0]);
                            ejecutados++;
                        }
                        transaccion.Commit();
                        return cambiadas;
                    }
                    catch (SqliteException ex)
                    {
                        transaccion.Rollback();
                        pStError = ex.Message;
                        return 0;
                    }
                }
            }
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Sesion();
            pDataOut = new object[] { ejecutados, total };
            pStError = null;
            return total == 0 ? 0 : ejecutados * 100 / total;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Sesion();
            Ejecutar("INSERT INTO SALIDAS VALUES (?, ?, ?)", new object[] { pStCodProg, usuario, DateTime.Now });
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Sesion();
            pDataOUT = pArrPrograma.Select(programa =>
            {
                var filas = Consultar("SELECT RUTA FROM PROGRAMAS WHERE CODIGO = ?", new[] { programa }, 1);
                if (filas.Length == 0)
                {
                    return null;
                }
                var ruta = ((object[])filas[0])[0];
                return string.IsNullOrEmpty(pStParams) ? ruta : ruta + " " + pStParams;
            }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Sesion();
            lock (Base)
            {
                int movidos = Ejecutar("INSERT INTO RMT SELECT * FROM RMM WHERE PROCESO = ?", pDataIN);
                Ejecutar("DELETE FROM RMM WHERE PROCESO = ?", pDataIN);
                return movidos;
            }
        }

        private void Sesion()
        {
            if (usuario == null)
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        /// <summary>
        /// Comando con los valores en orden para sus marcas ?, y la empresa de la sesión para @empresa
        /// </summary>
        private SqliteCommand Comando(string sql, object[] valores)
        {
            var comando = new SqliteCommand(sql, Base);
            foreach (var valor in valores)
            {
                comando.Parameters.Add(new SqliteParameter { Value = valor });
            }
            if (sql.Contains("@empresa"))
            {
                comando.Parameters.Add(new SqliteParameter("@empresa", empresa));
            }
            return comando;
        }

        private int Ejecutar(string sql, object[] valores)
        {
            lock (Base)
            {
                using (var comando = Comando(sql, valores))
                {
                    return comando.ExecuteNonQuery();
                }
            }
        }

        private object[] Consultar(string sql, object[] valores, int maximo)
        {
            lock (Base)
            {
                using (var comando = Comando(sql, valores))
                using (var lector = comando.ExecuteReader())
                {
                    return Leer(lector, maximo);
                }
            }
        }

        /// <summary>
        /// Cada fila como object[] de sus valores (null por DBNull), a lo sumo maximo filas (maximo &lt; 0: todas)
        /// </summary>
        private static object[] Leer(IDataReader lector, int maximo)
        {
            var filas = new List<object>();
            while ((maximo < 0 || filas.Count < maximo) && lector.Read())
            {
                var fila = new object[lector.FieldCount];
                for (int i = 0; i < fila.Length; i++)
                {
                    fila[i] = lector.IsDBNull(i) ? null : lector.GetValue(i);
                }
                filas.Add(fila);
            }
            return filas.ToArray();
        }

        private object[] Columnas(string tabla)
        {
            lock (Base)
            {
                using (var comando = Comando("SELECT * FROM " + tabla + " LIMIT 0", new object[0]))
                using (var lector = comando.ExecuteReader())
                {
                    return Enumerable.Range(0, lector.FieldCount).Select(i => (object)lector.GetName(i)).ToArray();
                }
            }
        }

        /// <summary>
        /// Filas de la tabla cuya primera columna es uno de los valores
        /// </summary>
        private object[] PorClave(string tabla, object[] claves)
        {
            return Consultar("SELECT * FROM " + tabla + " WHERE " + Columnas(tabla)[0] + " IN (" + Marcas(claves.Length) + ")", claves, -1);
        }

        private static string Marcas(int cantidad)
        {
            return string.Join(", ", Enumerable.Repeat("?", cantidad));
        }

        /// <summary>
        /// Parámetros en orden: un "" solo no es parámetro
        /// </summary>
        private static object[] Valores(object parametros)
        {
            var valores = parametros as object[] ?? new[] { parametros };
            return valores.Length == 1 && (valores[0] == null || "".Equals(valores[0])) ? new object[0] : valores;
        }
    }
}
