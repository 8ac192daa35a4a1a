namespace KNmBasliBD.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    public class DataSnapTests
    {
        [Fact]
        public void LoAplicadoVuelveEnAS_GetRecordsYEnAS_GetProviderNames()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                int errores;
                object dueno = "cliente";
                // A null result on the server is expected back as DBNull.Value. OwnerData becomes
                // the stored count, 3.
                Assert.Equal(DBNull.Value, prueba.Cliente.AS_ApplyUpdates("CLIENTES", new object[] { "Ana", "Luis", "Eva" }, -1, out errores, ref dueno));
                Assert.Equal(0, errores);
                Assert.Equal(3, dueno);

                //CommandText nulo viaja como "" y Params DBNull como { "" }, que vuelve como ""
                int cantidad;
                object parametros = DBNull.Value;
                // All three names match the empty filter; Count 2 keeps the first two, so RecsOut
                // is 2.
                object registros = prueba.Cliente.AS_GetRecords("CLIENTES", 2, out cantidad, 0, null, ref parametros, ref dueno);
                Assert.Equal(new object[] { "Ana", "Luis" }, (object[])registros);
                Assert.Equal(2, cantidad);
                Assert.Equal("", parametros);

                // CLIENTES is the only provider stored so far, so no comma appears.
                Assert.Equal("CLIENTES", prueba.Cliente.AS_GetProviderNames());

                //Vencido el tiempo de espera el servidor pudo aplicarlo ya: no se aplica otra vez
                prueba.Demorar();
                // Demorar lowers the client timeout to one second while the service lock is held
                // for three, so the call is expected to fail with a message naming
                // TimeoutException.
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => prueba.Cliente.AS_ApplyUpdates("CLIENTES", new object[] { "Eva" }, -1, out errores, ref dueno)).Message);
            }
        }

        [Fact]
        public void PedidosAlProveedorDevuelvenLaRespuestaDelServidor()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object dueno = "cliente";
                // The server is fresh and holds no records for CLIENTES, so the count is 0.
                Assert.Equal(new object[] { "CLIENTES", 0 }, (object[])prueba.Cliente.AS_GetParams("CLIENTES", ref dueno));
                Assert.Equal(new object[] { "CLIENTES", "Ana", 1 }, (object[])prueba.Cliente.AS_RowRequest("CLIENTES", "Ana", 1, ref dueno));
                Assert.Equal(new object[] { "CLIENTES", new object[] { "" } }, (object[])prueba.Cliente.AS_DataRequest("CLIENTES", DBNull.Value));
            }
        }

        [Fact]
        public void AS_ExecuteDevuelveParamsYOwnerDataDelServidor()
        {
            using (ServidorDePrueba prueba = new ServidorDePrueba())
            {
                object parametros = new object[] { 7 };
                object dueno = "cliente";
                prueba.Cliente.AS_Execute("CLIENTES", "DELETE", ref parametros, ref dueno);
                Assert.Equal(new object[] { "DELETE", new object[] { 7 } }, (object[])parametros);
                Assert.Equal("CLIENTES", dueno);
            }
        }
    }
}
