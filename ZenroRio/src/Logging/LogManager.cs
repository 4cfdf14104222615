namespace ZenroRio.Logging
{
    internal static class LogManager
    {
        private static readonly Logger CurrentLogger = new Logger();

        public static Logger GetCurrentLogger()
        {
            return CurrentLogger;
        }
    }
}
