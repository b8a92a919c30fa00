/*
 * Displays a caller-given title and text in a window.
 */
using System.Windows;

namespace Smooth_Stepper_Config_App
{
    public partial class DetailsWindow : Window
    {
        public DetailsWindow(string title, string data)
        {
            // Builds the XAML controls, so it must run before TextBoxMain is used.
            InitializeComponent();
            this.Title = title;
            TextBoxMain.Text = data;
        }
    }
}
