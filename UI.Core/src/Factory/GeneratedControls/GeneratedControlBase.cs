/*
 * Base for control generators: by default GenerateControl returns a new FrameworkElementFactory
 * for element type T, always as a successful Result, and subclasses may override it.
 */
using System.Windows;
using FunctionalExtensions;

namespace UI.Core.Factory.GeneratedControls
{
    public abstract class GeneratedControlBase : FrameworkElementFactory
    {
        public static Result<FrameworkElementFactory> GetFrameworkElementFactory<T>() where T : DependencyObject
        {
            return Result.Ok(new FrameworkElementFactory(typeof(T)));
        }

        public virtual Result<FrameworkElementFactory> GenerateControl<T>() where T : DependencyObject
        {
            return GetFrameworkElementFactory<T>();
        }
    }
}
