namespace ZenroRio.SnapshotSourceAPI
{
    /// <summary>
    /// Provides and applies snapshots
    /// </summary>
    /// <typeparam name="T">The snapshot type</typeparam>
    public interface ISnapshotSourceProvider<T>
    {
        /// <summary>
        /// Returns the current snapshot
        /// </summary>
        T GetSnapshot();

        /// <summary>
        /// Applies the given snapshot
        /// </summary>
        /// <param name="snapshot"></param>
        void ApplySnapshot(T snapshot);
    }
}
