namespace KNmBasliBD.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    public class KactusTests
    {
        [Fact]
        public void EjecutarSQLDevuelveCodigoDatosYError()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object datos;
                string error;
                // The empty instruction gives code 1. The 1 in the data is the count of items
                // after the instruction: two sent minus one.
                Assert.Equal(1, prueba.Cliente.EjecutarSQL(new object[] { "", 5 }, out datos, out error));
                Assert.Equal(new object[] { "", 1 }, (object[])datos);
                Assert.Equal("Instruccion SQL vacia", error);

                //Vencido el tiempo de espera el servidor pudo ejecutarla ya: no se ejecuta otra vez
                prueba.Demorar();
                // Demorar makes this call outlast the one-second client timeout.
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => prueba.Cliente.EjecutarSQL(new object[] { "insert" }, out datos, out error)).Message);
            }
        }

        [Fact]
        public void GenericEnviaDBNullComoVacio()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object datos;
                // DBNull is sent as { "" }, so Generic returns its length, 1, and the reversed
                // single-item array.
                Assert.Equal(1, prueba.Cliente.Generic(DBNull.Value, out datos));
                Assert.Equal(new object[] { "" }, (object[])datos);
            }
        }

        [Fact]
        public void BuscarFechaServidorDevuelveElRelojDelServidor()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                // Server and test share one machine's clock, so a one-minute window is enough.
                Assert.InRange(prueba.Cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void BuscarPathProgramaArregloDevuelveUnaRutaPorPrograma()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object rutas;
                prueba.Cliente.BuscarPathProgramaArreglo(new object[] { "NOMINA", "PERSONAL" }, "", "ADM", "ana", out rutas);
                // Each path is "/kactus/" plus the user type, "/", the program and the parameters;
                // empty parameters add nothing.
                Assert.Equal(new object[] { "/kactus/ADM/NOMINA", "/kactus/ADM/PERSONAL" }, (object[])rutas);
            }
        }

        [Fact]
        public void GenerarRMTDevuelveElResultadoDelServidor()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                Assert.Equal(5, prueba.Cliente.GenerarRMT(new object[] { 2, 3 }));
            }
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresaLleganAlServidor()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                prueba.Cliente.ActualizarSalidas("NOMINA");
                prueba.Cliente.AsignaEmpresa(new object[] { 1, "Kactus S.A." });
                // Both calls return nothing, so their effect is checked on the fields of the same
                // Servicio the server uses.
                Assert.Equal(new[] { "NOMINA" }, prueba.Servicio.Salidas);
                Assert.Equal(new object[] { 1, "Kactus S.A." }, prueba.Servicio.Empresa);
            }
        }
    }
}
