/*
 * Autofac module that registers the session store, connectivity manager and API invoker against
 * their contracts.
 */
using Autofac;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    public class NetworkModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // SingleInstance gives every consumer in the container the same object for the
            // container's lifetime.
            builder.RegisterType<SessionStore>().As<Contracts.ISessionStore>().SingleInstance();
            builder.RegisterType<ConnectivityManager>().As<Contracts.IConnectivityManager>().SingleInstance();
            builder.RegisterType<ApiInvoker>().As<Contracts.IApiInvoker>().SingleInstance();
        }
    }
}
