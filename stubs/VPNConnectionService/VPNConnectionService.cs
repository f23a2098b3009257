// A stand-in for the head-office sync service VPNConnectionService, which can't be had: the contracts the
// branch code calls, a client of the named-method calls, and a head-office host that really answers, over
// net.tcp with NetTcpBinding, security none (Mono's WCF carries it, duplex callbacks too).
// - IConnectionService at net.tcp://<CentralURL>/ConnectionService runs a named public method ("Namespace.Class"
//   from the assembly named by the namespace's first part, as BusinessRules.VPN_Helper) on the head office's
//   own database, and hands back its value and its parameters as the call left them.
// - INotifyService at net.tcp://<NotifyURL>/NotifyService keeps the registered branch clients, whom
//   HeadOfficeHost.Notify calls back (INotifyCallBack.DataDistributor).
// HeadOfficeHost.Start(centralUrl, notifyUrl, configFile) opens the host in this program; the named methods run
// in an application domain whose config file names the head-office database (connection string BusinessRules),
// or with no config file in this one, on this program's database.
// What Mono's WCF needs here: the notify service has a port of its own (Mono's host reads one connection's
// preamble before taking the next, and a branch's notify client connects when made but calls later); the host
// stays in the caller's domain (in a domain made after a failed connection it stops taking connections); a high
// throttle (it takes no connection once it holds 10 sessions, and notify clients never close theirs); a retry
// when a channel doesn't open in 10 s (it loses about one connection in a thousand); and the thread's ambient
// transaction put back after opening a channel or host (Mono leaves an active one, which Npgsql would enlist in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using System.Transactions;
using System.Xml;

namespace VPNConnectionService
{
    [ServiceContract(CallbackContract = typeof(INotifyCallBack))]
    public interface INotifyService
    {
        [OperationContract]
        void RegisterClient(string clientId);

        [OperationContract]
        void UnRegisterClient(string clientId);

        [OperationContract]
        ArrayList GetRegdClients();

        [OperationContract]
        void LogVPNError(string phId, string message);
    }

    public interface INotifyCallBack
    {
        [OperationContract(IsOneWay = true)]
        void DataDistributor(string strNotifyId);

        [OperationContract(IsOneWay = true)]
        void DataDistributorById(string strCondi, string strBranchId);
    }

    /// <summary>
    /// The parameters and the reply (value, parameters after the call) go binary-serialized, so that
    /// DataSets, dates and nulls pass inside object[] as they are.
    /// </summary>
    [ServiceContract]
    public interface IConnectionService
    {
        [OperationContract]
        byte[] RunMethod(string classWithNamespace, string methodName, byte[] parameters);
    }

    public static class ConnectionClient
    {
        /// <summary>
        /// Runs the named method at the head office (centralUrl is host:port): its value, and objParameters
        /// as the method left them.
        /// </summary>
        public static object Run(string centralUrl, string classWithNamespace, string methodName, ref object[] objParameters)
        {
            Transaction ambient = Transaction.Current;
            try
            {
                for (int attempt = 1; ; attempt++)
                {
                    ChannelFactory<IConnectionService> factory = new ChannelFactory<IConnectionService>(HeadOfficeHost.CreateBinding());
                    try
                    {
                        factory.Endpoint.Address = new EndpointAddress("net.tcp://" + centralUrl + "/ConnectionService");
                        IConnectionService channel = factory.CreateChannel();
                        if (!Task.Run(() => ((IClientChannel)channel).Open()).Wait(TimeSpan.FromSeconds(10)))
                        {
                            if (attempt == 3)
                            {
                                throw new TimeoutException("The head office at " + centralUrl + " takes no connection");
                            }
                            continue;
                        }
                        object[] reply = (object[])FromBytes(channel.RunMethod(classWithNamespace, methodName, ToBytes(objParameters)));
                        objParameters = (object[])reply[1];
                        return reply[0];
                    }
                    finally
                    {
                        factory.Abort();
                    }
                }
            }
            finally
            {
                Transaction.Current = ambient;
            }
        }

