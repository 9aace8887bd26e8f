using Model.ComponentModel;

namespace Service
{
    /// <summary>
    /// View model of a 3D component. _3DFilePath joins JournalDataPath, when set, to the model's
    /// path by plain concatenation, as the other component resources are joined.
    /// </summary>
    public class _3DVM
    {
        private _3DModel model;

        public _3DVM(_3DModel model)
        {
            this.model = model;
        }

        public string JournalDataPath { get; set; }

        public string _3DFilePath
        {
            get { return JournalDataPath + model._3DFilePath; }
        }
    }
}
