/*
 * Takes and restores snapshots of the main windows of allow-listed applications. Capture walks the
 * allow-list, finds each entry's running processes by image name, and records each window's
 * process, bounds and state. Each of these is its own response, so one failed Win32 call leaves
 * the rest intact. Restore maps every snapshot window to a live or newly launched process, lets
 * the rescuer move windows that lie on no monitor, and hands the result to the item restorer.
 * DisplayConfigurationChanged runs the same rescue and restore for the windows open at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalnoDex.NWI.Provider.Lib.Application;
using GalnoDex.NWI.Provider.Lib.Extensions;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// Captures the main windows of the allow-listed applications and puts them back.
    /// </summary>
    internal class NativeSnapshotManager
    {
        private readonly INWILogger logger;
        private readonly IProcesses processes;
        private readonly IWin32 win32;
        private readonly IItemRestorer itemRestorer;
        private readonly IWindowRescuer rescuer;
        /// <summary>
        /// Entries are matched by Name twice: stripped of its extension to look up processes, and
        /// in full against ApplicationMetadata.ConfigurationName on restore.
        /// </summary>
        private readonly List<ApplicationConfiguration> allowList;

        public NativeSnapshotManager(INWILogger logger, IProcesses processes, IWin32 win32, IItemRestorer itemRestorer,
            IWindowRescuer rescuer, List<ApplicationConfiguration> allowList)
        {
            this.logger = logger;
            this.processes = processes;
            this.win32 = win32;
            this.itemRestorer = itemRestorer;
            this.rescuer = rescuer;
            this.allowList = allowList;
            // Subscribed for the manager's lifetime. StackedWindowRescuerImpl raises the event
            // only when built with rescueOnDisplayChange.
            this.rescuer.DisplayConfigurationChanged += OnDisplayConfigurationChanged;
        }

        public NativeSnapshotConfiguration GetNativeSnapshot()
        {
            var applications = CaptureApplications();
            // CaptureApplications leaves ZOrder unset, so AssignZOrder runs over the whole list
            // after capture.
            applications.AssignZOrder();
            return new NativeSnapshotConfiguration
            {
                Applications = applications,
                MonitorInfo = ScreenLayoutMonitorImpl.ReadDisplays()
            };
        }

        private List<ApplicationMetadata> CaptureApplications()
        {
            var applications = new List<ApplicationMetadata>();
            foreach (var configuration in allowList)
            {
                // Process.GetProcessesByName takes a name without extension, so excel.exe becomes
                // excel. A process matched by two entries is captured once for each.
                foreach (var process in processes.GetProcessesByName(Path.GetFileNameWithoutExtension(configuration.Name)))
                {
                    if (process.MainWindowHandle == IntPtr.Zero || !TitleMatches(process, configuration))
                    {
                        continue;
                    }

                    applications.Add(new ApplicationMetadata(process)
                    {
                        ConfigurationName = configuration.Name,
                        Process = new ApiResponse<ProcessResponse> { Value = new ProcessResponse(process) },
                        Bounds = win32.GetWindowBounds(process),
                        Minimized = win32.CheckApplicationState(process, IWin32.ApplicationWindowState.Minimized),
                        Maximized = win32.CheckApplicationState(process, IWin32.ApplicationWindowState.Maximized)
                    });
                }
            }
            return applications;
        }

        /// <summary>
        /// Moves the open allow-listed windows that lie on no monitor after a display change onto the
        /// primary monitor, by the rescue and restore of a snapshot restore; the others stay untouched.
        /// </summary>
        private async void OnDisplayConfigurationChanged(object sender, EventArgs e)
        {
            // CaptureApplications always sets Process.Value, so each item has a live process.
            var items = CaptureApplications().Select(x => new RestoreItem { ApplicationMetadata = x, Process = x.Process.Value }).ToList();
            // Keyed by item reference. The rescuer returns the same instances, and
            // StackedWindowRescuerImpl gives a new Bounds object only to windows it moves, so the
            // reference test below picks out just those.
            var bounds = items.ToDictionary(x => x, x => x.ApplicationMetadata.Bounds);
            // No snapshot layout to compare with, so every window is checked against the current monitors.
            var rescued = await rescuer.RescueIfRequired(items, null).ConfigureAwait(false);
            itemRestorer.RestoreApplications(rescued.Where(x => x.ApplicationMetadata.Bounds != bounds[x]).ToList());
        }

        /// <summary>
        /// Each allow-listed window of the snapshot is matched with a live window (the same handle, else
        /// the same title) or launched anew; the windows are rescued if the monitors call for it, then
        /// restored. A window that could not be found or launched gives an error response.
        /// </summary>
        public async Task<IEnumerable<ApiResponse<RestoreItem>>> RestoreNativeSnapshot(NativeSnapshotConfiguration snapshot)
        {
            var results = new List<ApiResponse<RestoreItem>>();
            var items = new List<RestoreItem>();
            foreach (var metadata in snapshot.Applications)
            {
                // A snapshot window whose entry is no longer in the allow-list is skipped without
                // any response.
                var configuration = allowList.FirstOrDefault(x => x.Name == metadata.ConfigurationName);
                if (configuration == null)
                {
                    continue;
                }

                // Windows already given to an earlier item are left out, so two snapshot windows
                // with the same title get two different live windows.
                var live = processes.GetProcessesByName(Path.GetFileNameWithoutExtension(configuration.Name))
                    .Where(x => x.MainWindowHandle != IntPtr.Zero && items.All(i => i.Process.MainWindowHandle != x.MainWindowHandle))
                    .ToList();
                // The handle match comes first, since a title can repeat. The title match covers a
                // window whose handle is no longer the same.
                var process = live.FirstOrDefault(x => x.MainWindowHandle.GetNativeId() == metadata.NativeId)
                              ?? live.FirstOrDefault(x => x.MainWindowTitle == metadata.Title);

                ApiResponse<ProcessResponse> response;
                if (process != null)
                {
                    response = new ApiResponse<ProcessResponse> { Value = new ProcessResponse(process) };
                }
                else
                {
                    logger.Log($"Launching {configuration.Name} for {metadata.Title}");
                    // The launcher is chosen by file name with extension, while the process lookup
                    // above uses the name without it.
                    response = ApplicationLauncherFactory.GetApplicationLauncher(Path.GetFileName(configuration.Name)).Launch(metadata);
                }

                // A null Value marks a failed lookup or launch. Its error fields are copied and
                // the snapshot metadata is attached.
                if (response.Value == null)
                {
                    results.Add(ApiResponse<RestoreItem>.GenerateErrorResponse(response.Win32ErrorCode, response.Exception,
                        response.Win32Api, response.Message, metadata));
                    continue;
                }

                items.Add(new RestoreItem { ApplicationMetadata = metadata, Process = response.Value });
            }

            // The snapshot's monitor layout decides whether any window needs moving.
            var rescued = await rescuer.RescueIfRequired(items, snapshot.MonitorInfo).ConfigureAwait(false);
            results.AddRange(itemRestorer.RestoreApplications(rescued));
            return results;
        }

        private static bool TitleMatches(IProcess process, ApplicationConfiguration configuration)
        {
            // A null or empty Title matches any window. Otherwise this is a case-sensitive
            // substring test, so Title Book matches Book1 - Excel.
            return string.IsNullOrEmpty(configuration.Title) || process.MainWindowTitle.Contains(configuration.Title);
        }
    }
}
