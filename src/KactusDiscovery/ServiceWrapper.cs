namespace KactusDiscovery
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Crea el canal WCF hacia un servicio del servidor de aplicaciones Kactus.
    /// valueA es la direccion del servidor (net.tcp://host:puerto/) y valueB el nombre del servicio en ella.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            //El contrato exige sesion: net.tcp la lleva
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress(new Uri(new Uri(valueA), valueB));
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
