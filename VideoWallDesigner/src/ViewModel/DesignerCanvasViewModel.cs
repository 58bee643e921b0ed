/*
 * Groups the design canvas operations as parameterless methods: new, open and save of design
 * files, zoom, undo and redo, preview, and adding, copying, pasting, deleting, rotating and
 * arranging panels. Every body is empty, so calling any of them changes nothing, and the class
 * holds no state.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using VideoWallDesigner.Models;
using Fluent;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace VideoWallDesigner.ViewModel
{
    class DesignerCanvasViewModel
    {
        private void NewDesign() { }
        private void OpenDesignFile() { }
        private void SaveDesignFile() { }
        private void SaveAsDesignFile() { }
        public void ReConfigureCanvas() { }
        public void ZoomInCanvas() { }
        public void ZoomOutCanvas() { }
        public void UndoOnce() { }
        public void RedoOnce() { }
        public void Preview() { }
        public void AddPanel() { }
        public void CopyPanel() { }
        public void PastePanel() { }
        public void DeletePanel() { }
        public void RotatePanel() { }
        public void ArrangeForwardPanel() { }
        public void ArrangeBackardPanel() { }
    }
}
