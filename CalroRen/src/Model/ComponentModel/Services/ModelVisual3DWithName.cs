/*
 * Adds a settable Name and an untyped Tag to a WPF ModelVisual3D.
 */
using System.Windows.Media.Media3D;

namespace Model.ComponentModel.Services
{
    public class ModelVisual3DWithName : ModelVisual3D
    {
        public string Name { get; set; }

        public object Tag { get; set; }
    }
}
