using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF (net.tcp, con sesión) hacia un servicio de Kactus
    /// </summary>
    /// <typeparam name="T">Contrato del servicio</typeparam>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal hacia el servicio
        /// </summary>
        public T Channel { get; private set; }

        /// <param name="servidor">Servidor y puerto (host:puerto)</param>
        /// <param name="servicio">Nombre del servicio</param>
        public ServiceWrapper(string servidor, string servicio)
        {
            var fabrica = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), "net.tcp://" + servidor + "/" + servicio);
            // Must run before CreateChannel, while the contract description can still be changed.
            TiposConocidosOperacion.Aplicar(fabrica.Endpoint.Contract);
            Channel = fabrica.CreateChannel();
        }
    }

    /// <summary>
    /// Serializador que recibe los tipos conocidos ([ServiceKnownType]) de su operación,
    /// que el WCF de Mono no entrega a las operaciones sincrónicas
    /// </summary>
    public class TiposConocidosOperacion : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operacion;

        public TiposConocidosOperacion(OperationDescription operacion) : base(operacion)
        {
            this.operacion = operacion;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // The knownTypes argument is ignored. The operation's own known types are always used.
            return base.CreateSerializer(type, name, ns, operacion.KnownTypes);
        }

        /// <summary>
        /// Reemplaza el serializador de cada operación del contrato
        /// </summary>
        public static void Aplicar(ContractDescription contrato)
        {
            foreach (var operacion in contrato.Operations)
            {
                // Removing first leaves a single serializer behavior per operation. The host
                // applies the same replacement to its endpoint.
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new TiposConocidosOperacion(operacion));
            }
        }
    }
}
