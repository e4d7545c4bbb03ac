/*
 * Turns one SMS event number, fixed by the constructor and hidden from callers, into two parameter
 * IDs, Phone and Text, through PropertyIdCalulator.
 */
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Config
{
    public class SmsEvent : Model
    {
        private int _smsEventId;

        public SmsEvent(int smsEventId)
        {
            SmsEventId = smsEventId;
        }

        private int SmsEventId
        {
            get
            {
                return _smsEventId;
            }
            set
            {
                this.SetProperty(ref _smsEventId, value);
            }
        }

        public int Phone
        {
            get
            {
                // Phone uses the event number lowered by 1000: for SmsEventId 1500 the base is
                // 500, while Text uses 1500.
                return PropertyIdCalulator.CalculatePropertyId(0, 0, (SmsEventId - 1000), 0);
            }

        }

        public int Text
        {
            get
            {
                return PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId, 0);
            }
        }
    }
}
