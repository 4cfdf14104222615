namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// Shows the latest message in the tray tooltip.
    /// </summary>
    public class NWILoggerImpl : INWILogger
    {
        private readonly AppViewModel vm;

        public NWILoggerImpl(AppViewModel vm)
        {
            this.vm = vm;
        }

        public void Info(string message)
        {
            vm.TooltipText = message;
        }

        public void Log(string message)
        {
            vm.TooltipText = message;
        }
    }
}
