/*
 * A window's top-left corner and size, passed to DeferWindowPos as x, y, cx and cy.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class WindowBounds
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
