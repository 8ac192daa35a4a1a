namespace KNmBasliBD.Tests
{
    using System.Runtime.InteropServices;
    using Xunit;

    public class IngresoTests
    {
        [Fact]
        public void ProgramLoginDevuelveLosDatosDelServidorOSuError()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object datos;
                string error;
                Assert.Equal(0, prueba.Cliente.ProgramLogin(new object[] { "luis", "clave" }, out datos, out error));
                // The 2 is the number of items sent: user and password.
                Assert.Equal(new object[] { "Bienvenido luis", 2 }, (object[])datos);

                Assert.Equal(1, prueba.Cliente.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
                Assert.Equal("Usuario vacio: ingreso rechazado", error);

                //Sin servidor el ingreso tambien falla, con el error de la conexion
                prueba.Servidor.Detener();
                // With the server stopped, the login is expected to return 1 instead of throwing.
                Assert.Equal(1, prueba.Cliente.ProgramLogin(new object[] { "luis", "clave" }, out datos, out error));
                Assert.NotEqual("", error);
            }
        }

        [Fact]
        public void DisposeCierraElCanalYLoAbortaSiEstaEnFalla()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                prueba.Cliente.Dispose();
                // After Dispose, a call is expected to fail with a message naming
                // ObjectDisposedException.
                Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => prueba.Cliente.BuscarFechaServidor()).Message);

                //Caida la sesion el canal queda abierto y cerrarlo falla: se aborta
                prueba.Cliente.Set_Appserver(prueba.Direccion, "KNmBasliWCF");
                prueba.Ingresar("ana");
                prueba.Reiniciar();
                Assert.Throws<COMException>(() => prueba.Cliente.BuscarFechaServidor());
                // Dispose is expected to finish without throwing even after the failed call.
                prueba.Cliente.Dispose();

                prueba.Cliente.Set_Appserver(prueba.Direccion, "KNmBasliWCF");
                prueba.Servidor.Detener();
                // With the server stopped and not restarted, the call fails; the following Dispose
                // must still complete.
                Assert.Throws<COMException>(() => prueba.Cliente.BuscarFechaServidor());
                prueba.Cliente.Dispose();
            }
        }
    }
}
