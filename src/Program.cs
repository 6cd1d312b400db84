using System.ServiceProcess;
using Fenlalio.CommonLibrary.WindowsServicesBase.Tester;

namespace Fenlalio.Practices.LatePersisterService
{
    public class Program
    {
        #region Public Static Methods

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">Takes input from the command line or any other application that reads arguments</param>
        public static void Main(string[] args)
        {
            // Only the first argument is checked, ignoring case; any other arguments run the
            // program as a normal service.
            if (args.Length > 0 && args[0].ToLower().Equals("/debug"))
            {
                // Debug mode opens a test window on the same job instead of registering with the
                // service manager.
                System.Windows.Forms.Application.Run(new JobTester(new LatePersisterService()));
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                    new LatePersisterService()
                };
                // Blocks until the service manager stops the service.
                ServiceBase.Run(ServicesToRun);
            }
        }

        #endregion Public Static Methods
    }
}
