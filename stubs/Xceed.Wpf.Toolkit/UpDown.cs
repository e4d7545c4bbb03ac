// Stand-in for the Extended WPF Toolkit's up-down boxes: Minimum, Maximum, Increment and a Value
// kept within them.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class UpDownBase<T> : TextBox where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty MinimumProperty = Register(nameof(Minimum));
        public static readonly DependencyProperty MaximumProperty = Register(nameof(Maximum));
        public static readonly DependencyProperty IncrementProperty = Register(nameof(Increment));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(T?), typeof(UpDownBase<T>),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, CoerceValue));

        public T Minimum { get => (T) GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public T Maximum { get => (T) GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public T Increment { get => (T) GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        public T? Value { get => (T?) GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        /// <summary>
        /// Minimum, Maximum and Increment default to zero here, so Value is clamped to 0 until the
        /// bounds are set; the toolkit defaults the bounds to the type's limits.
        /// </summary>
        private static DependencyProperty Register(string name) =>
            DependencyProperty.Register(name, typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(default(T)));

        private static object CoerceValue(DependencyObject d, object value)
        {
            var box = (UpDownBase<T>) d;
            if (!(value is T number)) return value;
            if (number.CompareTo(box.Minimum) < 0) return box.Minimum;
            return number.CompareTo(box.Maximum) > 0 ? box.Maximum : number;
        }
    }

    public class IntegerUpDown : UpDownBase<int>
    {
    }

    public class DoubleUpDown : UpDownBase<double>
    {
    }
}
