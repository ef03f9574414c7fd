/*
 * Checks MainWindowViewModel's start-up and its status colour. With nothing answering on the pipes
 * it starts Disconnected with every tab null, and each ConnectionState change picks one of two
 * colours.
 */
using PELDERIX.PrintAgent3.Metro.ViewModels;
using Xunit;

namespace PELDERIX.PrintAgent3.Metro.Tests
{
    public class MainWindowViewModelTests
    {
        [Fact]
        public void StartWithNoServiceLeavesTheTabsUnbuilt()
        {
            var vm = new MainWindowViewModel();

            Assert.False(vm.IsWindowsServiceRunning);
            Assert.Null(vm.TabHome);
            Assert.Null(vm.TabEvents);
            Assert.Null(vm.TabQueue);
            Assert.Null(vm.TabProxy);
            Assert.Equal("Disconnected", vm.ConnectionState);
            Assert.Equal("#FFE4D21B", vm.ConnectionStateColor);
        }

        [Fact]
        public void ConnectionStateSetsTheStatusColour()
        {
            var vm = new MainWindowViewModel();
            foreach (var state in new[] { "Connecting", "Reconnecting", "Disconnected" })
            {
                vm.ConnectionState = "Connected";
                Assert.Equal("#149214", vm.ConnectionStateColor);
                vm.ConnectionState = state;
                Assert.Equal("#FFE4D21B", vm.ConnectionStateColor);
            }

            // Paused is neither Connected nor one of the three states above, so the colour left by
            // Connected stays.
            vm.ConnectionState = "Connected";
            vm.ConnectionState = "Paused";
            Assert.Equal("#149214", vm.ConnectionStateColor);
        }
    }
}
