/*
 * A window that creates a FindServerModel tied to itself as DataContext and queues the model's
 * addItemtByDoEvents on the dispatcher at Background priority, so it runs after the constructor
 * returns. IsClosed becomes true once the window starts closing, so code holding the window can
 * check it.
 */
using System.Windows;
using VideoWallDesigner.ViewModel;

namespace VideoWallDesigner.SubWin
{
    public partial class findServer : Window
    {
        private FindServerModel fsviewModel;

        public findServer(Window owner)
        {
            this.Owner = owner;
            InitializeComponent();
            fsviewModel = new FindServerModel(this);
            this.DataContext = fsviewModel;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new AddItemDelegate(fsviewModel.addItemtByDoEvents));
        }

        public bool IsClosed { get; private set; }
        private delegate void AddItemDelegate();
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.IsClosed = true;
        }
    }
}
