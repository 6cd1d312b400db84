using System;
using System.Diagnostics;
using System.ServiceProcess;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.WindowsServicesBase.Tester;
using Fenlalio.CommonLibrary.WindowsServicesBase.Jobs;
using Fenlalio.CommonLibrary.LatePersist;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Logging;

namespace Fenlalio.Practices.LatePersisterService
{
    /// <summary>
    /// Timed job that runs the late persister for the current application.
    /// </summary>
    public class LatePersisterService : TimedSelfMonitoringJob
    {
        /// <summary>
        /// Sync container
        /// </summary>
        private object _executionLock = new object();

        private EventLog log;
        #region Protected methods

        /// <summary>
        /// Executes the internal.
        /// </summary>
        protected override void ExecuteInternal()
        {
            // The event log is created on first run and then reused for every later run of this
            // job.
            if (log == null)
            {
                //
                // Create an event log instance.
                //
                log = new EventLog(LogName, Environment.MachineName, JobName);
            }

            // Each persist run holds the lock, so stopping or pausing waits until a run in
            // progress has finished.
            lock (_executionLock)
            {
                LatePersister.Persist(CommonSettings.ApplicationName, log);
            }
        }

        protected override void StartJob()
        {
            // Types from the BTLog assembly are registered before the job starts, so the queued
            // entities can be deserialized on the first run.
            BaseEntityDeserializer.AddAssemblyTypes(typeof(BTLog).Assembly);
            base.StartJob();
        }
        /// <summary>Executed when the service is stopped.</summary>
        protected override void StopJob()
        {
            // Waits for any persist run in progress before stopping.
            lock (_executionLock)
            {
                base.StopJob();
            }
        }

        /// <summary>Executed when the service is paused.</summary>
        protected override void PauseJob()
        {
            lock (_executionLock)
            {
                base.PauseJob();
            }
        }

        #endregion Protected methods
    }
}
