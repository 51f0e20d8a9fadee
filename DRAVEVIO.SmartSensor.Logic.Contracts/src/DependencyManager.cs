/*
 * Provides a process-wide Autofac container built lazily on first use. Every public method runs
 * its work through Do, which builds the container from the Autofac modules in loaded assemblies
 * whose full name starts with AssemblyPrefix. Sensor-specific services are looked up by
 * SensorTypeKey and can fall back to an unkeyed registration.
 */
using Autofac;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public static class DependencyManager
    {
        private static IContainer _container;
        private const string AssemblyPrefix = "DRAVEVIO.SmartSensor";

        public static T Resolve<T>()
        {
            return Do(() => _container.Resolve<T>());
        }

        public static T ResolveKeyed<T>(SensorTypeKey sensorTypeKey)
        {
            return Do(() =>
            {
                // TryResolveKeyed leaves @object null when nothing is registered for the key, so
                // for reference types this returns null instead of throwing.
                _container.TryResolveKeyed(sensorTypeKey, typeof(T), out object @object);
                return (T)@object;
            });
        }

        public static T ResolveKeyedOrDefault<T>(SensorTypeKey sensorTypeKey)
        {
            return Do(() =>
            {
                var keyed = ResolveKeyed<T>(sensorTypeKey);
                // Falls back to the unkeyed registration, whose Resolve throws if that is missing
                // too.
                return keyed != null ? keyed : Resolve<T>();
            });
        }

        public static bool IsSupported<T>(SensorTypeKey sensorTypeKey)
        {
            return Do(() => _container.IsRegisteredWithKey<T>(sensorTypeKey));
        }

        private static T Do<T>(Func<T> work)
        {
            if (_container == null)
                Initialize();

            return work();
        }

        private static void Initialize()
        {
            var builder = new ContainerBuilder();
            // Only assemblies already loaded at this moment are scanned. The container is built
            // once, so modules in assemblies loaded later are never registered.
            var assemblies = GetAssemblies();
            builder.RegisterAssemblyModules(assemblies);
            _container = builder.Build();
        }

        private static Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(p => p.FullName.StartsWith(AssemblyPrefix)).ToArray();
        }
    }
}
