using System.Windows;
using System.Xml.Serialization;

using Model.GeneralModel;
using Model.ComponentModel.EnumConstants;
using Service;

namespace Model.ComponentModel
{
}
