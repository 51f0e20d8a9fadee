using System.Linq;
using System.Reflection;
using Autofac;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Menu;

namespace DRAVEVIO.SmartSensor.Logic
{
    public partial class LogicModule
    {
        /// <summary>
        /// The services every view model reads from its ViewModelBase properties.
        /// </summary>
        private static readonly PropertyInfo[] ViewModelDependencies = typeof(ViewModelBase)
            .GetProperties(BindingFlags.Instance | BindingFlags.NonPublic).Where(p => p.CanWrite).ToArray();

        /// <summary>
        /// Every view model, and its private scenarios and modules as their component interfaces
        /// (ISensorScanScenario, IAssetDashboardModule, ...), each resolve a fresh one, with the
        /// ViewModelBase dependencies filled in from the container.
        /// </summary>
        private void RegisterViewModels(ContainerBuilder builder)
        {
            builder.RegisterType<DashboardMenu>().AsSelf();
            var types = ThisAssembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                && (typeof(ViewModelBase).IsAssignableFrom(t) || typeof(IViewModelComponent).IsAssignableFrom(t)));
            foreach (var type in types)
            {
                var components = type.GetInterfaces().Where(i => typeof(IViewModelComponent).IsAssignableFrom(i) && i != typeof(IViewModelComponent) && !i.IsGenericType);
                builder.RegisterType(type).AsSelf().As(components.ToArray())
                    .OnActivated(e => InjectDependencies(e.Context, e.Instance));
            }
        }

        private static void InjectDependencies(IComponentContext context, object instance)
        {
            if (!(instance is ViewModelBase))
                return;
            foreach (var property in ViewModelDependencies)
            {
                if (context.TryResolve(property.PropertyType, out var service))
                    property.SetValue(instance, service);
            }
        }
    }
}
