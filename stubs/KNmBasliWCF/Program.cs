namespace KNmBasliWCF
{
    using System;
    using System.Threading;

    //Uso: dotnet run --project stubs/KNmBasliWCF -- <puerto>
    class Program
    {
        static void Main(string[] args)
        {
            int puerto = int.Parse(args[0]);
            new ServidorNetTcp(puerto, new ServicioKNmBasli()).Iniciar();
            Console.WriteLine("Escuchando en net.tcp://127.0.0.1:" + puerto + "/KNmBasliWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
