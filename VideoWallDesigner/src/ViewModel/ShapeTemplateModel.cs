/*
 * Builds the list of preset video wall layouts shown in the shape-template window. Each entry
 * pairs a thumbnail image URI with panel parameters read from an XML resource embedded in the
 * assembly. The template command asks the owning window to place shapes on its canvas for the item
 * selected in its list box. On success it closes that window; on failure it shows a message whose
 * language follows the main window's UI language setting.
 */
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Xml;
using GalaSoft.MvvmLight;
using VideoWallDesigner.Models;
using GalaSoft.MvvmLight.Command;
using VideoWallDesigner.SubWin;

namespace VideoWallDesigner.ViewModel
{
    public class ShapeTemplateModel : ViewModelBase
    {
        private ObservableCollection<ShapeTemplateSource> _shapeTempSource;

        /// <summary>
        /// The setter raises a change notification, so bindings update when the whole collection is
        /// replaced, not only when items are added.
        /// </summary>
        public ObservableCollection<ShapeTemplateSource> shapeTemplateSource
        {
            get { return _shapeTempSource; }
            set
            {
                _shapeTempSource = value;
                RaisePropertyChanged("shapeTemplateSource");
            }
        }

        private RelayCommand<ShapeTemplateSource> selectTemplate;
        public ShapeTemplate _shapeTempWin;

        public ShapeTemplateModel(ShapeTemplate shapeTempSubWin)
        {
            shapeTemplateSource = new ObservableCollection<ShapeTemplateSource>();
            // Each name serves twice: as the PNG file name under the pack URI and as the embedded
            // XML resource name, so both files must exist under that exact name.
            string[] templateNames = new string[]
            {
                "1x4", "2x2", "3x2", "3x3", "4x1", "4x2", "4x4", "5x3", "3x5",
                "ArtWall1", "ArtWall2", "ArtWall3", "ArtWall4", "ArtWall5", "ArtWall6", "ArtWall7", "ArtWall8"
            };
            foreach (var name in templateNames)
            {
                var source = new ShapeTemplateSource(name, "pack://application:,,,/Resources/ShapeTemplate/" + name + ".png");
                // The result is ignored, so a missing XML resource still adds the template, but
                // with an empty panel list.
                InsertPanelParameter2ShapeTemplate(name + ".xml", source.PanelListOfShape);
                shapeTemplateSource.Add(source);
            }

            _shapeTempWin = shapeTempSubWin;
        }

        public RelayCommand<ShapeTemplateSource> SelectTemplate
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                if (selectTemplate == null)
                    selectTemplate = new RelayCommand<ShapeTemplateSource>(t => doSelectTemplate(t));
                return selectTemplate;
            }
        }

        public void doSelectTemplate(ShapeTemplateSource s)
        {
            var selectIndex = _shapeTempWin.ShapeTemplateBox.SelectedIndex;
            var ret = _shapeTempWin.CreateShapeToCanvasFromTemplate(selectIndex);
            if (!ret)
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                // Any language value other than "EN" falls through to the Chinese message.
                if (mainWindow.GetUIlanguage() == "EN")
                    CustomMessageBox.Show("Add Panel from template Failed!");
                else
                    CustomMessageBox.Show("从模板中添加面板失败!");
            }
            else
                _shapeTempWin.Close();
        }

        private double String2Double(XmlNode _node)
        {
            double value;
            // Text that does not parse, such as "abc" or an empty element, becomes 0 instead of
            // raising an error.
            return double.TryParse(_node.InnerText, out value) ? value : 0d;
        }

        /// <summary>
        /// Children are read by position, not by element name, so each Panel element needs at least
        /// 13 child nodes in this order: width, height, left, top, right, bottom, horizontal,
        /// vertical, dpi, rotate, offset X, offset Y, reference coordinate index.
        /// </summary>
        private panelInTemplate ParseXmlNode2Panel(XmlNodeList xnl)
        {
            var panel = new panelInTemplate();
            panel.Width = String2Double(xnl[0]);
            panel.Height = String2Double(xnl[1]);
            panel.Left = String2Double(xnl[2]);
            panel.Top = String2Double(xnl[3]);
            panel.Right = String2Double(xnl[4]);
            panel.Bottom = String2Double(xnl[5]);
            // The cast truncates toward zero, so a stored value of 2.9 becomes 2.
            panel.Horizontal = (int)String2Double(xnl[6]);
            panel.Vertical = (int)String2Double(xnl[7]);
            panel.Dpi = (int)String2Double(xnl[8]);
            panel.Rotate = String2Double(xnl[9]);
            panel.OffsetX = String2Double(xnl[10]);
            panel.OffsetY = String2Double(xnl[11]);
            panel.ReferenceCoordinateIndex = String2Double(xnl[12]);
            return panel;
        }

        private bool InsertPanelParameter2ShapeTemplate(string fileName, List<panelInTemplate> panelList)
        {
            // For "2x2.xml" this builds "VideoWallDesigner.Resources.ShapeTemplate.2x2.xml". The
            // method returns false when no such resource exists and true once the document has
            // loaded.
            string resourceName = "VideoWallDesigner.Resources.ShapeTemplate." + fileName;
            var doc = new XmlDocument();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return false;

                using (XmlReader reader = XmlReader.Create(stream))
                {
                    doc.Load(reader);
                    XmlNodeList panelNodes = doc.SelectNodes("/shape/Panel");
                    if (panelNodes != null)
                    {
                        // Only consecutive Panel elements sharing an id are skipped: ids 1, 1, 2,
                        // 1 add panels for 1, 2 and 1.
                        string lastId = null;
                        foreach (XmlNode panelNode in panelNodes)
                        {
                            string id = panelNode.Attributes["id"].Value;
                            if (id == lastId)
                                continue;

                            lastId = id;
                            XmlNodeList children = panelNode.ChildNodes;
                            if (children != null)
                                panelList.Add(ParseXmlNode2Panel(children));
                        }
                    }
                    reader.Close();
                    return true;
                }
            }
        }
    }
}
