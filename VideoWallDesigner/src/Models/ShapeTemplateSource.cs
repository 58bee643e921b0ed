/*
 * Holds plain data models meant for data binding, built on MvvmLight's ViewModelBase.
 * ShapeTemplateSource and NetPC raise a PropertyChanged notification from their string setters, so
 * bound views pick up edits. The panel list of a shape and DORVAREX_Wall's Name are plain stored
 * values with no notification.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace VideoWallDesigner.Models
{
   public class ShapeTemplateSource: ViewModelBase
    {
        private string name;
        private string shapeImage;
        /// <summary>
        /// Created empty by the constructor, so it is non-null until the setter assigns something
        /// else.
        /// </summary>
        private List<panelInTemplate> panelListOfShape;

        public string Name
        {
            get { return name; }
            set { name = value;
                RaisePropertyChanged("Name");
            }
        }
        public string ShapeImage
        {
            get { return shapeImage; }
            set { shapeImage = value; RaisePropertyChanged("ShapeImage"); }
        }
        
        public List<panelInTemplate> PanelListOfShape {
            get { return panelListOfShape; }
            set { panelListOfShape = value; }
            } 
        
        /// <summary>
        /// Assigns the backing fields directly, so no PropertyChanged events fire while the object
        /// is being built.
        /// </summary>
        public ShapeTemplateSource(string _name, string _shapeImage)
        {
            this.name = _name;
            this.shapeImage = _shapeImage;
            this.panelListOfShape = new List<panelInTemplate>();
        }
  }

  /// <summary>
  /// Each setter stores the value first and then raises PropertyChanged with the matching property
  /// name.
  /// </summary>
  public class NetPC: ViewModelBase
    {
        private string icon;
        private string name;
        private string ip;
        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Ip
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
                RaisePropertyChanged("Ip");
            }
        }

    }

    public class DORVAREX_Wall : ViewModelBase
    {
        private string name;

        public string Name
        {
            get { return name; }
            // Stores the value without raising PropertyChanged.
            set { name = value; }
        }
    }
}
