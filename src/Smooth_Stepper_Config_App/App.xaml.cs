using System.Windows;

namespace Smooth_Stepper_Config_App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
