namespace KNmBasliCliente
{
    using System;
    using KNmBasliBD;

    //Hace la parte del cliente Delphi. Uso: dotnet run --project examples/KNmBasliCliente -- net.tcp://127.0.0.1:8523/
    class Program
    {
        /// <summary>
        /// Renders nested object arrays recursively, e.g. { "Ana", { 7 } } prints as "{ Ana, { 7 }
        /// }". Any other value goes through Convert.ToString, so null and DBNull print as empty
        /// text.
        /// </summary>
        static string Texto(object valor)
        {
            return valor is object[] arreglo ? "{ " + string.Join(", ", Array.ConvertAll(arreglo, Texto)) + " }" : Convert.ToString(valor);
        }

        static void Main(string[] args)
        {
            // args[0] must be given, or indexing it throws before any connection is made.
            KNmBasli kactus = new KNmBasli();
            kactus.Set_Appserver(args[0], "KNmBasliWCF");
            object datos;
            object dueno = "cliente";
            object parametros = DBNull.Value;
            string error;
            int cantidad;

            Console.WriteLine("ProgramLogin: " + kactus.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error) + " " + Texto(datos) + " " + error);
            Console.WriteLine("AS_ApplyUpdates: " + Texto(kactus.AS_ApplyUpdates("CLIENTES", new object[] { "Ana", "Luis" }, -1, out cantidad, ref dueno)) + " errores " + cantidad + " OwnerData " + Texto(dueno));
            Console.WriteLine("AS_GetProviderNames: " + Texto(kactus.AS_GetProviderNames()));
            // Count -1 asks for every record. A null CommandText travels as "", which every record
            // contains, so both names return and RecsOut is 2.
            Console.WriteLine("AS_GetRecords: " + Texto(kactus.AS_GetRecords("CLIENTES", -1, out cantidad, 0, null, ref parametros, ref dueno)) + " RecsOut " + cantidad);
            Console.WriteLine("AS_GetParams: " + Texto(kactus.AS_GetParams("CLIENTES", ref dueno)));
            Console.WriteLine("AS_RowRequest: " + Texto(kactus.AS_RowRequest("CLIENTES", "Ana", 1, ref dueno)));
            Console.WriteLine("AS_DataRequest: " + Texto(kactus.AS_DataRequest("CLIENTES", DBNull.Value)));
            parametros = new object[] { 7 };
            kactus.AS_Execute("CLIENTES", "DELETE", ref parametros, ref dueno);
            Console.WriteLine("AS_Execute: Params " + Texto(parametros) + " OwnerData " + Texto(dueno));
            Console.WriteLine("EjecutarSQL: " + kactus.EjecutarSQL(new object[] { "select * from empleados" }, out datos, out error) + " " + Texto(datos) + " " + error);
            Console.WriteLine("Generic: " + kactus.Generic(new object[] { "a", "b" }, out datos) + " " + Texto(datos));
            Console.WriteLine("BuscarFechaServidor: " + kactus.BuscarFechaServidor());
            kactus.BuscarPathProgramaArreglo(new object[] { "NOMINA", "PERSONAL" }, "", "ADM", "ana", out datos);
            Console.WriteLine("BuscarPathProgramaArreglo: " + Texto(datos));
            kactus.ActualizarSalidas("NOMINA");
            Console.WriteLine("ActualizarSalidas: NOMINA");
            Console.WriteLine("GenerarRMT: " + kactus.GenerarRMT(new object[] { 2, 3 }));
            kactus.AsignaEmpresa(new object[] { 1, "Kactus S.A." });
            Console.WriteLine("AsignaEmpresa: 1 Kactus S.A.");
            try
            {
                kactus.AS_GetRecords("NO_EXISTE", -1, out cantidad, 0, "", ref parametros, ref dueno);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                Console.WriteLine("Error del servidor: " + e.Message);
            }
            kactus.Dispose();
        }
    }
}
