using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void HostStartOpensLoginPage()
        {
            HostedApp.Start();

            string screen = null;
            MainLoop.Current.Invoke(() => screen = Screen.Render());
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
            Assert.StartsWith("== Login ==", screen);
        }
    }
}
