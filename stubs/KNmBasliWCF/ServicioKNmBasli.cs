// Stand-in del servicio Kactus (un ERP no se reconstruye): cada llamada responde desde su entrada
// o desde lo que guardaron llamadas anteriores.
namespace KNmBasliWCF
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using KNmBasliBD.ServiceReference;

    public class ServicioKNmBasli : IKNmBasliWCF
    {
        Dictionary<string, object[]> proveedores = new Dictionary<string, object[]>();
        public List<string> Usuarios = new List<string>();
        public List<string> Salidas = new List<string>();
        public object[] Empresa;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            proveedores[ProviderName] = Delta as object[] ?? new[] { Delta };
            ErrorCount = 0;
            OwnerData = proveedores[ProviderName].Length;
            return null;
        }

        //CommandText filtra los registros; Count -1 los trae todos
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            if (!proveedores.ContainsKey(ProviderName))
                throw new InvalidOperationException("El proveedor " + ProviderName + " no tiene registros");
            object[] registros = proveedores[ProviderName].Where(r => Convert.ToString(r).Contains(CommandText)).ToArray();
            if (Count >= 0)
                registros = registros.Take(Count).ToArray();
            RecsOut = registros.Length;
            return registros;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return new object[] { ProviderName, Data };
        }

        public object AS_GetProviderNames()
        {
            return string.Join(",", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return new object[] { ProviderName, proveedores.ContainsKey(ProviderName) ? proveedores[ProviderName].Length : 0 };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return new object[] { ProviderName, Row, RequestType };
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = new object[] { CommandText, Params };
            OwnerData = ProviderName;
        }

        //El usuario es el primer dato; vacio se rechaza
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string usuario = Convert.ToString(pDataIN[0]);
            if (usuario == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario vacio: ingreso rechazado";
                return 1;
            }
            Usuarios.Add(usuario);
            pDataOUT = new object[] { "Bienvenido " + usuario, pDataIN.Length };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Salidas.Add(pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)("/kactus/" + pStTipUsua + "/" + p + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Sum(d => Convert.ToInt32(d));
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Empresa = pDataIN;
        }

        //El primer dato es la instruccion; vacia se rechaza
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string sql = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { sql.ToUpperInvariant(), pDataIN.Length - 1 };
            pStError = sql == "" ? "Instruccion SQL vacia" : "";
            return sql == "" ? 1 : 0;
        }
    }
}
