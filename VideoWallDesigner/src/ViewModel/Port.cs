/*
 * Holds an integer Id that bound views can watch through MvvmLight change notifications.
 */
using GalaSoft.MvvmLight;

namespace VideoWallDesigner.ViewModel
{
    public class Port : ViewModelBase
    {
        private int id;
        public int Id
        {
            get => id;
            // There is no equality check, so listeners are notified even when the same value is
            // assigned again.
            set
            {
                id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }
    }
}
