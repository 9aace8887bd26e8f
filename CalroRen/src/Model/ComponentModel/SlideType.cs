/*
 * Four slide image kinds, MAIN_IMG, THUMB_IMG, NAV_IMG, TEXT_IMG; MAIN_IMG is zero.
 */
using System.Windows;
using System.Xml.Serialization;

using Model.GeneralModel;
using Model.ComponentModel.EnumConstants;
using Service;


namespace Model.ComponentModel
{
    public enum SlideType { MAIN_IMG, THUMB_IMG, NAV_IMG, TEXT_IMG } 
}
