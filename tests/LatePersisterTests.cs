/*
 * Drives the late persister service through its tester form in a fresh temporary folder with two
 * queued files, then checks that the BTLog file moves to the persisted store while the file with
 * unregistered root Order stays queued and its error is logged.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Fenlalio.CommonLibrary.WindowsServicesBase.Tester;
using Fenlalio.Practices.LatePersisterService;
using Xunit;

public class LatePersisterTests
{
    [Fact]
    public void StartPersistsQueuedEntitiesAndLogsUnregisteredType()
    {
        // Relative Queue, Persisted and log paths all resolve under this new folder.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid() + "/Queue/Sample").FullName + "/../..";
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:log");
        File.WriteAllText("Queue/Sample/0.xml", "<Order />");
        File.WriteAllText("Queue/Sample/1.xml", "<BTLog><Message>b</Message></BTLog>");
        JobTester tester = new JobTester(new LatePersisterService());
        tester.Show();
        ((Button)tester.Controls[0]).PerformClick();
        // Waits up to about ten seconds for one queued file to be removed.
        SpinWait.SpinUntil(() => Directory.GetFiles("Queue/Sample").Length < 2, 9999);
        ((Button)tester.Controls[2]).PerformClick();
        Assert.Equal(new[] { "Queue/Sample/0.xml" }, Directory.GetFiles("Queue/Sample"));
        Assert.Contains(">b<", File.ReadAllText("Persisted/Sample/1.xml"));
        Assert.Contains(Directory.GetFiles("log/Application"), f => File.ReadAllText(f).Contains("0.xml: The given key 'Order' was not present"));
    }
}
