/*
 * Validation for data binding through IDataErrorInfo: the per-property indexer returns
 * GetValidationError for that name, while the whole-object Error is always null.
 */
using System.ComponentModel;

namespace MainFrame.Foundation
{
    public abstract class BaseModel : IDataErrorInfo
    {
        protected abstract string[] ValidatedProperties();

        protected abstract string GetValidationError(string propertyName);

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }
    }
}
