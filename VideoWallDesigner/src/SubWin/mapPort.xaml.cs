/*
 * A window for mapping ports to one panel. It keeps the selected panel in a public field and shows
 * the panel's ID in its title. After binding a MapPortViewModel, it refreshes the port information
 * first and then checks the currently mapped port.
 */
using System.Windows;
using VideoWallDesigner.ViewModel;

namespace VideoWallDesigner.SubWin
{
    public partial class MapPort : Window
    {
        private MapPortViewModel _mapPortViewModel;
        public VWPanel _selectPanel;

        public MapPort(VWPanel selectPanel)
        {
            InitializeComponent();
            _selectPanel = selectPanel;
            this.Title = "Map Port to Panel "+_selectPanel.ID.ToString();

            _mapPortViewModel = new MapPortViewModel(this);
            this.DataContext = _mapPortViewModel;
            _mapPortViewModel.refreshPortsInfo();
            _mapPortViewModel.checkCurrentMappedPort();
        }
    }
}
