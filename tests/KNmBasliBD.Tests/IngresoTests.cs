namespace KNmBasliBD.Tests
{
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
                Assert.Equal(0, prueba.Cliente.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
                Assert.Equal(new object[] { "Bienvenido ana", 2 }, (object[])datos);

                Assert.Equal(1, prueba.Cliente.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
                Assert.Equal("Usuario vacio: ingreso rechazado", error);
            }
        }
    }
}
