using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void HostStartOpensLoginPage()
        {
            var first = HostedApp.FirstPage;

            Assert.IsAssignableFrom<ILoginPage>(first);
            Assert.Equal("Login", first.Title);
        }
    }
}
