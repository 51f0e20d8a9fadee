/*
 * Registers NavigationManager, PopupManager and Localization with Autofac, each as one shared
 * instance exposed under every interface it implements.
 */
using Autofac;
using DRAVEVIO.SmartSensor.UI.Phone.Services;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    public class UIPhoneModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<NavigationManager>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<PopupManager>().AsImplementedInterfaces().SingleInstance();
            // Being single, Localization reads its embedded Strings.txt resource only once.
            builder.RegisterType<Localization>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
