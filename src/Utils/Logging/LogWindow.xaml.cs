using System.Windows;

namespace NorreZo.Utils.Logging
{
    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>
    public partial class LogWindow : Window
    {
        /// <summary>
        /// Only loads the XAML. Content comes from the DataContext that is set.
        /// </summary>
        public LogWindow()
        {
            InitializeComponent();
        }
    }
}
