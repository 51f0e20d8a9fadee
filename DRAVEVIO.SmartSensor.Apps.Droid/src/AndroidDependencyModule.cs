/*
 * Registers this assembly's Platform-namespace types with Autofac under the interfaces they
 * implement. The two registrations split these types on the SingleInstance attribute, so each one
 * lands in exactly one registration.
 */
using System;
using System.Linq;
using Autofac;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    public class SingleInstance : Attribute { }

    public class AndroidDependencyModule : Module
    {
        private const string PlatformNamespace = "Platform";

        protected override void Load(ContainerBuilder builder)
        {
            // Types without a namespace are left out because the null check yields false. Unmarked
            // types keep Autofac's default lifetime, which gives a new instance on each resolve.
            builder
                .RegisterAssemblyTypes(GetType().Assembly)
                .Where(p => (p.Namespace?.EndsWith(PlatformNamespace) ?? false) && !p.CustomAttributes.Any(a => a.AttributeType.Equals(typeof(SingleInstance))))
                .AsImplementedInterfaces();
            // Types carrying SingleInstance directly get one shared instance per container.
            builder
                .RegisterAssemblyTypes(GetType().Assembly)
                .Where(p => (p.Namespace?.EndsWith(PlatformNamespace) ?? false) && p.CustomAttributes.Any(a => a.AttributeType.Equals(typeof(SingleInstance))))
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