        internal static byte[] ToBytes(object value)
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, value);
            return stream.ToArray();
        }

        internal static object FromBytes(byte[] bytes)
        {
            return new BinaryFormatter().Deserialize(new MemoryStream(bytes));
        }
    }

    public class HeadOfficeHost
    {
        private ServiceHost serviceHost;
        private HeadOfficeService service = new HeadOfficeService();

        public static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.SendTimeout = TimeSpan.FromMinutes(30);
            return binding;
        }

        public static HeadOfficeHost Start(string centralUrl, string notifyUrl, string configFile)
        {
            HeadOfficeHost host = new HeadOfficeHost();
            if (!string.IsNullOrEmpty(configFile))
            {
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = Path.GetDirectoryName(typeof(HeadOfficeHost).Assembly.Location);
                setup.ConfigurationFile = Path.GetFullPath(configFile);
                AppDomain domain = AppDomain.CreateDomain("HeadOffice", null, setup);
                host.service.runner = (MethodRunner)domain.CreateInstanceAndUnwrap(typeof(MethodRunner).Assembly.FullName, typeof(MethodRunner).FullName);
            }
            Transaction ambient = Transaction.Current;
            host.serviceHost = new ServiceHost(host.service);
            host.serviceHost.AddServiceEndpoint(typeof(IConnectionService), CreateBinding(), "net.tcp://" + centralUrl + "/ConnectionService");
            NetTcpBinding binding = CreateBinding();
            binding.ReceiveTimeout = TimeSpan.FromHours(12);
            host.serviceHost.AddServiceEndpoint(typeof(INotifyService), binding, "net.tcp://" + notifyUrl + "/NotifyService");
            ServiceThrottlingBehavior throttle = new ServiceThrottlingBehavior();
            throttle.MaxConcurrentCalls = throttle.MaxConcurrentSessions = throttle.MaxConcurrentInstances = 10000;
            host.serviceHost.Description.Behaviors.Add(throttle);
            host.serviceHost.Open();
            Transaction.Current = ambient;
            return host;
        }

        public void Stop()
        {
            serviceHost.Close();
        }

        /// <summary>
        /// Calls back every registered client to pull what the head office distributes for the notify id;
        /// a client that can't be reached is dropped.
        /// </summary>
        public void Notify(string strNotifyId)
        {
            foreach (KeyValuePair<string, INotifyCallBack> client in service.clientsCopy())
            {
                try
                {
                    client.Value.DataDistributor(strNotifyId);
                }
                catch (Exception)
                {
                    service.UnRegisterClient(client.Key);
                }
            }
        }

        public string[] RegisteredClients()
        {
            return (string[])service.GetRegdClients().ToArray(typeof(string));
        }

        public string[] Errors()
        {
            lock (service.errors)
            {
                return service.errors.ToArray();
            }
        }
    }

    /// <summary>
    /// Runs the public method of that name whose parameters take the arguments, on a new instance unless it
    /// is static, in the application domain of the head office.
    /// </summary>
    public class MethodRunner : MarshalByRefObject
    {
        public byte[] Run(string classWithNamespace, string methodName, byte[] parameters)
        {
            Transaction.Current = null;
            object[] args = (object[])ConnectionClient.FromBytes(parameters);
            Type type = Type.GetType(classWithNamespace + "," + classWithNamespace.Split('.')[0], true);
            MethodInfo method = Array.Find(type.GetMethods(), m => m.Name == methodName && takes(m.GetParameters(), args));
            if (method == null)
            {
                throw new InvalidOperationException("No method " + classWithNamespace + "." + methodName + " takes " + args.Length + " such parameters");
            }
            try
            {
                object value = method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), args);
                return ConnectionClient.ToBytes(new object[] { value, args });
            }
            catch (TargetInvocationException ex)
            {
                throw new InvalidOperationException(ex.InnerException.ToString());
            }
        }

        private static bool takes(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType;
                if (args[i] != null && !type.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    internal class HeadOfficeService : INotifyService, IConnectionService
    {
        internal MethodRunner runner = new MethodRunner();
        internal List<string> errors = new List<string>();
        private Dictionary<string, INotifyCallBack> clients = new Dictionary<string, INotifyCallBack>();

        public byte[] RunMethod(string classWithNamespace, string methodName, byte[] parameters)
        {
            try
            {
                return runner.Run(classWithNamespace, methodName, parameters);
            }
            catch (InvalidOperationException ex)
            {
                throw new FaultException(ex.Message);
            }
        }

        public void RegisterClient(string clientId)
        {
            lock (clients)
            {
                clients[clientId] = OperationContext.Current.GetCallbackChannel<INotifyCallBack>();
            }
        }

        public void UnRegisterClient(string clientId)
        {
            lock (clients)
            {
                clients.Remove(clientId);
            }
        }

        public ArrayList GetRegdClients()
        {
            lock (clients)
            {
                return new ArrayList(clients.Keys);
            }
        }

        internal Dictionary<string, INotifyCallBack> clientsCopy()
        {
            lock (clients)
            {
                return new Dictionary<string, INotifyCallBack>(clients);
            }
        }

        public void LogVPNError(string phId, string message)
        {
            lock (errors)
            {
                errors.Add(phId + ": " + message);
            }
        }
    }
}
