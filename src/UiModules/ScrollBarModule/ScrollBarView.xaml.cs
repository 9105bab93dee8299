/*
 * Code-behind for the thumbnail strip that only loads the layout declared in XAML.
 */
namespace NorreZo.UiModules.ScrollBarModule
{
    using System.Windows;
    using System.Windows.Controls;
    using NorreZo.Domain;

    public partial class ScrollBarView : UserControl
    {
        public ScrollBarView()
        {
            InitializeComponent();
        }
    }
}
