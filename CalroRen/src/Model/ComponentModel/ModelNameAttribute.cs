using System;
using System.Windows;
using System.Windows.Controls;

namespace Model.ComponentModel
{
	/// <summary>
	/// 名称を指定する属性
	/// </summary>
	public class ModelNameAttribute : Attribute
	{
		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="name">名称</param>
		public ModelNameAttribute(string name)
		{
			// Stored unchanged; the private setter keeps the name fixed after construction.
			Name = name;
		}
	}
}
