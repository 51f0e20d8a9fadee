using DRAVEVIO.SmartSensor.Apps.Droid;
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
            new MainActivity().OnCreate();

            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
            Assert.StartsWith("== Login ==", Screen.Render());
        }
    }
}
