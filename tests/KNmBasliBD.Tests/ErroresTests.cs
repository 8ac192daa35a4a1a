/*
 * Tests how server failures reach the client. A service exception is expected as a COMException
 * carrying the server's message. After the server drops every connection, the next call is
 * expected to succeed by logging in again with the last user, which the test checks through
 * Servicio.Usuarios.
 */
namespace KNmBasliBD.Tests
{
    using System.Runtime.InteropServices;
    using Xunit;

    public class ErroresTests
    {
        [Fact]
        public void UnaFallaDelServidorLlegaComoCOMExceptionConSuMensaje()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                int cantidad;
                object parametros = "";
                object dueno = "";
                Assert.Equal("El proveedor NO_EXISTE no tiene registros",
                    Assert.Throws<COMException>(() => prueba.Cliente.AS_GetRecords("NO_EXISTE", -1, out cantidad, 0, "", ref parametros, ref dueno)).Message);
                Assert.Contains("'x'",
                    Assert.Throws<COMException>(() => prueba.Cliente.GenerarRMT(new object[] { "x" })).Message);
            }
        }

        [Fact]
        public void TrasCaerElServidorSeReconectaConElUltimoIngreso()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                int errores;
                int cantidad;
                object dueno = "";
                object parametros = "";
                prueba.Cliente.AS_ApplyUpdates("CLIENTES", new object[] { "Ana" }, -1, out errores, ref dueno);

                prueba.Reiniciar();
                // The same ServicioKNmBasli instance survives Reiniciar, so the record stored
                // before the restart is still there.
                Assert.Equal(new object[] { "Ana" }, (object[])prueba.Cliente.AS_GetRecords("CLIENTES", -1, out cantidad, 0, "", ref parametros, ref dueno));

                prueba.Reiniciar();
                object datos;
                string error;
                Assert.Equal(0, prueba.Cliente.EjecutarSQL(new object[] { "select 1" }, out datos, out error));
                // One "ana" comes from the ServidorDePrueba constructor, and one from each
                // reconnection after the two restarts.
                Assert.Equal(new[] { "ana", "ana", "ana" }, prueba.Servicio.Usuarios);
            }
        }

        [Fact]
        public void SiElNuevoIngresoSeRechazaLaLlamadaDaSuError()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                Assert.Equal(1, prueba.Ingresar(""));
                prueba.Reiniciar();
                Assert.Equal("Usuario vacio: ingreso rechazado", Assert.Throws<COMException>(() => prueba.Cliente.AS_GetProviderNames()).Message);
            }
        }
    }
}
