/*
 * Produces an Image factory that shows a bitmap loaded from a given path and is stretched to fill
 * its space. A single BitmapImage is created and set on the factory.
 */
using FunctionalExtensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UI.Core.Factory.GeneratedControls
{
    class ImageGeneratedControl : GeneratedControlBase
    {
        public static Result<FrameworkElementFactory> Default(string imageSource)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // RelativeOrAbsolute accepts both kinds of path. A null or malformed string makes the
            // Uri constructor throw before any Result is produced.
            bitmap.UriSource = new Uri(imageSource, UriKind.RelativeOrAbsolute);
            // Between BeginInit and EndInit, UriSource is set as the bitmap's initial state.
            bitmap.EndInit();
            return new ImageGeneratedControl()
                .GenerateControl<Image>()
                .OnSuccess(image => image.SetValue(Image.SourceProperty, bitmap))
                .OnSuccess(image => image.SetValue(Image.StretchProperty, Stretch.Fill));
        }
    }
}
