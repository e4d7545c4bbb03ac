using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.Factory.Settings;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    /// <summary>
    /// One view: its view model's class name and the controls it shows, in order.
    /// </summary>
    [XmlRoot]
    public class ViewConfiguration : Model
    {
        private string _className;

        public ViewConfiguration()
        {
            UiControls = new List<UiControl>();
        }

        [XmlAttribute]
        public string ClassName { get { return _className; } set { SetProperty(ref _className, value); } }

        [XmlElement(ElementName = "UiControl")]
        public List<UiControl> UiControls { get; set; }

        /// <summary>
        /// The view's controls followed, for each, by the controls nested in it (group boxes).
        /// </summary>
        [XmlIgnore]
        public List<UiControl> UiControlsWithNested
        {
            get { return WithNested(UiControls).ToList(); }
        }

        [XmlIgnore]
        public List<DependencyProperty> DependencyProperties
        {
            get { return UiControlsWithNested.Select(control => control.DependencyProperty).ToList(); }
        }

        [XmlIgnore]
        public List<UiControlSettingsBase> OrderedUiControls
        {
            get { return UiControls.Select(control => control.Settings).ToList(); }
        }

        /// <summary>
        /// Each control's Default, else the Min of a number control when it is not 0, keyed by
        /// property name.
        /// </summary>
        public Dictionary<string, object> GetPropertiesValues()
        {
            var dictionary = new Dictionary<string, object>();
            foreach (var control in UiControlsWithNested)
            {
                if (!string.IsNullOrEmpty(control.Default))
                {
                    dictionary.Add(control.DependencyProperty.DependencyPropertyName, control.Default);
                }
                else if ((control.DetectedControlType == ControlType.IntegerUpDown || control.DetectedControlType == ControlType.DoubleUpDown)
                         && control.Min != default(double))
                {
                    dictionary.Add(control.DependencyProperty.DependencyPropertyName, control.Min);
                }
            }
            return dictionary;
        }

        private static IEnumerable<UiControl> WithNested(IEnumerable<UiControl> controls)
        {
            return controls.SelectMany(control => new[] { control }.Concat(WithNested(control.UiControls)));
        }
    }
}
