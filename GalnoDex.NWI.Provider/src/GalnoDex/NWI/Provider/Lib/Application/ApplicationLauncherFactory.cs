/*
 * Chooses how to start an application from its image name. Initialise must run first: it stores
 * the process source in a static field that every launcher handed out shares, and
 * GetApplicationLauncher throws until then. Two specific image names get the launcher that waits
 * for a titled window; every other name gets the default launcher.
 */
using System;

namespace GalnoDex.NWI.Provider.Lib.Application
{
    abstract class ApplicationLauncherFactory
    {
        private static IProcesses processes;

        /// <summary>
        /// How long a launcher waits for the started application's window before it reports a failure.
        /// </summary>
        internal static TimeSpan WindowTimeout = TimeSpan.FromSeconds(60);

        public static void Initialise(IProcesses processes)
        {
            ApplicationLauncherFactory.processes = processes;
        }

        public static IApplicationLauncher GetApplicationLauncher(string applicationImageName)
        {
            if (processes == null)
            {
                throw new ArgumentNullException("processes", "Must call initialise");
            }

            // The match is on the lower-cased whole name, so upper-case names still match, but a
            // full path falls to the default case. A null name throws.
            switch (applicationImageName.ToLower())
            {
                case "excel.exe":
                    return new DelayedApplicationLauncher(processes);

                case "tableau.exe":
                    return new DelayedApplicationLauncher(processes);

                default:
                    return new DefaultApplicationLauncher(processes);
            }
        }


    }

 
}
