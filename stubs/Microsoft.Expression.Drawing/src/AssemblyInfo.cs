// Stands in for the Microsoft.Expression.Drawing assembly (Blend's shapes), which is not served.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]
