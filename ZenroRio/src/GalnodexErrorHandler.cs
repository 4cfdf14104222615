using System;
using ZenroRio;

namespace ZenroRio
{
    /// <summary>
    /// GalnoDex error message handler delegate.
    /// </summary>
    public delegate void GalnoDexErrorHandler(object sender, UnhandledExceptionEventArgs e);
}
