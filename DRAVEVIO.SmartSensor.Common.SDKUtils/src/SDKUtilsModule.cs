using Autofac;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils
{
    /// <summary>
    /// Registers the mappers and factories as themselves; the jobs take them as concrete
    /// constructor parameters.
    /// </summary>
    public class SDKUtilsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(t => t.Namespace?.StartsWith("DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers") == true)
                .AsSelf();
        }
    }
}
