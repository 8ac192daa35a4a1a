namespace KNmBasliBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using KNmBasliWCF;

    //Levanta el stand-in en un puerto libre de 127.0.0.1 y un KNmBasli conectado a el
    public class ServidorDePrueba : IDisposable
    {
        public ServicioKNmBasli Servicio = new ServicioKNmBasli();
        public ServidorNetTcp Servidor;
        public KNmBasli Cliente = new KNmBasli();

        public ServidorDePrueba()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Servidor = new ServidorNetTcp(puerto, Servicio);
            Servidor.Iniciar();
            Cliente.Set_Appserver("net.tcp://localhost:" + puerto + "/", "KNmBasliWCF");
        }

        public int Ingresar(string usuario)
        {
            object datos;
            string error;
            return Cliente.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
        }

        public void Dispose()
        {
            Cliente.Dispose();
            Servidor.Detener();
        }
    }
}
