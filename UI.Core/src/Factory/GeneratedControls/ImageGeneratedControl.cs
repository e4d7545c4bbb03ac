using FunctionalExtensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UI.Core.Factory.GeneratedControls
{
    /// <summary>
    /// Image factory; the bitmap is loaded here, once per call, not per instance created from the
    /// factory.
    /// </summary>
    class ImageGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(string imageSource)
        {
            // Relative or absolute paths are both accepted; a malformed path makes the Uri
            // constructor throw before any Result is returned.
            var converter = new BitmapImage();
            converter.BeginInit();
            converter.UriSource = new Uri(imageSource, UriKind.RelativeOrAbsolute);
            converter.EndInit();
            return new DockPanelGeneratedControl()
                .GenerateControl<Image>()
                .OnSuccess(image => image.SetValue(Image.SourceProperty, converter))
                .OnSuccess(image => image.SetValue(Image.StretchProperty, Stretch.Fill));
        }
    }
}
