namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// An allow-listed application: Name is its image name (e.g. excel.exe), Title a text its main
    /// window title contains.
    /// </summary>
    public class ApplicationConfiguration
    {
        public string Name { get; set; }
        public string Title { get; set; }
    }
}
