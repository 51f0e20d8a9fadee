using Autofac;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic
{
    public partial class LogicModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AppLogger>().AsImplementedInterfaces().SingleInstance();
            RegisterViewModels(builder);
        }
    }
}
