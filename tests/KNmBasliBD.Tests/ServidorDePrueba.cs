namespace KNmBasliBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.ServiceModel;
    using System.Threading;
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
            // Port 0 lets the system pick a free port. The listener is stopped so the server can
            // bind that port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Servidor = new ServidorNetTcp(puerto, Servicio);
            Servidor.Iniciar();
            // The trailing "/" keeps the port path so the service name is appended after it.
            Direccion = "net.tcp://localhost:" + puerto + "/";
            Cliente.Set_Appserver(Direccion, "KNmBasliWCF");
            // Every test starts logged in as "ana". That is why Usuarios always begins with one
            // "ana".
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
            // Detener drops every open connection, and Iniciar listens again on the same port, so
            // Direccion stays valid.
            Servidor.Detener();
            Servidor.Iniciar();
        }

        //Como un servidor lento: el canal del cliente espera un segundo y el servicio queda retenido tres
        public void Demorar()
        {
            ((IContextChannel)typeof(KNmBasli).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Cliente)).OperationTimeout = TimeSpan.FromSeconds(1);
            ManualResetEventSlim retenido = new ManualResetEventSlim();
            new Thread(() =>
            {
                lock (Servicio)
                {
                    retenido.Set();
                    Thread.Sleep(3000);
                }
            }) { IsBackground = true }.Start();
            // Waits until the thread holds the service lock, so the next call is sure to block
            // behind it.
            retenido.Wait();
        }

        public void Dispose()
        {
            // The client is closed before the server stops, so its channel closes while the
            // connection is still open.
            Cliente.Dispose();
            Servidor.Detener();
        }
    }
}
