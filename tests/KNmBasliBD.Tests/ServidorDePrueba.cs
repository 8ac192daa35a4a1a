namespace KNmBasliBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using KNmBasliWCF;
    using Xunit;

    //Levanta el stand-in en un puerto libre de 127.0.0.1 y un KNmBasli conectado a el con el usuario "ana"
    public class ServidorDePrueba : IDisposable
    {
        public ServicioKNmBasli Servicio = new ServicioKNmBasli();
        public ServidorNetTcp Servidor;
        public KNmBasli Cliente = new KNmBasli();
        public string Direccion;

        public ServidorDePrueba()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Servidor = new ServidorNetTcp(puerto, Servicio);
            Servidor.Iniciar();
            Direccion = "net.tcp://localhost:" + puerto + "/";
            Cliente.Set_Appserver(Direccion, "KNmBasliWCF");
            Assert.Equal(0, Ingresar("ana"));
        }

        public int Ingresar(string usuario)
        {
            object datos;
            string error;
            return Cliente.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
        }

        //Cae el servidor con sus conexiones y vuelve a escuchar en el mismo puerto
        public void Reiniciar()
        {
            Servidor.Detener();
            Servidor.Iniciar();
        }

        public void Dispose()
        {
            Cliente.Dispose();
            Servidor.Detener();
        }
    }
}
