namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Opens a channel of contract T to the application server at net.tcp://{host}:{port}/{name of
    /// T}. Binding and address are built in code because the COM clients that load this class have
    /// no .config for it. The contract requires sessions, so the binding is net.tcp, here without
    /// security. The channel owns its factory, so closing or aborting the channel releases both.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string host, string port)
        {
            EndpointAddress address = new EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", host, port, typeof(T).Name));
            Channel = ChannelFactory<T>.CreateChannel(new NetTcpBinding(SecurityMode.None), address);
        }

        public T Channel { get; private set; }
    }
}
