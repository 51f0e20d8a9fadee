using Autofac;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic
{
    public class LogicModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AppLogger>().AsImplementedInterfaces().SingleInstance();
            RegisterUseCases(builder);
            RegisterSync(builder);
            RegisterServices(builder);
        }

        private void RegisterUseCases(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("DRAVEVIO.SmartSensor.Logic.Domain.UseCases") && t.Name.EndsWith("UseCase") && !t.IsAbstract)
                .AsSelf()
                .InstancePerDependency();
        }

        private void RegisterSync(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).AssignableTo<ISyncTask>().Where(t => !t.IsAbstract).As<ISyncTask>();
            builder.RegisterType<ChangeLogQueue>().AsSelf().SingleInstance();
            builder.RegisterType<SyncEngine>().AsImplementedInterfaces().SingleInstance();
        }

        private void RegisterServices(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(typeof(AssetRepository).Assembly)
                .Where(t => t.Namespace == typeof(AssetRepository).Namespace && t.Name.EndsWith("Repository") && !t.IsAbstract)
                .AsSelf()
                .SingleInstance();
        }
    }
}
