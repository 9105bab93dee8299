/*
 * Holds the loaded images and keeps the scroll bar and active-image panes showing the same entry.
 * The constructor wires the sub-models' events, and every navigation or selection path ends in
 * SelectImage. SelectImage is the only place that changes the shared active index and hands both
 * panes their image. An image can ask to be removed itself, or the active-image pane can ask for
 * it. Both requests go through one handler, which unsubscribes the image and chooses what to show
 * next. A settings change reloads the full image of every loaded image.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using NorreZo.Properties;
using NorreZo.UiModules.ActiveImageModule;
using NorreZo.UiModules.ScrollBarModule;
using NorreZo.UiModules.SettingsModule;

namespace NorreZo.Domain
{
  internal class DomainModel
  {
    private readonly SettingsModel _settings;
    private readonly ScrollBarModel _scrollBarModel;
    private readonly ActiveImageModel _activeImageModel;
    private readonly ObservableCollection<ProcessedImage> _images = new ObservableCollection<ProcessedImage>();
    /// <summary>
    /// -1 means nothing has been selected yet; SelectImage only ever writes an in-range index here.
    /// </summary>
    private int _activeImageIndex = -1;

    internal DomainModel()
    {
      // Settings are loaded first because the active-image model is built from them.
      _settings = SettingsModel.Load();
      _scrollBarModel = new ScrollBarModel(_images);
      _activeImageModel = new ActiveImageModel(_settings);
      _scrollBarModel.SelectedItemChanged += OnScrollBarSelectedItemChanged;
      _activeImageModel.ShowNextCalled += OnShowNextCalled;
      _activeImageModel.ShowPrivCalled += OnShowPrivCalled;
      _activeImageModel.ExcludeActiveImage += OnExcludeActiveImage;
      _settings.Changed += OnSettingsChanged;
    }

    private void OnScrollBarSelectedItemChanged()
    {
      // IndexOf returns -1 for a null or unknown image, which SelectImage treats as clearing the
      // selection.
      var index = _images.IndexOf(_scrollBarModel.ActiveImage);
      SelectImage(index);
    }

    private void OnExcludeActiveImage()
    {
      // Expects a current selection: with the index still -1 the indexer throws
      // ArgumentOutOfRangeException.
      var image = _images[_activeImageIndex];
      OnImageExcludeCall(image);
    }

    private void OnSettingsChanged()
    {
      for (int i = 0; i < _images.Count; i++)
        _images[i].ReloadFullImage();
    }

    private void OnShowPrivCalled()
    {
      // Stepping past either end gives an out-of-range index, which SelectImage turns into cleared
      // panes.
      SelectImage(_activeImageIndex - 1);
    }

    private void OnShowNextCalled()
    {
      SelectImage(_activeImageIndex + 1);
    }

    internal void SelectImage(int index)
    {
      // Out-of-range input clears both panes but keeps _activeImageIndex at its previous value, so
      // later next/previous steps count from there.
      if (index < 0 || index >= _images.Count)
      {
        _scrollBarModel.ActiveImage = null;
        _activeImageModel.ActiveImage = null;
      }
      else
      {
        _activeImageIndex = index;
        _scrollBarModel.ActiveImage = _images[_activeImageIndex];
        _activeImageModel.ActiveImage = _images[_activeImageIndex];
        _activeImageModel.IsFirstImage = _activeImageIndex == 0;
        _activeImageModel.IsLastImage = _activeImageIndex == _images.Count - 1;
      }
    }

    internal ObservableCollection<ProcessedImage> Images
    {
      get
      {
        return _images;
      }
    }

    internal SettingsModel Settings
    {
      get
      {
        return _settings;
      }
    }

    internal ScrollBarModel ScrollBarModel
    {
      get
      {
        return _scrollBarModel;
      }
    }

    internal ActiveImageModel ActiveImageModel
    {
      get
      {
        return _activeImageModel;
      }
    }

    public string Localization
    {
      get
      {
        return _settings.Localization;
      }
      set
      {
        if (_settings.Localization == value)
          return;
        // The question comes before saving, yet the new value is saved whatever the answer; only
        // Yes starts a new instance of the executable and shuts this one down.
        var dialogResult = MessageBox.Show(Application.Current.MainWindow, Resources.DomainModel_Localization_Ask, "NorreZo", 
          MessageBoxButton.YesNo, MessageBoxImage.Question);
        _settings.Localization = value;
        _settings.Save();
        if (dialogResult == MessageBoxResult.Yes)
        {
          Process.Start(Assembly.GetExecutingAssembly().Location);
          Application.Current.Shutdown();
        }
      }
    }

    internal void AddImage(ProcessedImage image)
    {
      // This subscription lets the image request its own removal; OnImageExcludeCall removes it
      // again.
      image.ExcludeCall += OnImageExcludeCall;
      _images.Add(image);
    }

    private void OnImageExcludeCall(ProcessedImage image)
    {
      int imageIndex = _images.IndexOf(image);
      _images.RemoveAt(imageIndex);
      image.ExcludeCall -= OnImageExcludeCall;
      // A removed active image is replaced by its successor, clamped to the new end. With 5
      // images, removing active index 4 selects 3, and removing active 2 selects the image that
      // moved into 2. An emptied list gives Min(0, -1) = -1 and clears the panes. Otherwise the
      // active image's index is looked up again because it may have shifted: active at 3, removing
      // 1 moves it to 2.
      if (imageIndex == _activeImageIndex)
        SelectImage(Math.Min(imageIndex, _images.Count - 1));
      else
        SelectImage(_images.IndexOf(ActiveImageModel.ActiveImage));
    }
  }
}
