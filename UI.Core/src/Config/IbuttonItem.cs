/*
 * Holds one private id and exposes only IButton, which is recomputed through PropertyIdCalulator
 * on every read, with the id as the third argument and zeros for the others.
 */
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder;

namespace UI.Core.Config
{
    public class IbuttonItem : Model
        {
            private int _id;
            private string _iButton;

            public IbuttonItem(int id) => Id = id;
            private int Id { get { return _id; } set { SetProperty(ref _id, value); } }

            public int IButton { get { return PropertyIdCalulator.CalculatePropertyId(0, 0, Id, 0); } }
        }  
}
