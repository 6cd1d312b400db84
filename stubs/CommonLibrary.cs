// Stand-in for the maker's library Fenlalio.CommonLibrary, which can't be had.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlalio.CommonLibrary.Common
{
    public static class CommonSettings
    {
        public static string ApplicationName => System.Configuration.ConfigurationManager.AppSettings["ApplicationName"];
    }
}

namespace Fenlalio.CommonLibrary.Entities
{
    public static class BaseEntityDeserializer
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static void AddAssemblyTypes(System.Reflection.Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                _types[type.Name] = type;
            }
        }

        public static object Deserialize(string path)
        {
            using (XmlReader reader = XmlReader.Create(path))
            {
                reader.MoveToContent();
                return new XmlSerializer(_types[reader.Name]).Deserialize(reader);
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.Entities.Logging
{
    public class BTLog
    {
        public string Message { get; set; }
    }
}

namespace Fenlalio.CommonLibrary.LatePersist
{
    public static class LatePersister
    {
        public static void Persist(string applicationName, EventLog log)
        {
            string store = Directory.CreateDirectory("Persisted/" + applicationName).FullName;
            foreach (string file in Directory.GetFiles("Queue/" + applicationName, "*.xml"))
            {
                try
                {
                    object entity = Entities.BaseEntityDeserializer.Deserialize(file);
                    using (FileStream stream = File.Create(Path.Combine(store, Path.GetFileName(file))))
                    {
                        new XmlSerializer(entity.GetType()).Serialize(stream, entity);
                    }
                    File.Delete(file);
                    log.WriteEntry("Persisted " + file, EventLogEntryType.Information);
                }
                catch (Exception e)
                {
                    log.WriteEntry(file + ": " + e.GetBaseException().Message, EventLogEntryType.Error);
                }
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.WindowsServicesBase.Jobs
{
    public abstract class TimedSelfMonitoringJob : System.ServiceProcess.ServiceBase
    {
        private System.Threading.Timer _timer;

        protected TimedSelfMonitoringJob()
        {
            ServiceName = GetType().Name;
            CanPauseAndContinue = true;
        }

        public string JobName => ServiceName;

        public string LogName => "Application";

        internal Action[] Commands => new Action[] { StartJob, PauseJob, StopJob };

        protected abstract void ExecuteInternal();

        protected virtual void StartJob() => _timer = new System.Threading.Timer(Run, null, 0, 60000);

        protected virtual void StopJob() => _timer?.Dispose();

        protected virtual void PauseJob() => _timer?.Dispose();

        protected override void OnStart(string[] args) => StartJob();

        protected override void OnContinue() => StartJob();

        protected override void OnPause() => PauseJob();

        protected override void OnStop() => StopJob();

        private void Run(object state)
        {
            try
            {
                ExecuteInternal();
            }
            catch (Exception e)
            {
                EventLog.WriteEntry(JobName, e.ToString(), EventLogEntryType.Error);
            }
        }
    }
}

namespace Fenlalio.CommonLibrary.WindowsServicesBase.Tester
{
    public class JobTester : Form
    {
        public JobTester(Jobs.TimedSelfMonitoringJob job)
        {
            Text = job.JobName;
            foreach (string name in new[] { "Start", "Pause", "Stop" })
            {
                Action command = job.Commands[Controls.Count];
                Button button = new Button { Text = name, Left = Controls.Count * 80 };
                button.Click += (sender, e) => command();
                Controls.Add(button);
            }
        }
    }
}
