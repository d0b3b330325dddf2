// The start: each scene built by the host's builders runs a second of frames without an error.
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HostTests : WorldTest
    {
        static string[] Errors() { return World.Logs.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")).ToArray(); }

        [Fact]
        public void SplashStartsEveryServiceAndReachesMain()
        {
            Boot();
            foreach (string step in new[] { "Splash - GameSetting", "Splash - UserLevel", "Splash - RemoteConfig", "Splash - Ads", "Splash - IapData", "Splash - LocalPush", "Splash - End" })
                Assert.Contains(step, World.Logs);
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Empty(Errors());
        }
    }
}
