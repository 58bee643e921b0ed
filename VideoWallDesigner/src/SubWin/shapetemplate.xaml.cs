/*
 * Builds a new panel layout on the main window's canvas from a template chosen in this dialog. The
 * chosen template's panels replace every panel on the canvas; each one gets a fresh ID, a position
 * computed from its offsets and rotation, and a background showing its ID. Each added panel is
 * also registered as an "Add" command with the main window's command manager.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoWallDesigner.ViewModel;
using Undefined.DesignerCanvas;
using ActionManager = VideoWallDesigner.CommandManager.ActionManager;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// ShapeTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class ShapeTemplate : Window
    {
         /// <summary>
         /// Built with a reference to this window and used as the DataContext; its
         /// shapeTemplateSource holds the templates that are offered.
         /// </summary>
         private ShapeTemplateModel ShapeTempModel;

         public ShapeTemplate(Window owner)
        {    
            Owner = owner;
            InitializeComponent();
            ShapeTempModel = new ShapeTemplateModel(this);
            DataContext = ShapeTempModel;
        }
        /**
         * 从模板创建面板
         */
        public bool CreateShapeToCanvasFromTemplate(int shapeIndexInTemplate)
        {
            // An out-of-range index, including -1 when nothing is selected, returns false before
            // the canvas is changed.
            if (shapeIndexInTemplate < 0 || shapeIndexInTemplate >= ShapeTempModel.shapeTemplateSource.Count)
                return false;
            MainWindow mainWin = Application.Current.MainWindow as MainWindow;
            mainWin.AddUndoRedoCommand(null);
            // All existing panels are removed first, so the template replaces the layout rather
            // than adding to it.
            mainWin.DeleteAllPanelFromCanvas();
            foreach (Models.panelInTemplate templatePanel in ShapeTempModel.shapeTemplateSource[shapeIndexInTemplate].PanelListOfShape)
            {
                PanelViewModel configPanel = new PanelViewModel();
                // Each panel gets a new ID from the view model, not one stored in the template.
                configPanel.ID = configPanel.getNextPanelID();
                configPanel.Width = templatePanel.Width;
                configPanel.Height = templatePanel.Height;
                configPanel.Left = templatePanel.Left;
                configPanel.Top = templatePanel.Top;
                configPanel.Right = templatePanel.Right;
                configPanel.Bottom = templatePanel.Bottom;
                configPanel.Horizontal = templatePanel.Horizontal;
                configPanel.Vertical = templatePanel.Vertical;
                configPanel.Dpi = templatePanel.Dpi;
                configPanel.OffsetX = templatePanel.OffsetX;
                configPanel.OffsetY = templatePanel.OffsetY;
                configPanel.ReferenceCoordinateIndex = (int)templatePanel.ReferenceCoordinateIndex;
                configPanel.Rotate = templatePanel.Rotate;
                // The canvas position comes from LeftBeforeRotation and TopBeforeRotation, which
                // the view model computes from the template's offsets and rotation.
                VWPanel panelItem = new VWPanel(configPanel.LeftBeforeRotation(), configPanel.TopBeforeRotation(), configPanel.Width, configPanel.Height)
                {
                    ID = configPanel.ID,
                    Horizontal = configPanel.Horizontal,
                    Vertical = configPanel.Vertical,
                    Dpi = configPanel.Dpi,
                    Angle = configPanel.Rotate,//rotate angle
                    BorderThickness = new Thickness(configPanel.Left, configPanel.Top, configPanel.Right, configPanel.Bottom),
                    Background = new System.Windows.Media.DrawingBrush(configPanel.DrawMyText(configPanel.ID.ToString(), configPanel.Width, configPanel.Height)),
                    ReferenceIndex = configPanel.ReferenceCoordinateIndex
                };
                // The panel is placed on the canvas first, then registered as an "Add" command
                // that pairs add with addUndo.
                mainWin.AddPanelToCanvas(panelItem);
                mainWin.myCommandManager.DoNewCommand("Add" + panelItem.ID.ToString(),
                    delegate()
                    {
                        ActionManager.add(panelItem);
                    },
                    delegate()
                    {
                        ActionManager.addUndo(panelItem);
                    });
            }
            return true;
        }


        /// <summary>
        /// The dialog closes only on success; on failure it stays open with a message in the
        /// current UI language.
        /// </summary>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            int index = ShapeTemplateBox.SelectedIndex;
            bool result = CreateShapeToCanvasFromTemplate(index);
            if (!result){
                MainWindow mainWin = Application.Current.MainWindow as MainWindow;
                if (mainWin.GetUIlanguage() == "EN")
                    CustomMessageBox.Show("Add Panel from template Failed!");
                else
                    CustomMessageBox.Show("从模板添加面板失败!");
            }
            else
                Close();
        }
    }
}
