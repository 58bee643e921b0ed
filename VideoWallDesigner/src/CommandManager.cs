/*
 * Keeps an undo and redo history of named edits for the designer canvas, where each edit pairs a
 * forward delegate with its inverse. A caller applies an edit itself and then records it with
 * DoNewCommand. UnDo and ReDo move that command between the two stacks and invoke the matching
 * delegate. After each stack change, both count properties are reassigned so that bound UI
 * receives PropertyChanged. The nested ActionManager supplies static forward and inverse helpers
 * for move, rotate, resize, add, paste, delete, layer order and configuration, and reaches the
 * canvas through the application's main window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Undefined.DesignerCanvas;
using System.ComponentModel;
using VideoWallDesigner.ViewModel;

namespace VideoWallDesigner
{
    public class CommandManager : INotifyPropertyChanged
    {
        /// <summary>
        /// These mirror the stack sizes only because every method that changes a stack reassigns
        /// the count properties afterwards.
        /// </summary>
        private int _ReDoCount;
        private int _UnDoCount;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged,
        /// and setting it never touches ReDoActionStack.
        /// </summary>
        public int ReDoCount
        {
            get { return _ReDoCount; }
            set
            {
                _ReDoCount = value;
                RaisePropertyChanged("ReDoCount");
            }
        }

        /// <summary>
        /// This only reports a size; writing to it does not change UnDoActionStack.
        /// </summary>
        public int UnDoCount
        {
            get { return _UnDoCount; }
            set
            {
                _UnDoCount = value;
                RaisePropertyChanged("UnDoCount");
            }
        }

        /// 
        /// Stack of commands that can be redone
        /// 
        public Stack<Command> ReDoActionStack { get; private set; }

        /// 
        /// Stack of commands that can be undone
        /// 
        public Stack<Command> UnDoActionStack { get; private set; }

        public CommandManager()
        {
            ReDoActionStack = new Stack<Command>();
            UnDoActionStack = new Stack<Command>();
        }

        /// 
        /// Registers a new command; the redo history is cleared
        /// 
        public void DoNewCommand(string name, Action action, Action unDoAction)
        {
            // The command is recorded but not run, because its action is invoked only by a later
            // ReDo, so the caller must already have applied the change.
            Command command = new Command(name, action, unDoAction);
            UnDoActionStack.Push(command);
            // A new edit makes the undone history unreachable. For example, after two undos and
            // then a new command, ReDoCount drops from 2 to 0.
            ReDoActionStack.Clear();
            ReDoCount = ReDoActionStack.Count;
            UnDoCount = UnDoActionStack.Count;
        }

        public void UnDo()
        {
            // An empty stack makes this a silent no-op instead of letting Pop throw
            // InvalidOperationException.
            if (!CanUnDo) return;
            Command command = UnDoActionStack.Pop();
            // The command moves to the redo stack before its inverse runs, so if unDoAction
            // throws, it is left there and the counts are not refreshed.
            ReDoActionStack.Push(command);
            command.UnDo();
            ReDoCount = ReDoActionStack.Count;
            UnDoCount = UnDoActionStack.Count;
        }

        public void ReDo()
        {
            if (!CanReDo) return;
            Command command = ReDoActionStack.Pop();
            // This mirrors UnDo: the command is back on the undo stack before action runs, so a
            // throwing action leaves the stacks moved but the counts stale.
            UnDoActionStack.Push(command);
            command.Do();
            ReDoCount = ReDoActionStack.Count;
            UnDoCount = UnDoActionStack.Count;
        }

        public void ClearAll()
        {
            // Both histories are dropped without invoking any delegate, so the canvas keeps its
            // current state.
            UnDoActionStack.Clear();
            ReDoActionStack.Clear();
            ReDoCount = ReDoActionStack.Count;
            UnDoCount = UnDoActionStack.Count;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler removed between the null check and the call from
            // causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This is read straight from the stack rather than from UnDoCount, so it stays correct
        /// even if the count property is assigned elsewhere.
        /// </summary>
        public bool CanUnDo
        {
            get { return UnDoActionStack.Count != 0; }
        }

        public bool CanReDo
        {
            get { return ReDoActionStack.Count != 0; }
        }

        /// 
        /// Class corresponding to a command
        /// When we undo or redo an action, we invoke its corresponding Undo or Redo Action
        /// 
        public class Command
        {
            /// <summary>
            /// These are set once by the internal constructor, so only CommandManager can create
            /// commands.
            /// </summary>
            private string name;
            private Action action;
            private Action unDoAction;

            /// 
            /// We need to initialize with the action and its opposite 
            /// so we can undo or redo it
            /// 
            internal Command(string name, Action action, Action unDoAction)
            {
                this.name = name;
                this.action = action;
                this.unDoAction = unDoAction;
            }

            /// 
            /// When the command is executed, the action is invoked
            /// 
            internal void Do()
            {
                action();
            }

            /// 
            /// When the command is undone, the opposite action is used
            /// 
            internal void UnDo()
            {
                unDoAction();
            }

            /// 
            /// overrides the ToString() method to return the command's name
            /// 
            public override string ToString()
            {
                // This throws NullReferenceException if the command was created with a null name.
                return name.ToString();
            }
        }

        /// <summary>
        /// Operations come in pairs, and the second member of each pair reverses the first when
        /// given the same arguments. This lets one pair serve as the action and unDoAction of
        /// DoNewCommand.
        /// </summary>
        public class ActionManager
        {
            /// 
            /// 面板移动
            /// 
            /// 被选中面板
            /// 水平轴偏移
            /// 垂直轴偏移
            public static void move(ICanvasItem[] panelArray, double deltaX, double deltaY)
            {
                // Deltas are relative, so a redo reapplies the same offset. For example, Left 100
                // with deltaX 20 becomes 120, and moveUndo with 20 returns it to 100.
                foreach (ICanvasItem panel in panelArray)
                {
                    // This is an exact runtime type comparison, so subclasses of VWPanel and other
                    // ICanvasItem kinds are skipped without error.
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        panel.Left += deltaX;
                        panel.Top += deltaY;
                    }
                }
            }
            public static void moveUndo(ICanvasItem[] panelArray, double deltaX, double deltaY)
            {
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        // The exact reversal holds only if no other change has touched Left and
                        // Top in between.
                        panel.Left -= deltaX;
                        panel.Top -= deltaY;
                    }
                }
            }
            /// 
            /// 面板旋转
            /// 
            /// 被选中面板
            /// 偏移角度量
            public static void rotate(ICanvasItem[] panelArray, double deltaAngle)
            {
                // Angle is adjusted additively. For example, 30 rotated by 15 gives 45, and
                // rotateUndo with 15 gives 30 again. No wrapping to a 0–360 range is done here.
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        (panel as VWPanel).Angle += deltaAngle;
                    }
                }
            }
            public static void rotateUndo(ICanvasItem[] panelArray, double deltaAngle)
            {
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        (panel as VWPanel).Angle -= deltaAngle;
                    }
                }
            }
            /// 
            /// 面板尺寸调整
            /// 
            /// 被选中面板
            /// 宽度偏移量
            /// 高度偏移量
            public static void resize(ICanvasItem[] panelArray, double deltaW, double deltaH)
            {
                // No lower bound is applied to the size here, and resizeUndo restores it exactly
                // only when passed the same deltaW and deltaH.
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        (panel as VWPanel).Width += deltaW;
                        (panel as VWPanel).Height += deltaH;
                    }
                }
            }
            public static void resizeUndo(ICanvasItem[] panelArray, double deltaW, double deltaH)
            {
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        (panel as VWPanel).Width -= deltaW;
                        (panel as VWPanel).Height -= deltaH;
                    }
                }
            }
            /// 
            /// 面板添加
            /// 
            public static void add(ICanvasItem panel)
            {
                // The window is taken from Application.Current, so these helpers depend on the
                // main window being a MainWindow that owns the canvas.
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                {
                    // MainWindow.AddPanelToCanvas decides how the item joins the canvas. Here only
                    // the item type is filtered.
                    window.AddPanelToCanvas(panel);
                }
            }
            public static void addUndo(ICanvasItem panel)
            {
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                {
                    // This is the inverse of add, so the same panel instance must be passed for
                    // the undo to remove the item that was added.
                    window.DeletePanelFromCanvas(panel);
                }
            }
            /// 
            /// 面板粘贴
            /// 
            /// 被选中面板
            public static void paste(ICanvasItem[] panelArray)
            {
                // This behaves like add applied to each element, and pasteUndo removes the same
                // instances.
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        window.AddPanelToCanvas(panel);
                    }
                }
            }
            public static void pasteUndo(ICanvasItem[] panelArray)
            {
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        window.DeletePanelFromCanvas(panel);
                    }
                }
            }
            /// 
            /// 面板删除
            /// 
            /// 被选中面板
            public static void delete(ICanvasItem[] panelArray)
            {
                // These are the same canvas calls as paste in reverse roles: delete removes, and
                // deleteUndo puts the same instances back.
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        window.DeletePanelFromCanvas(panel);
                    }
                }
            }
            public static void deleteUndo(ICanvasItem[] panelArray)
            {
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                foreach (ICanvasItem panel in panelArray)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                    {
                        window.AddPanelToCanvas(panel);
                    }
                }
            }
            /// 
            /// 图层重排
            /// 
            /// 图层数组
            public static void layer(ICanvasItem[] layerArray)
            {
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                // Layer and layerUndo have identical bodies, so the direction comes entirely from
                // the array passed in. An undo needs the ordering captured before the change.
                window.ReArrangeAll(layerArray);
            }
            public static void layerUndo(ICanvasItem[] layerArray)
            {
                MainWindow window = (Application.Current.MainWindow as MainWindow);
                window.ReArrangeAll(layerArray);
            }
            /// 
            /// 配置面板
            /// 
            /// 被配置面板
            /// 用于配置的参数
            public static void config(ICanvasItem panel, PanelViewModel panelParameters)
            {
                // Unlike the delta helpers, this assigns absolute values, so it can be redone any
                // number of times with the same result.
                if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                {
                    VWPanel panelItem = (panel as VWPanel);
                    panelItem.Width = panelParameters.Width;
                    panelItem.Height = panelParameters.Height;
                    // The border thickness is built from the view model's Left, Top, Right and
                    // Bottom, which are separate from the position assigned below.
                    panelItem.BorderThickness = new Thickness(panelParameters.Left, panelParameters.Top, panelParameters.Right, panelParameters.Bottom);
                    panelItem.Horizontal = panelParameters.Horizontal;
                    panelItem.Vertical = panelParameters.Vertical;
                    // The position comes from the view model's LeftBeforeRotation and
                    // TopBeforeRotation methods rather than its raw fields, and the angle is
                    // assigned after them.
                    panelItem.Left = panelParameters.LeftBeforeRotation();
                    panelItem.Top = panelParameters.TopBeforeRotation();
                    panelItem.Angle = panelParameters.Rotate;
                }
            }
            public static void configUndo(ICanvasItem panel, PanelViewModel panelParameters)
            {
                // This body is identical to config, so it restores the previous state only when
                // given a PanelViewModel snapshot taken before the change.
                if (panel.GetType().Equals(typeof(VWPanel)))//是否是画布中的标准面板（是）
                {
                    VWPanel panelItem = (panel as VWPanel);
                    panelItem.Width = panelParameters.Width;
                    panelItem.Height = panelParameters.Height;
                    panelItem.BorderThickness = new Thickness(panelParameters.Left, panelParameters.Top, panelParameters.Right, panelParameters.Bottom);
                    panelItem.Horizontal = panelParameters.Horizontal;
                    panelItem.Vertical = panelParameters.Vertical;
                    panelItem.Left = panelParameters.LeftBeforeRotation();
                    panelItem.Top = panelParameters.TopBeforeRotation();
                    panelItem.Angle = panelParameters.Rotate;
                }
            }
        }
    }


}
