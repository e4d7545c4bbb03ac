/*
 * XML-bound description of one generated control, read from attributes and nested UiControl
 * elements. Its derived members turn this data into what the UI builder needs. DetectedControlType
 * settles the concrete control kind. DependencyProperty pairs the parameter id with its type.
 * Settings builds a fresh settings object for that kind, fetching collection items from
 * ConfigurationProvider and binding paths from PropertyPath, whose format depends on ContextType.
 * Group boxes recurse through UiControls, so reading Settings on a group builds the settings of
 * every nested control as well.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.Factory.GeneratedControls;
using UI.Core.Factory.Settings;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    /// <summary>
    /// One configured control: the parameter it edits, how it is shown, and the settings UiFactory
    /// generates it from.
    /// </summary>
    [XmlRoot]
    public class UiControl : Model
    {
        /// <summary>
        /// Backing fields for the XML attributes below; each public setter passes through
        /// SetProperty from the Model base class.
        /// </summary>
        private int _parameterId;
        private string _parameterType;
        private ControlType _controlType;
        private string _collection;
        private long _mask;
        private double _min;
        private double _max;
        private double _increment;
        private int _minId;
        private int _maxId;
        private string _default;
        private int _textMaxLength;
        private ContextType _contextType;
        private string _label;
        private string _units;
        private string _name;

        /// <summary>
        /// Starts empty, so a control built with no nested elements can still be walked by the
        /// GroupBox branch of Settings and by ViewConfiguration's recursive walk.
        /// </summary>
        public UiControl()
        {
            UiControls = new List<UiControl>();
        }

        [XmlAttribute]
        public int ParameterId { get { return _parameterId; } set { SetProperty(ref _parameterId, value); } }

        [XmlAttribute]
        public string ParameterType { get { return _parameterType; } set { SetProperty(ref _parameterType, value); } }

        [XmlAttribute]
        public ControlType ControlType { get { return _controlType; } set { SetProperty(ref _controlType, value); } }

        /// <summary>
        /// Name of the CollectionConfiguration whose items this control offers.
        /// </summary>
        [XmlAttribute]
        public string Collection { get { return _collection; } set { SetProperty(ref _collection, value); } }

        /// <summary>
        /// Read only by the ToggleButtonExtended branch of Settings.
        /// </summary>
        [XmlAttribute]
        public long Mask { get { return _mask; } set { SetProperty(ref _mask, value); } }

        /// <summary>
        /// Besides the number settings, ViewConfiguration uses a nonzero Min as a number control's
        /// starting value when Default is empty.
        /// </summary>
        [XmlAttribute]
        public double Min { get { return _min; } set { SetProperty(ref _min, value); } }

        [XmlAttribute]
        public double Max { get { return _max; } set { SetProperty(ref _max, value); } }

        [XmlAttribute]
        public double Increment { get { return _increment; } set { SetProperty(ref _increment, value); } }

        /// <summary>
        /// Parameter that holds the minimum, when the minimum is not fixed; 0 when unset.
        /// </summary>
        [XmlAttribute]
        public int MinId { get { return _minId; } set { SetProperty(ref _minId, value); } }

        /// <summary>
        /// Counterpart of MinId for the maximum; 0 leaves MaxPropertyName null.
        /// </summary>
        [XmlAttribute]
        public int MaxId { get { return _maxId; } set { SetProperty(ref _maxId, value); } }

        /// <summary>
        /// When not empty, ViewConfiguration takes this text as the initial value of the property,
        /// ahead of Min.
        /// </summary>
        [XmlAttribute]
        public string Default { get { return _default; } set { SetProperty(ref _default, value); } }

        /// <summary>
        /// Read only by the TextBox branch of Settings.
        /// </summary>
        [XmlAttribute]
        public int TextMaxLength { get { return _textMaxLength; } set { SetProperty(ref _textMaxLength, value); } }

        /// <summary>
        /// Datacontext switches both the binding format in PropertyPath and RelativeSourseType in
        /// Settings.
        /// </summary>
        [XmlAttribute]
        public ContextType ContextType { get { return _contextType; } set { SetProperty(ref _contextType, value); } }

        /// <summary>
        /// The label's text, shown when no localized text is found.
        /// </summary>
        [XmlAttribute]
        public string Label { get { return _label; } set { SetProperty(ref _label, value); } }

        [XmlAttribute]
        public string Units { get { return _units; } set { SetProperty(ref _units, value); } }

        /// <summary>
        /// The ListConfiguration or SeriesConfiguration that a List or Series control shows.
        /// </summary>
        [XmlAttribute]
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        /// <summary>
        /// The controls inside a group box.
        /// </summary>
        [XmlElement(ElementName = "UiControl")]
        public List<UiControl> UiControls { get; set; }

        /// <summary>
        /// Automatic is resolved from the collection and the parameter type: a collection gives
        /// toggle buttons, "String" a text box, a floating type the double box, any other type the
        /// integer box.
        /// </summary>
        [XmlIgnore]
        public ControlType DetectedControlType
        {
            get
            {
                // An explicit type always wins. Under Automatic a non-empty Collection is checked
                // before ParameterType, so an "Int32" parameter with a collection still gets
                // toggle buttons.
                if (ControlType != ControlType.Automatic) return ControlType;
                if (!string.IsNullOrEmpty(Collection)) return ControlType.ToggleButtonExtended;
                // Matching is exact and case-sensitive: "double", or a null ParameterType, falls
                // to IntegerUpDown.
                switch (ParameterType)
                {
                    case "String":
                        return ControlType.TextBox;
                    case "Double":
                    case "Single":
                    case "Decimal":
                        return ControlType.DoubleUpDown;
                    default:
                        return ControlType.IntegerUpDown;
                }
            }
        }

        [XmlIgnore]
        public DependencyProperty DependencyProperty
        {
            // A new object on each read, carrying only the id and type.
            get { return new DependencyProperty(ParameterId, ParameterType); }
        }

        /// <summary>
        /// Built anew on each read from the selected configuration; a collection control takes
        /// its items from ConfigurationProvider.GetCollection.
        /// </summary>
        [XmlIgnore]
        public UiControlSettingsBase Settings
        {
            get
            {
                UiControlSettingsBase settings;
                // The collection is looked up for every control kind, not only the
                // collection-based ones, and its items are requested for this control's
                // ParameterId.
                var collection = ConfigurationProvider.Instance.GetCollection(Collection);
                var items = collection.IsSuccess ? collection.Value.GetItemsList(ParameterId) : null;
                // When GetItemsList yields no value, ToggleButtonExtended and DropDownList get an
                // empty dictionary; a failed lookup also gives ButtonsInRow 0.
                var collectionItems = items.HasValue ? items.Value : new Dictionary<ContentObject, int>();
                // The cases that break fall through to the shared binding setup below; GroupBox,
                // List, Series and any other kind return early with no PropertyName set.
                switch (DetectedControlType)
                {
                    case ControlType.TextBox:
                        settings = new TextBoxSettings(ParameterId, Label, Units) { TextMaxLength = TextMaxLength };
                        break;
                    case ControlType.IntegerUpDown:
                        settings = NumberSettings(new IntegerUpDownSettings(ParameterId, Label, Units));
                        break;
                    case ControlType.DoubleUpDown:
                        settings = NumberSettings(new DoubleUpDownSettings(ParameterId, Label, Units));
                        break;
                    case ControlType.ToggleButtonExtended:
                        settings = new ToggleButtonExtendedSettings(ParameterId, Label, Units)
                        {
                            CollectionItems = collectionItems,
                            ButtonsInRow = collection.IsSuccess ? collection.Value.ButtonsInRow : 0,
                            Mask = Mask
                        };
                        break;
                    case ControlType.DropDownList:
                        settings = new DropDownListSettings(ParameterId, Label, Units) { CollectionItems = collectionItems };
                        break;
                    case ControlType.GroupBox:
                        // Recursive: each nested control's Settings getter builds its own
                        // settings, so nesting is rebuilt on every read; a missing Label becomes
                        // an empty header.
                        return new GroupBoxSettings(Label ?? string.Empty, UiControls.Select(control => control.Settings).ToList());
                    case ControlType.List:
                        return new ListSettings { ListName = Name };
                    case ControlType.Series:
                        return new SeriesSettings { SeriesName = Name };
                    default:
                        return new DefaultSettings();
                }

                // Every bound kind (text, number, toggle buttons, drop-down) binds through the
                // same path rule as its own MinId and MaxId properties.
                settings.PropertyName = PropertyPath(ParameterId);
                // Only the Datacontext case gets a relative source of UserControl, matching the
                // DataContext-prefixed path from PropertyPath; otherwise it stays null.
                settings.RelativeSourseType = ContextType == ContextType.Datacontext ? typeof(UserControl) : null;
                return settings;
            }
        }

        /// <summary>
        /// Copies the fixed range and step. A bound path is added only for a nonzero id: MinId 7
        /// with MaxId 0 gives MinPropertyName = PropertyPath(7) and MaxPropertyName null, so
        /// parameter 0 can never act as a bound limit.
        /// </summary>
        private NumberUiControlSettingsBase NumberSettings(NumberUiControlSettingsBase settings)
        {
            settings.Min = Min;
            settings.Max = Max;
            settings.Increment = Increment;
            settings.MinId = MinId;
            settings.MaxId = MaxId;
            settings.MinPropertyName = MinId != 0 ? PropertyPath(MinId) : null;
            settings.MaxPropertyName = MaxId != 0 ? PropertyPath(MaxId) : null;
            return settings;
        }

        /// <summary>
        /// CommonModel.Property_id from a view model; DataContext.CommonModel.Property_id from a
        /// control whose data context is the view model.
        /// </summary>
        private string PropertyPath(int parameterId)
        {
            // Both formats get the same three arguments: model name, property name prefix and the
            // id; only the chosen format string differs.
            return string.Format(
                ContextType == ContextType.Datacontext ? Vars.DataContextBindingFormat : Vars.CommonModelBindingFormat,
                Vars.CommonModelName, Vars.PropertyName, parameterId);
        }
    }
}
