/*
 * Code-behind for the active-image view. Apart from loading its XAML in the constructor it adds no
 * logic, so what it shows comes from the markup and its data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreZo.UiModules.ActiveImageModule
{
  public partial class ActiveImageView : UserControl
  {
    public ActiveImageView()
    {
      InitializeComponent();
    }

    private void Image_Loaded(object sender, RoutedEventArgs e)
    {

    }

    private void Image_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    
    }

    private void Image_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
    
    }

    private void Image_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
    
    }

  }
}
