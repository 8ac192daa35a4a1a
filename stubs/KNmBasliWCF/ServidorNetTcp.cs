// Stand-in del servidor de aplicaciones Kactus: un oyente net.tcp minimo (sin seguridad, codificacion binaria
// con diccionario de sesion) que atiende el contrato IKNmBasliWCF con el servicio que se le entrega.
namespace KNmBasliWCF
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Xml;
    using KNmBasliBD.ServiceReference;

    public class ServidorNetTcp
    {
        const string Ns = "http://kactus";
        TcpListener oyente;
        IKNmBasliWCF servicio;
        List<TcpClient> conexiones = new List<TcpClient>();

        public ServidorNetTcp(int puerto, IKNmBasliWCF servicio)
        {
            oyente = new TcpListener(IPAddress.Loopback, puerto);
            this.servicio = servicio;
        }

        public void Iniciar()
        {
            oyente.Start();
            new Thread(Aceptar) { IsBackground = true }.Start();
        }

        //Deja de escuchar y cierra las conexiones abiertas
        public void Detener()
        {
            oyente.Stop();
            lock (conexiones)
            {
                foreach (TcpClient conexion in conexiones)
                    conexion.Close();
                conexiones.Clear();
            }
        }

        void Aceptar()
        {
            try
            {
                while (true)
                {
                    TcpClient conexion = oyente.AcceptTcpClient();
                    lock (conexiones)
                        conexiones.Add(conexion);
                    new Thread(() => Atender(conexion)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                //Oyente detenido
            }
        }

        void Atender(TcpClient conexion)
        {
            try
            {
                Stream flujo = conexion.GetStream();
                //Preambulo: version, modo, via y codificacion hasta su fin (0x0C)
                int registro;
                // Version, mode and encoding are read without being checked, and the via is
                // skipped, so any service name in the address reaches this service. A WCF net.tcp
                // listener checks these and answers an unknown via or an unsupported version with
                // a fault record.
                while ((registro = flujo.ReadByte()) != 0x0C)
                {
                    // Any other record, such as an upgrade request, ends the connection silently,
                    // where a WCF listener would first send a fault record.
                    if (registro == 0x00)
                        flujo.ReadExactly(new byte[2]);
                    else if (registro == 0x01 || registro == 0x03)
                        flujo.ReadByte();
                    else if (registro == 0x02)
                        flujo.ReadExactly(new byte[LeerTamano(flujo)]);
                    else
                        return;
                }
                flujo.WriteByte(0x0B);

                MessageEncoder codificador = new BinaryMessageEncodingBindingElement().CreateMessageEncoderFactory().CreateSessionEncoder();
                BufferManager buffers = BufferManager.CreateBufferManager(0, int.MaxValue);
                while ((registro = flujo.ReadByte()) == 0x06)
                {
                    byte[] datos = new byte[LeerTamano(flujo)];
                    flujo.ReadExactly(datos);
                    Message respuesta = Responder(codificador.ReadMessage(new ArraySegment<byte>(datos), buffers));
                    ArraySegment<byte> salida = codificador.WriteMessage(respuesta, int.MaxValue, buffers);
                    flujo.WriteByte(0x06);
                    EscribirTamano(flujo, salida.Count);
                    flujo.Write(salida.Array, salida.Offset, salida.Count);
                }
                if (registro == 0x07)
                    flujo.WriteByte(0x07);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                //Conexion cerrada
            }
            finally
            {
                conexion.Close();
                lock (conexiones)
                    conexiones.Remove(conexion);
            }
        }

        Message Responder(Message pedido)
        {
            MethodInfo metodo = null;
            foreach (MethodInfo candidato in typeof(IKNmBasliWCF).GetMethods())
                if (candidato.GetCustomAttribute<OperationContractAttribute>().Action == pedido.Headers.Action)
                    metodo = candidato;

            ParameterInfo[] parametros = metodo.GetParameters();
            object[] argumentos = new object[parametros.Length];
            using (XmlDictionaryReader lector = pedido.GetReaderAtBodyContents())
            {
                lector.ReadStartElement(metodo.Name, Ns);
                for (int i = 0; i < parametros.Length; i++)
                    if (!parametros[i].IsOut)
                        argumentos[i] = Serializador(parametros[i].ParameterType, parametros[i].Name).ReadObject(lector);
            }

            Message respuesta;
            try
            {
                object resultado;
                lock (servicio)
                {
                    Console.WriteLine(metodo.Name + "(" + string.Join(", ", argumentos) + ")");
                    resultado = metodo.Invoke(servicio, argumentos);
                }
                respuesta = Message.CreateMessage(pedido.Version, metodo.GetCustomAttribute<OperationContractAttribute>().ReplyAction,
                    new Cuerpo(metodo, resultado, argumentos));
            }
            catch (TargetInvocationException e)
            {
                // The fault reason is the service exception's own message. A WCF service without
                // exception detail enabled in its faults sends a generic reason instead.
                respuesta = Message.CreateMessage(pedido.Version, new FaultCode("Receiver"), e.InnerException.Message, pedido.Headers.Action + "Fault");
            }
            respuesta.Headers.RelatesTo = pedido.Headers.MessageId;
            return respuesta;
        }

        static DataContractSerializer Serializador(Type tipo, string nombre)
        {
            if (tipo.IsByRef)
                tipo = tipo.GetElementType();
            return new DataContractSerializer(tipo, nombre, Ns, new[] { typeof(object[]) });
        }

        //Tamanos de 7 bits: primero los bits bajos, el bit alto indica que siguen mas bytes
        static int LeerTamano(Stream flujo)
        {
            int tamano = 0;
            for (int corrimiento = 0; ; corrimiento += 7)
            {
                int octeto = flujo.ReadByte();
                if (octeto < 0)
                    throw new EndOfStreamException();
                tamano |= (octeto & 0x7F) << corrimiento;
                if (octeto < 0x80)
                    return tamano;
            }
        }

        static void EscribirTamano(Stream flujo, int tamano)
        {
            for (; tamano >= 0x80; tamano >>= 7)
                flujo.WriteByte((byte)(tamano | 0x80));
            flujo.WriteByte((byte)tamano);
        }

        //Cuerpo <OpResponse>: <OpResult> y luego cada parametro ref u out
        class Cuerpo : BodyWriter
        {
            MethodInfo metodo;
            object resultado;
            object[] argumentos;

            public Cuerpo(MethodInfo metodo, object resultado, object[] argumentos) : base(true)
            {
                this.metodo = metodo;
                this.resultado = resultado;
                this.argumentos = argumentos;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter escritor)
            {
                escritor.WriteStartElement(metodo.Name + "Response", Ns);
                if (metodo.ReturnType != typeof(void))
                    Serializador(metodo.ReturnType, metodo.Name + "Result").WriteObject(escritor, resultado);
                ParameterInfo[] parametros = metodo.GetParameters();
                for (int i = 0; i < parametros.Length; i++)
                    if (parametros[i].ParameterType.IsByRef)
                        Serializador(parametros[i].ParameterType, parametros[i].Name).WriteObject(escritor, argumentos[i]);
                escritor.WriteEndElement();
            }
        }
    }
}
