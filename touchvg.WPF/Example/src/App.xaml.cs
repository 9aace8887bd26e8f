using System.Windows;

namespace TouchvgExample
{
    public partial class App : Application
    {
    }
}
