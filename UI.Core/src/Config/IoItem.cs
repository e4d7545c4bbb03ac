/*
 * Describes one input/output entry: its name, IoId, units, an SMS event id and up to eight
 * optional UiControl child elements. Each control setter stamps the incoming control with a
 * parameter id from PropertyIdCalulator and sets its ContextType to Datacontext. The first
 * argument is a per-control slot, and the third is IoId, or SmsEventId for Phone and Text. The ids
 * are computed once at set time, so IoId and SmsEventId must be set before the controls.
 * XmlSerializer reads attributes before child elements, so a deserialized item meets this order.
 * GetPropertiesValues collects starting values for six of the controls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot]
    public class IoItem : Model
    {
        private string _name;
        private int _ioId;
        private string _units;
        private int _smsEventId;
        private SmsEvent _smsEvent;
        private UiControl _priorityUiControl;
        private UiControl _operandUiControl;
        private UiControl _highLevelUiControl;
        private UiControl _lowLevelUiControl;
        private UiControl _eventOnlyUiControl;
        private UiControl _averagingConstantUiControl;
        private UiControl _phoneUiControl;
        private UiControl _textUiControl;

        [XmlAttribute]
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        /// <summary>
        /// Feeds the ids of six controls. Changing IoId after those controls are assigned leaves
        /// their ParameterId, MinId and MaxId as they were.
        /// </summary>
        [XmlAttribute]
        public int IoId { get { return _ioId; } set { SetProperty(ref _ioId, value); } }

        [XmlAttribute]
        public string Units { get { return _units; } set { SetProperty(ref _units, value); } }

        /// <summary>
        /// Each set builds a new SmsEvent from the new id and replaces the previous one. Phone and
        /// Text read this value only when they are assigned.
        /// </summary>
        [XmlAttribute]
        public int SmsEventId { get { return _smsEventId; } set { SetProperty(ref _smsEventId, value); this.SmsEvent = new SmsEvent(SmsEventId);} }
        /// <summary>
        /// Not written to XML; it is rebuilt from SmsEventId whenever that attribute is set.
        /// </summary>
        [XmlIgnore]
        public SmsEvent SmsEvent { get { return _smsEvent; } set { SetProperty(ref _smsEvent, value); } }


        /// <summary>
        /// Like every control setter here, it overwrites ParameterId and ContextType on the control
        /// it receives. A null value is stored unchanged, with no stamping.
        /// </summary>
        [XmlElement(ElementName = "Priority")]
        public UiControl PriorityUiControl
        {
            get { return _priorityUiControl; }
            set
            {
                if (null != value)
                {
                    // Slots by first argument: Priority 0, Operand 1, HighLevel 2, LowLevel 3,
                    // EventOnly 4, AveragingConstant 5, each with IoId as the third argument.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                // Stamping happens before SetProperty, so listeners notified of the new control
                // already see its ids.
                SetProperty(ref _priorityUiControl, value);
            }
        }

        [XmlElement(ElementName = "Operand")]
        public UiControl OperandUiControl
        {
            get { return _operandUiControl; }
            set
            {
                if (null != value)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _operandUiControl, value);
            }
        }

        [XmlElement(ElementName = "HighLevel")]
        public UiControl HighLevelUiControl
        {
            get { return _highLevelUiControl; }
            set
            {
                if (null != value)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId, 0);
                    // MinId is the slot 3 id, which is the same value LowLevel gets as its
                    // ParameterId for the same IoId.
                    value.MinId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _highLevelUiControl, value);
            }
        }

        [XmlElement(ElementName = "LowLevel")]
        public UiControl LowLevelUiControl
        {
            get { return _lowLevelUiControl; }
            set
            {
                if (null != value)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId, 0);
                    // MaxId is the slot 2 id, HighLevel's ParameterId, so the two level controls
                    // refer to each other by id.
                    value.MaxId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _lowLevelUiControl, value);
            }
        }

        [XmlElement(ElementName = "EventOnly")]
        public UiControl EventOnlyUiControl
        {
            get { return _eventOnlyUiControl; }
            set
            {
                if (null != value)
                {
                    // Slot 4, built like Priority with only the first argument changed.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _eventOnlyUiControl, value);
            }
        }

        [XmlElement(ElementName = "AveragingConstant")]
        public UiControl AveragingConstantUiControl
        {
            get { return _averagingConstantUiControl; }
            set
            {
                if (null != value)
                {
                    // Slot 5, the last slot that uses IoId.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 0, IoId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _averagingConstantUiControl, value);
            }
        }

        [XmlElement(ElementName = "Phone")]
        public UiControl PhoneUiControl
        {
            get { return _phoneUiControl; }
            set
            {
                if (null != value)
                {
                    // Uses SmsEventId minus 1000 instead of IoId. With SmsEventId 1500 the third
                    // argument is 500, while Text below passes 1500 itself.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId - 1000, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _phoneUiControl, value);
            }
        }

        [XmlElement(ElementName = "Text")]
        public UiControl TextUiControl
        {
            get { return _textUiControl; }
            set
            {
                if (null != value)
                {
                    // Both Phone and Text use slot 0, so they differ only through the third
                    // argument.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId, 0);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _textUiControl, value);
            }
        }


        /// <summary>
        /// Covers Priority, Operand, HighLevel, LowLevel, EventOnly and AveragingConstant in that
        /// order; Phone and Text are never included. For each control that is present, a non-empty
        /// Default is added as its string. Otherwise only an IntegerUpDown or DoubleUpDown control
        /// adds its Min, and only when that Min is nonzero. Keys are the dependency property names,
        /// so if two controls share a name, Add throws ArgumentException.
        /// </summary>
        public Dictionary<string, object> GetPropertiesValues()
        {
            var dictionary = new Dictionary<string, object>();
            if (null != PriorityUiControl)
            {
                if (!string.IsNullOrEmpty(PriorityUiControl.Default))
                {
                    dictionary.Add(PriorityUiControl.DependencyProperty.DependencyPropertyName, PriorityUiControl.Default);
                }
                else if (PriorityUiControl.DetectedControlType == ControlType.IntegerUpDown || PriorityUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    // A zero Min counts as no value. An IntegerUpDown with Min 5 and no Default
                    // adds 5; one with Min 0 adds no entry at all.
                    if (PriorityUiControl.Min != default(double))
                    {
                        dictionary.Add(PriorityUiControl.DependencyProperty.DependencyPropertyName, PriorityUiControl.Min);
                    }
                }
            }
            if (null != OperandUiControl)
            {
                if (!string.IsNullOrEmpty(OperandUiControl.Default))
                {
                    // The value is added as the Default string, not converted to a number, so
                    // entries in the dictionary can be strings or numbers.
                    dictionary.Add(OperandUiControl.DependencyProperty.DependencyPropertyName, OperandUiControl.Default);
                }
                else if (OperandUiControl.DetectedControlType == ControlType.IntegerUpDown || OperandUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    if (OperandUiControl.Min != default(double))
                    {
                        dictionary.Add(OperandUiControl.DependencyProperty.DependencyPropertyName, OperandUiControl.Min);
                    }
                }

            }
            if (null != HighLevelUiControl)
            {
                if (!string.IsNullOrEmpty(HighLevelUiControl.Default))
                {
                    dictionary.Add(HighLevelUiControl.DependencyProperty.DependencyPropertyName, HighLevelUiControl.Default);
                }
                else if (HighLevelUiControl.DetectedControlType == ControlType.IntegerUpDown || HighLevelUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    // The same rule as for Priority: a zero Min adds nothing.
                    if (HighLevelUiControl.Min != default(double))
                    {
                        dictionary.Add(HighLevelUiControl.DependencyProperty.DependencyPropertyName, HighLevelUiControl.Min);
                    }
                }
            }
            if (null != LowLevelUiControl)
            {
                if (!string.IsNullOrEmpty(LowLevelUiControl.Default))
                {
                    dictionary.Add(LowLevelUiControl.DependencyProperty.DependencyPropertyName, LowLevelUiControl.Default);
                }
                else if (LowLevelUiControl.DetectedControlType == ControlType.IntegerUpDown || LowLevelUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    if (LowLevelUiControl.Min != default(double))
                    {
                        // LowLevel's Min is added under LowLevel's own dependency property name
                        // and does not affect the HighLevel entry.
                        dictionary.Add(LowLevelUiControl.DependencyProperty.DependencyPropertyName, LowLevelUiControl.Min);
                    }
                }

            }
            if (null != EventOnlyUiControl)
            {
                if (!string.IsNullOrEmpty(EventOnlyUiControl.Default))
                {
                    dictionary.Add(EventOnlyUiControl.DependencyProperty.DependencyPropertyName, EventOnlyUiControl.Default);
                }
                else if (EventOnlyUiControl.DetectedControlType == ControlType.IntegerUpDown || EventOnlyUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    if (EventOnlyUiControl.Min != default(double))
                    {
                        dictionary.Add(EventOnlyUiControl.DependencyProperty.DependencyPropertyName, EventOnlyUiControl.Min);
                    }
                }

            }
            // The last control considered; Phone and Text, which come later in the class, are not
            // considered.
            if (null != AveragingConstantUiControl)
            {
                if (!string.IsNullOrEmpty(AveragingConstantUiControl.Default))
                {
                    dictionary.Add(AveragingConstantUiControl.DependencyProperty.DependencyPropertyName, AveragingConstantUiControl.Default);
                }
                else if (AveragingConstantUiControl.DetectedControlType == ControlType.IntegerUpDown || AveragingConstantUiControl.DetectedControlType == ControlType.DoubleUpDown)
                {
                    if (AveragingConstantUiControl.Min != default(double))
                    {
                        dictionary.Add(AveragingConstantUiControl.DependencyProperty.DependencyPropertyName, AveragingConstantUiControl.Min);
                    }
                }
            }

            // An item with no controls, or with none that have a Default or a nonzero numeric Min,
            // gives an empty dictionary.
            return dictionary;
        }
    }
}
