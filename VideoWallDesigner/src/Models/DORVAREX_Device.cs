/*
 * Stores a device's board kind and port count in plain fields behind properties. The setters raise
 * no change notification, even though the class derives from the MVVM Light view-model base.
 */
using GalaSoft.MvvmLight;
namespace VideoWallDesigner.Models
{
    public class DORVAREX_Device : ViewModelBase
    {
        public enum SOLLAVIK_BORAD_TYPE : int
        {
            Card_Type = 1,
            Box_Type = 2,
            InstantView_Type = 3,
            Dock_Type = 4,

        }
        private SOLLAVIK_BORAD_TYPE boardType;
        private int portAmount;

        public SOLLAVIK_BORAD_TYPE BoardType { get => boardType; set => boardType = value; }
        public int PortAmount { get => portAmount; set => portAmount = value; }
    }
}
