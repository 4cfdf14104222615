/*
 * An EventArgs type with no fields of its own.
 */
using System;

namespace ZenroRio
{
    public class RuntimeConnectionConnectTimeoutEventArgs : EventArgs
    {

    }
}
