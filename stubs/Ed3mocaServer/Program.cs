// Stand-in del servidor de aplicaciones Ed3moca de Kactus: aloja el contrato IKEd3mocaWCF en net.tcp.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KEd3mocaBD.ServiceReference;
using Mono.Data.Sqlite;

namespace Ed3mocaServer
{
    public static class Program
    {
        /// <summary>
        /// Inicia el servidor en net.tcp://localhost:{puerto}/Ed3moca con una base nueva
        /// </summary>
        public static ServiceHost Iniciar(int puerto)
        {
            Servicio.Base = new SqliteConnection("Data Source=:memory:");
            Servicio.Base.Open();
            using (var script = new StreamReader(typeof(Program).Assembly.GetManifestResourceStream("ed3moca.sql")))
            using (var comando = new SqliteCommand(script.ReadToEnd(), Servicio.Base))
            {
                comando.ExecuteNonQuery();
            }
            var host = new ServiceHost(typeof(Servicio));
            var endpoint = host.AddServiceEndpoint(typeof(IKEd3mocaWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/Ed3moca");
            TiposConocidosOperacion.Aplicar(endpoint.Contract);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Iniciar(puerto);
            Console.WriteLine("Servidor Ed3moca en net.tcp://localhost:" + puerto + "/Ed3moca");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
