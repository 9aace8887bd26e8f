/*
 * Holds a file path paired with a WPF Rect bounding box, with no behaviour.
 */
using System.Windows;

namespace Model.GeneralModel
{
    public class ExfcModel
    {
        public string Exfcfilepath { get; set; }

        public Rect ExfcBoundBox { get; set; }
    }
}
