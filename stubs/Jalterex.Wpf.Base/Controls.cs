// Stand-in for the maker's WPF base library: the converter and the user controls, with just the
// dependency properties that UI.Core's generated controls set.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Jalterex.WPF.Base.Converters
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool visible && visible ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Visibility visibility && visibility == Visibility.Visible;
    }
}

namespace Jalterex.WPF.Base.UserControls.TextBoxExtended
{
    /// <summary>A text box that refuses the characters in RestrictedChars.</summary>
    public class TextBoxExtended : TextBox
    {
        public static readonly DependencyProperty RestrictedCharsProperty =
            DependencyProperty.Register(nameof(RestrictedChars), typeof(string), typeof(TextBoxExtended), new PropertyMetadata(string.Empty));

        public string RestrictedChars
        {
            get => (string) GetValue(RestrictedCharsProperty);
            set => SetValue(RestrictedCharsProperty, value);
        }

        protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = e.Text.IndexOfAny((RestrictedChars ?? string.Empty).ToCharArray()) >= 0;
            base.OnPreviewTextInput(e);
        }
    }
}

namespace Jalterex.WPF.Base.UserControls.ToggleButtonExtended
{
    /// <summary>A group of state buttons; State is the index of the checked one, Mask hides states.</summary>
    public class ToggleButtonExtended : ItemsControl
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(int), typeof(ToggleButtonExtended),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ButtonsInRowProperty =
            DependencyProperty.Register(nameof(ButtonsInRow), typeof(int), typeof(ToggleButtonExtended), new PropertyMetadata(2));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(nameof(Mask), typeof(long), typeof(ToggleButtonExtended), new PropertyMetadata(0L));

        public int State
        {
            get => (int) GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public int ButtonsInRow
        {
            get => (int) GetValue(ButtonsInRowProperty);
            set => SetValue(ButtonsInRowProperty, value);
        }

        public long Mask
        {
            get => (long) GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }
    }

    /// <summary>One state of a ToggleButtonExtended; checking it sets the parent's State.</summary>
    public class ToggleButtonExtendedState : ToggleButton
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(int), typeof(ToggleButtonExtendedState), new PropertyMetadata(0));

        public int State
        {
            get => (int) GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            if (ItemsControl.ItemsControlFromItemContainer(this) is ToggleButtonExtended parent) parent.State = State;
        }
    }
}

namespace Jalterex.WPF.Base.UserControls.UniformWrapPanel
{
    /// <summary>A uniform grid whose rows or columns can be fixed; IsAutoUniform sizes the cells alike.</summary>
    public class UniformWrapPanel : UniformGrid
    {
        public static readonly DependencyProperty IsAutoUniformProperty =
            DependencyProperty.Register(nameof(IsAutoUniform), typeof(bool), typeof(UniformWrapPanel), new PropertyMetadata(true));

        public bool IsAutoUniform
        {
            get => (bool) GetValue(IsAutoUniformProperty);
            set => SetValue(IsAutoUniformProperty, value);
        }
    }
}
