using System.Collections.Generic;

namespace Ixrora.SupportLib
{
    /// <summary>
    /// Holds field values in order; LineText keeps the raw line last read or written.
    /// </summary>
    public class CsvRow : List<string> 
    {
        /// <summary>
        ///  Full line-text (may contain 'separator' character)
        /// </summary>
        public string LineText { set; get; }
    }
}
