namespace ZenroRio
{
    /// <summary>
    /// A printer the runtime can print to.
    /// </summary>
    public class PrinterInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
