/*
 * Describes the data-acquisition section: StartId and Offset come from XML attributes, and up to
 * 28 optional UiControl child elements each get a ParameterId assigned as they are set. Every
 * control except MinSpeedSource derives its ID from a (setting, group) index pair plus the current
 * StartId and Offset. Those two must therefore be set before the controls, which XmlSerializer
 * does by reading an element's attributes before its children.
 * GetDataAcquisitionConfigurationProperties then yields the dependency properties of the controls
 * that exist, and Configuration merges them into its list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    [XmlRoot]
    public class DataAcquisitionConfiguration : Model
    {
        private bool _available;
        /// <summary>
        /// Base value passed to every per-group ParameterId calculation; zero also marks the
        /// section as absent, see Available.
        /// </summary>
        private int _startId;
        /// <summary>
        /// Fourth argument of the per-group ParameterId calculations, read from an XML attribute
        /// like StartId.
        /// </summary>
        private int _offset;
        private UiControl _minSpeedSourceUiControl;
        private UiControl _homeMinPeriodOnStopUiControl;
        private UiControl _homeMinSavedRecordsOnStopUiControl;
        private UiControl _homeSendPeriodOnStopUiControl;
        private UiControl _homeMinPeriodMovingControl;
        private UiControl _homeMinDistanceMovingUiControl;
        private UiControl _homeMinAngleMovingUiControl;
        private UiControl _homeMinSpeedDeltaMovingUiControl;
        private UiControl _homeMinSavedRecordsMovingUiControl;
        private UiControl _homeSendPeriodMovingUiControl;
        private UiControl _roamingMinPeriodOnStopUiControl;
        private UiControl _roamingMinSavedRecordsOnStopUiControl;
        private UiControl _roamingSendPeriodOnStopUiControl;
        private UiControl _roamingMinPeriodMovingControl;
        private UiControl _roamingMinDistanceMovingUiControl;
        private UiControl _roamingMinAngleMovingUiControl;
        private UiControl _roamingMinSpeedDeltaMovingUiControl;
        private UiControl _roamingMinSavedRecordsMovingUiControl;
        private UiControl _roamingSendPeriodMovingUiControl;
        private UiControl _unknownMinPeriodOnStopUiControl;
        private UiControl _unknownMinSavedRecordsOnStopUiControl;
        private UiControl _unknownSendPeriodOnStopUiControl;
        private UiControl _unknownMinPeriodMovingControl;
        private UiControl _unknownMinDistanceMovingUiControl;
        private UiControl _unknownMinAngleMovingUiControl;
        private UiControl _unknownMinSpeedDeltaMovingUiControl;
        private UiControl _unknownMinSavedRecordsMovingUiControl;
        private UiControl _unknownSendPeriodMovingUiControl;

        [XmlIgnore]
        public bool Available
        {
            // Derived, not stored: StartId 0 gives false and any other value, such as 5, gives
            // true, so a missing StartId attribute leaves the section unavailable.
            get { return StartId != 0; }
        }

        [XmlAttribute]
        public int StartId
        {
            get { return _startId; }
            set
            {
                // Controls assigned earlier keep the ParameterId computed from the old StartId;
                // nothing here recomputes them, so StartId has to be set before the controls.
                SetProperty(ref _startId, value);
            }
        }

        [XmlAttribute]
        public int Offset
        {
            get { return _offset; }
            // Same ordering rule as StartId: only controls assigned after this change pick up the
            // new Offset.
            set { SetProperty(ref _offset, value); }
        }      

        [XmlElement(ElementName = "MinSpeedSource")]
        public UiControl MinSpeedSourceUiControl
        {
            get { return _minSpeedSourceUiControl; }
            set
            {
                // A null control is stored unchanged, so a missing XML element leaves the property
                // null, and GetDataAcquisitionConfigurationProperties then skips it.
                if (value != null)
                {
                    // Unlike the other controls, this ID uses a fixed base with Offset 0, so it
                    // ignores StartId and Offset; it is the one control whose assignment order
                    // does not matter.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, 10999, 0);
                    // The passed control itself is modified before SetProperty stores it, and
                    // every setter in this class gives its control the Datacontext context type.
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _minSpeedSourceUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinPeriodOnStop")]
        public UiControl HomeMinPeriodOnStopUiControl
        {
            get { return _homeMinPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // The first argument selects the setting (0 min period, 1 min distance, 2 min
                    // angle, 3 min speed delta, 4 min saved records, 5 send period). The second
                    // selects the group (0 home on stop, 1 home moving, 2 roaming on stop, 3
                    // roaming moving, 4 unknown on stop, 5 unknown moving). This control is (0,
                    // 0).
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _homeMinPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinSavedRecordsOnStop")]
        public UiControl HomeMinSavedRecordsOnStopUiControl
        {
            get { return _homeMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (4, 0): on-stop groups use only settings 0, 4 and 5, so settings 1 to 3 stay
                    // unused in groups 0, 2 and 4.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 0, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _homeMinSavedRecordsOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeSendPeriodOnStop")]
        public UiControl HomeSendPeriodOnStopUiControl
        {
            get { return _homeSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (5, 0): the last of the three home on-stop values.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 0, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _homeSendPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinPeriodMoving")]
        public UiControl HomeMinPeriodMovingControl
        {
            get { return _homeMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    // (0, 1) opens the home moving block; moving groups use all six settings, 0 to
                    // 5.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _homeMinPeriodMovingControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinDistanceMoving")]
        public UiControl HomeMinDistanceMovingUiControl
        {
            get
            {
                return _homeMinDistanceMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (1, 1): across this class no two controls share an index pair, so with
                    // StartId and Offset unchanged each control gets a distinct pair.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _homeMinDistanceMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinAngleMoving")]
        public UiControl HomeMinAngleMovingUiControl
        {
            get
            {
                return _homeMinAngleMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (2, 1): same stamping as the neighbouring setters; only the index pair
                    // differs.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _homeMinAngleMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinSpeedDeltaMoving")]
        public UiControl HomeMinSpeedDeltaMovingUiControl
        {
            get
            {
                return _homeMinSpeedDeltaMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (3, 1): min speed delta for the home moving group.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _homeMinSpeedDeltaMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeMinSavedRecordsMoving")]
        public UiControl HomeMinSavedRecordsMovingUiControl
        {
            get
            {
                return _homeMinSavedRecordsMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (4, 1) shares its setting index with HomeMinSavedRecordsOnStop at (4, 0);
                    // only the group argument separates stop from moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _homeMinSavedRecordsMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "HomeSendPeriodMoving")]
        public UiControl HomeSendPeriodMovingUiControl
        {
            get
            {
                return _homeSendPeriodMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (5, 1) closes the home block.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 1, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _homeSendPeriodMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinPeriodOnStop")]
        public UiControl RoamingMinPeriodOnStopUiControl
        {
            get { return _roamingMinPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // Roaming uses groups 2 and 3, the home layout shifted by two: (0, 2) mirrors
                    // (0, 0).
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 2, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingMinPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinSavedRecordsOnStop")]
        public UiControl RoamingMinSavedRecordsOnStopUiControl
        {
            get { return _roamingMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (4, 2): min saved records, roaming on stop.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 2, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _roamingMinSavedRecordsOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingSendPeriodOnStop")]
        public UiControl RoamingSendPeriodOnStopUiControl
        {
            get { return _roamingSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (5, 2): send period, roaming on stop.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 2, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingSendPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinPeriodMoving")]
        public UiControl RoamingMinPeriodMovingControl
        {
            get { return _roamingMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    // (0, 3) opens the roaming moving block, mirroring (0, 1).
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingMinPeriodMovingControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinDistanceMoving")]
        public UiControl RoamingMinDistanceMovingUiControl
        {
            get
            {
                return _roamingMinDistanceMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (1, 3): min distance, roaming moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _roamingMinDistanceMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinAngleMoving")]
        public UiControl RoamingMinAngleMovingUiControl
        {
            get
            {
                return _roamingMinAngleMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (2, 3): min angle, roaming moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingMinAngleMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinSpeedDeltaMoving")]
        public UiControl RoamingMinSpeedDeltaMovingUiControl
        {
            get
            {
                return _roamingMinSpeedDeltaMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (3, 3): min speed delta, roaming moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingMinSpeedDeltaMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingMinSavedRecordsMoving")]
        public UiControl RoamingMinSavedRecordsMovingUiControl
        {
            get
            {
                return _roamingMinSavedRecordsMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (4, 3): min saved records, roaming moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingMinSavedRecordsMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "RoamingSendPeriodMoving")]
        public UiControl RoamingSendPeriodMovingUiControl
        {
            get
            {
                return _roamingSendPeriodMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (5, 3) closes the roaming block.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 3, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _roamingSendPeriodMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinPeriodOnStop")]
        public UiControl UnknownMinPeriodOnStopUiControl
        {
            get { return _unknownMinPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // Unknown uses groups 4 and 5, the home layout shifted by four: (0, 4) mirrors
                    // (0, 0).
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 4, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownMinPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinSavedRecordsOnStop")]
        public UiControl UnknownMinSavedRecordsOnStopUiControl
        {
            get { return _unknownMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (4, 4): min saved records, unknown on stop.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 4, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownMinSavedRecordsOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownSendPeriodOnStop")]
        public UiControl UnknownSendPeriodOnStopUiControl
        {
            get { return _unknownSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    // (5, 4): send period, unknown on stop.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 4, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownSendPeriodOnStopUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinPeriodMoving")]
        public UiControl UnknownMinPeriodMovingControl
        {
            get { return _unknownMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    // (0, 5) opens the unknown moving block, mirroring (0, 1) and (0, 3).
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownMinPeriodMovingControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinDistanceMoving")]
        public UiControl UnknownMinDistanceMovingUiControl
        {
            get
            {
                return _unknownMinDistanceMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (1, 5): min distance, unknown moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _unknownMinDistanceMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinAngleMoving")]
        public UiControl UnknownMinAngleMovingUiControl
        {
            get
            {
                return _unknownMinAngleMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (2, 5): min angle, unknown moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _unknownMinAngleMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinSpeedDeltaMoving")]
        public UiControl UnknownMinSpeedDeltaMovingUiControl
        {
            get
            {
                return _unknownMinSpeedDeltaMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (3, 5): min speed delta, unknown moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }

                SetProperty(ref _unknownMinSpeedDeltaMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownMinSavedRecordsMoving")]
        public UiControl UnknownMinSavedRecordsMovingUiControl
        {
            get
            {
                return _unknownMinSavedRecordsMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (4, 5): min saved records, unknown moving.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownMinSavedRecordsMovingUiControl, value);
            }
        }

        [XmlElement(ElementName = "UnknownSendPeriodMoving")]
        public UiControl UnknownSendPeriodMovingUiControl
        {
            get
            {
                return _unknownSendPeriodMovingUiControl;
            }
            set
            {
                if (value != null)
                {
                    // (5, 5): the highest pair, closing the unknown block.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 5, StartId, Offset);
                    value.ContextType = ContextType.Datacontext;
                }
                SetProperty(ref _unknownSendPeriodMovingUiControl, value);
            }
        }

        /// <summary>
        /// Gets the data acquisition configuration properties.
        /// </summary>
        public IEnumerable<DependencyProperty> GetDataAcquisitionConfigurationProperties()
        {
            // An iterator, so the properties are read when the result is enumerated, not when the
            // method is called. Null controls are skipped, and MinSpeedSource comes first.
            if (MinSpeedSourceUiControl != null) yield return MinSpeedSourceUiControl.DependencyProperty;

            // Home on-stop controls follow in setting order 0, 4, 5.
            if (HomeMinPeriodOnStopUiControl != null) yield return HomeMinPeriodOnStopUiControl.DependencyProperty;
            if (HomeMinSavedRecordsOnStopUiControl != null) yield return HomeMinSavedRecordsOnStopUiControl.DependencyProperty;
            if (HomeSendPeriodOnStopUiControl != null) yield return HomeSendPeriodOnStopUiControl.DependencyProperty;

            // Next come the six home moving controls, settings 0 to 5 of group 1.
            if (HomeMinPeriodMovingControl != null) yield return HomeMinPeriodMovingControl.DependencyProperty;
            if (HomeMinDistanceMovingUiControl != null) yield return HomeMinDistanceMovingUiControl.DependencyProperty;
            if (HomeMinAngleMovingUiControl != null) yield return HomeMinAngleMovingUiControl.DependencyProperty;
            if (HomeMinSpeedDeltaMovingUiControl != null) yield return HomeMinSpeedDeltaMovingUiControl.DependencyProperty;
            if (HomeMinSavedRecordsMovingUiControl != null) yield return HomeMinSavedRecordsMovingUiControl.DependencyProperty;
            if (HomeSendPeriodMovingUiControl != null) yield return HomeSendPeriodMovingUiControl.DependencyProperty;


            // Roaming groups 2 and 3 follow the same pattern as home.
            if (RoamingMinPeriodOnStopUiControl != null) yield return RoamingMinPeriodOnStopUiControl.DependencyProperty;
            if (RoamingMinSavedRecordsOnStopUiControl != null) yield return RoamingMinSavedRecordsOnStopUiControl.DependencyProperty;
            if (RoamingSendPeriodOnStopUiControl != null) yield return RoamingSendPeriodOnStopUiControl.DependencyProperty;

            if (RoamingMinPeriodMovingControl != null) yield return RoamingMinPeriodMovingControl.DependencyProperty;
            if (RoamingMinDistanceMovingUiControl != null) yield return RoamingMinDistanceMovingUiControl.DependencyProperty;
            if (RoamingMinAngleMovingUiControl != null) yield return RoamingMinAngleMovingUiControl.DependencyProperty;
            if (RoamingMinSpeedDeltaMovingUiControl != null) yield return RoamingMinSpeedDeltaMovingUiControl.DependencyProperty;
            if (RoamingMinSavedRecordsMovingUiControl != null) yield return RoamingMinSavedRecordsMovingUiControl.DependencyProperty;
            if (RoamingSendPeriodMovingUiControl != null) yield return RoamingSendPeriodMovingUiControl.DependencyProperty;

            // Unknown groups 4 and 5 come last; because Configuration keeps the first property per
            // name, an earlier entry here wins over a later one with the same name.
            if (UnknownMinPeriodOnStopUiControl != null) yield return UnknownMinPeriodOnStopUiControl.DependencyProperty;
            if (UnknownMinSavedRecordsOnStopUiControl != null) yield return UnknownMinSavedRecordsOnStopUiControl.DependencyProperty;
            if (UnknownSendPeriodOnStopUiControl != null) yield return UnknownSendPeriodOnStopUiControl.DependencyProperty;

            if (UnknownMinPeriodMovingControl != null) yield return UnknownMinPeriodMovingControl.DependencyProperty;
            if (UnknownMinDistanceMovingUiControl != null) yield return UnknownMinDistanceMovingUiControl.DependencyProperty;
            if (UnknownMinAngleMovingUiControl != null) yield return UnknownMinAngleMovingUiControl.DependencyProperty;
            if (UnknownMinSpeedDeltaMovingUiControl != null) yield return UnknownMinSpeedDeltaMovingUiControl.DependencyProperty;
            if (UnknownMinSavedRecordsMovingUiControl != null) yield return UnknownMinSavedRecordsMovingUiControl.DependencyProperty;
            if (UnknownSendPeriodMovingUiControl != null) yield return UnknownSendPeriodMovingUiControl.DependencyProperty;
            
        }
    }
}
