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
                Assert.Equal(new object[] { "Bienvenido luis", 2 }, (object[])datos);

                Assert.Equal(1, prueba.Cliente.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
                Assert.Equal("Usuario vacio: ingreso rechazado", error);
            }
        }

        [Fact]
        public void DisposeCierraElCanalYLoAbortaSiEstaEnFalla()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                prueba.Cliente.Dispose();
                Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => prueba.Cliente.BuscarFechaServidor()).Message);

                prueba.Cliente.Set_Appserver(prueba.Direccion, "KNmBasliWCF");
                prueba.Servidor.Detener();
                Assert.Throws<COMException>(() => prueba.Cliente.BuscarFechaServidor());
                prueba.Cliente.Dispose();
            }
        }
    }
}
