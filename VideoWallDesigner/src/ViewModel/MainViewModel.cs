/*
 * View model with no members beyond what ViewModelBase provides.
 */
using GalaSoft.MvvmLight;

namespace VideoWallDesigner.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel() { }
    }
}
