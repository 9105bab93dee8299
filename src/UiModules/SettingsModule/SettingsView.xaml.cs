/*
 * Code-behind for the settings view that only loads its XAML layout.
 */
namespace NorreZo.UiModules.SettingsModule
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
