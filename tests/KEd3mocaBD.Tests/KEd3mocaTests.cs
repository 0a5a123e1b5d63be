/*
 * Runs the KEd3moca client against the Ed3moca test server over net.tcp and checks each call it
 * sends there: login, reads and writes through the AS_* members, SQL batches and their progress,
 * per-session data, and how errors and a lost connection reach the caller. ServidorEd3moca starts
 * the server once on a free local port, and xUnit hands that single instance to every test of
 * KEd3mocaTests through IClassFixture, so all tests share one in-memory base and see each other's
 * writes until Reiniciar replaces it. Conectar builds a client for that port and by default logs
 * in, because the server refuses every call except ProgramLogin, Generic and BuscarFechaServidor
 * before a login.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KEd3mocaBD;
using Xunit;

namespace KEd3mocaBD.Tests
{
    /// <summary>
    /// El servidor Ed3moca de prueba, alojado en un puerto local libre
    /// </summary>
    public class ServidorEd3moca : IDisposable
    {
        /// <summary>
        /// Port fixed for the whole life of the fixture, so Reiniciar reopens the server on the
        /// same address the clients already use.
        /// </summary>
        public readonly int Puerto;
        private ServiceHost host;

        public ServidorEd3moca()
        {
            // Binding to port 0 lets the system choose a free loopback port; the listener is
            // stopped at once so the ServiceHost can take that port.
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            Puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            host = Ed3mocaServer.Program.Iniciar(Puerto);
        }

        /// <summary>
        /// Iniciar opens a new in-memory base from the script, so data written by earlier tests is
        /// gone and open client sessions lose their channel.
        /// </summary>
        public void Reiniciar()
        {
            host.Abort();
            host = Ed3mocaServer.Program.Iniciar(Puerto);
        }

        public void Dispose()
        {
            // Abort takes the host down at once without waiting on the sessions still open.
            host.Abort();
        }
    }

    public class KEd3mocaTests : IClassFixture<ServidorEd3moca>
    {
        private readonly ServidorEd3moca servidor;

        public KEd3mocaTests(ServidorEd3moca servidor)
        {
            this.servidor = servidor;
        }

        private KEd3moca Conectar(bool iniciarSesion = true)
        {
            var datos = new KEd3moca();
            datos.Set_Appserver("localhost:" + servidor.Puerto, "Ed3moca");
            object salida;
            string error;
            if (iniciarSesion)
            {
                Assert.Equal(0, datos.ProgramLogin(new object[] { "ADMIN", "kactus" }, out salida, out error));
            }
            return datos;
        }

        /// <summary>
        /// cantidad -1 asks for all rows, an empty comando reads the whole table named by
        /// proveedor, and with no parametros DBNull.Value is sent in their place; the count
        /// reported in RecsOut must equal the rows returned.
        /// </summary>
        private static object[] Registros(KEd3moca datos, string proveedor, int cantidad = -1, string comando = "", object parametros = null)
        {
            int registros;
            object propietario = null;
            parametros = parametros ?? DBNull.Value;
            var filas = (object[])datos.AS_GetRecords(proveedor, cantidad, out registros, 0, comando, ref parametros, ref propietario);
            Assert.Equal(filas.Length, registros);
            return filas;
        }

        [Fact]
        public void ProgramLogin_AceptaSoloUsuarioYClaveValidos()
        {
            using (var datos = Conectar(false))
            {
                object salida;
                string error;
                Assert.Equal(0, datos.ProgramLogin(new object[] { "ADMIN", "kactus" }, out salida, out error));
                // The output holds the CODIGO and TIPO columns of the matching user.
                Assert.Equal(new object[] { "ADMIN", "A" }, salida);
                // A wrong key returns 1 with the message and an empty output array.
                Assert.Equal(1, datos.ProgramLogin(new object[] { "ADMIN", "otra" }, out salida, out error));
                Assert.Equal("Usuario o clave no válidos", error);
                Assert.Empty((object[])salida);
            }
        }

        [Fact]
        public void Lectura_ProveedoresParametrosRegistrosYFilas()
        {
            using (var datos = Conectar())
            {
                object propietario = null;
                // Table names come back sorted and joined by commas.
                Assert.Equal("EMPLEADOS,PROGRAMAS,RMM,RMT,SALIDAS,USUARIOS", datos.AS_GetProviderNames());
                Assert.Equal(new object[] { "CODIGO", "NOMBRE", "EMPRESA" }, datos.AS_GetParams("EMPLEADOS", ref propietario));
                // Count 2 caps the rows read, although the table holds at least the codes 1, 2 and
                // 3 used below.
                Assert.Equal(2, Registros(datos, "EMPLEADOS", 2).Length);
                // The ? marks take the parameters in order, here EMPRESA = 1 and CODIGO > 1.
                var filas = Registros(datos, "EMPLEADOS", -1, "SELECT NOMBRE FROM EMPLEADOS WHERE EMPRESA = ? AND CODIGO > ?", new object[] { 1, 1 });
                Assert.Equal(new object[] { new object[] { "Luis Pérez" } }, filas);
                // AS_DataRequest matches on the first column, CODIGO, so the keys 1 and 3 give two
                // rows, while DBNull.Value in place of keys is expected to give none.
                Assert.Equal(2, ((object[])datos.AS_DataRequest("EMPLEADOS", new object[] { 1, 3 })).Length);
                Assert.Empty((object[])datos.AS_DataRequest("EMPLEADOS", DBNull.Value));
                // SQLite integers come back as long, hence 2L and 1L; an unknown key gives null.
                Assert.Equal(new object[] { 2L, "Luis Pérez", 1L }, datos.AS_RowRequest("EMPLEADOS", 2, 0, ref propietario));
                Assert.Null(datos.AS_RowRequest("EMPLEADOS", 99, 0, ref propietario));
            }
        }

        [Fact]
        public void Escritura_ApplyUpdatesCuentaErroresYExecuteGraba()
        {
            using (var datos = Conectar())
            {
                object propietario = null;
                int errores;
                var delta = new object[] { new object[] { 10, "Nuevo", 3 }, new object[] { 11, null, 3 } };
                // MaxErrors -1 sets no limit, so both rows are tried: code 10 is written and code
                // 11, with a null NOMBRE, is rejected, giving one error and one message.
                var mensajes = (object[])datos.AS_ApplyUpdates("EMPLEADOS", delta, -1, out errores, ref propietario);
                Assert.Equal(1, errores);
                Assert.Single(mensajes);
                Assert.Equal("Nuevo", ((object[])datos.AS_RowRequest("EMPLEADOS", 10, 0, ref propietario))[1]);
                Assert.Null(datos.AS_RowRequest("EMPLEADOS", 11, 0, ref propietario));
                // INSERT OR REPLACE overwrites the existing code 10; with no errors the server
                // returns null, which the client is expected to hand back as DBNull.Value.
                Assert.Equal(DBNull.Value, datos.AS_ApplyUpdates("EMPLEADOS", new object[] { new object[] { 10, "Otro", 3 } }, 0, out errores, ref propietario));

                object parametros = new object[] { "Editado", 10 };
                datos.AS_Execute("EMPLEADOS", "UPDATE EMPLEADOS SET NOMBRE = ? WHERE CODIGO = ?", ref parametros, ref propietario);
                Assert.Equal("Editado", ((object[])datos.AS_RowRequest("EMPLEADOS", 10, 0, ref propietario))[1]);
            }
        }

        [Fact]
        public void FechaServidor_PorAmbosMetodos()
        {
            using (var datos = Conectar(false))
            {
                // Neither date call needs a login; the one-minute margin on each side allows for
                // the time the call takes.
                Assert.InRange(datos.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                object salida;
                Assert.Equal(0, datos.Generic(DBNull.Value, out salida));
                Assert.InRange((DateTime)((object[])salida)[0], DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void EjecutarSQL_DevuelveLasFilasYSeDetieneEnElError()
        {
            using (var datos = Conectar())
            {
                object salida;
                string error;
                var sentencias = new object[] { "INSERT INTO PROGRAMAS VALUES ('SQL', 'ruta')", "SELECT RUTA FROM PROGRAMAS WHERE CODIGO = 'SQL'", "DELETE FROM PROGRAMAS WHERE CODIGO = 'SQL'" };
                // All three statements run and are counted; only the SELECT has columns, so the
                // INSERT and DELETE leave its rows as the output.
                Assert.Equal(3, datos.EjecutarSQL(sentencias, out salida, out error));
                Assert.Equal(new object[] { new object[] { "ruta" } }, salida);
                // SELECT 1 runs, the missing table stops the batch and SELECT 2 never runs, so the
                // count is 1, the error names the table and the output keeps the rows of SELECT 1.
                Assert.Equal(1, datos.EjecutarSQL(new object[] { "SELECT 1", "SELECT * FROM NO_EXISTE", "SELECT 2" }, out salida, out error));
                Assert.Contains("NO_EXISTE", error);
                Assert.Equal(new object[] { new object[] { 1L } }, salida);
            }
        }

        [Fact]
        public void Procesar_EnUnaTransaccionYProgreso()
        {
            using (var datos = Conectar())
            {
                object salida;
                string error;
                var sentencias = new object[] { "INSERT INTO SALIDAS VALUES ('P1', 'ADMIN', 'hoy')", "UPDATE SALIDAS SET FECHA = 'ayer' WHERE PROGRAMA = 'P1'" };
                // Both statements run in one transaction, and the result is the sum of changed
                // rows, 1 + 1.
                Assert.Equal(2, datos.Procesar(sentencias, out salida, out error));
                // Progress is executed * 100 / total, here 2 * 100 / 2 = 100, and the output is
                // the pair {2, 2}.
                Assert.Equal(100, datos.Progreso(new object[0], out salida, out error));
                Assert.Equal(new object[] { 2, 2 }, salida);

                sentencias = new object[] { "INSERT INTO SALIDAS VALUES ('P2', 'ADMIN', 'hoy')", "INSERT INTO NO_EXISTE VALUES (1)", "SELECT 1" };
                // The second statement fails, so the whole transaction is rolled back, P2 is never
                // stored, and 0 is returned.
                Assert.Equal(0, datos.Procesar(sentencias, out salida, out error));
                Assert.Contains("NO_EXISTE", error);
                Assert.Empty(Registros(datos, "SALIDAS", -1, "SELECT * FROM SALIDAS WHERE PROGRAMA = 'P2'"));
                // Only the first of three statements counted before the failure: 1 * 100 / 3 gives
                // 33 with integer division.
                Assert.Equal(33, datos.Progreso(new object[0], out salida, out error));
                Assert.Equal(new object[] { 1, 3 }, salida);
            }
        }

        [Fact]
        public void EmpresaProgramasYSalidas_DeLaSesion()
        {
            using (var datos = Conectar())
            {
                // The company set here fills @empresa in later commands of this same session.
                datos.AsignaEmpresa(new object[] { 2 });
                Assert.Equal(new object[] { new object[] { "Marta Ruiz" } }, Registros(datos, "EMPLEADOS", -1, "SELECT NOMBRE FROM EMPLEADOS WHERE EMPRESA = @empresa"));

                object rutas;
                // Each code maps to its route with the parameters appended after a space; an
                // unknown code gives null in its place.
                datos.BuscarPathProgramaArreglo(new object[] { "NOMINA", "NADA" }, "-x", "A", "ADMIN", out rutas);
                Assert.Equal(new object[] { @"C:\Kactus\Nomina.exe -x", null }, rutas);

                // The exit row records the user of this session's login, ADMIN.
                datos.ActualizarSalidas("NOMINA");
                Assert.Equal(new object[] { new object[] { "ADMIN" } }, Registros(datos, "SALIDAS", -1, "SELECT USUARIO FROM SALIDAS WHERE PROGRAMA = 'NOMINA'"));
            }
        }

        [Fact]
        public void GenerarRMT_MueveElProcesoDeRMMaRMT()
        {
            using (var datos = Conectar())
            {
                // Rows of process 1 are copied from RMM to RMT and then deleted from RMM; the
                // result is the number copied.
                Assert.Equal(2, datos.GenerarRMT(new object[] { 1 }));
                Assert.Empty(Registros(datos, "RMM", -1, "SELECT * FROM RMM WHERE PROCESO = 1"));
                Assert.Equal(2, Registros(datos, "RMT", -1, "SELECT * FROM RMT WHERE PROCESO = 1").Length);
            }
        }

        [Fact]
        public void SinSesion_ElErrorDelServicioLlegaComoCOMException()
        {
            using (var datos = Conectar(false))
            {
                // The server's fault for a call made without login is expected to reach the caller
                // as a COMException carrying the same text.
                var ex = Assert.Throws<COMException>(() => datos.AS_GetProviderNames());
                Assert.Equal("Sesión no iniciada", ex.Message);
            }
        }

        [Fact]
        public void ConexionPerdida_SeReabreConNuevoLogin()
        {
            using (var datos = Conectar())
            {
                // After the restart the old channel is dead and the new base has no session, so a
                // successful read means the client reconnected and logged in again.
                servidor.Reiniciar();
                Assert.Equal(2, Registros(datos, "USUARIOS").Length);
            }
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            var datos = Conectar();
            datos.Dispose();
            // Once the client is disposed, even a call that needs no login fails with
            // COMException.
            Assert.Throws<COMException>(() => datos.BuscarFechaServidor());
        }
    }
}
