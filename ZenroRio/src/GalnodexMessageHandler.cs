using System;

namespace ZenroRio
{
    /// <summary>
    /// GalnoDex EventHandler delegate for messages.
    /// </summary>

    public delegate void GalnoDexMessageHandler(object sender, GalnoDexMessageEventArgs e);
}
