/*
 * The contract for a view that hosts a window, an application and a runtime. It is set up through
 * one of three Initialize overloads and reports readiness through IsReady and OnReady.
 */
using System;

namespace Galnodex.UIComponents
{
    internal interface IEmbeddedView
    {
        ZenroRio.Window GalnodexWindow { get; }

        ZenroRio.Application GalnodexApplication { get; }

        ZenroRio.Runtime GalnodexRuntime { get; }

        bool IsReady { get; }

        /// <summary>
        /// The overloads take either application options, an existing window, or an existing
        /// application together with window options.
        /// </summary>
        void Initialize(ZenroRio.RuntimeOptions runtimeOptions, ZenroRio.ApplicationOptions applicationOptions);

        void Initialize(ZenroRio.RuntimeOptions runtimeOptions, ZenroRio.Window window);

        void Initialize(ZenroRio.RuntimeOptions runtimeOptions, ZenroRio.Application application, ZenroRio.WindowOptions windowOptions);

        void Close();

        bool AutoScale { get; set; }

        /// <summary>
        /// These handlers are settable properties rather than events, so an assignment replaces any
        /// earlier handler.
        /// </summary>
        EventHandler OnReady { get; set; }

        EventHandler OnForcedClosed { get; set; }

        EventHandler OnNavigationRejected { get; set; }
    }
}
