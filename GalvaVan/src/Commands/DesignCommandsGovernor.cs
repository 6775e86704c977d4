/*
 * Keeps a single instance in a static field and fills it in the constructor: every design page
 * command is built there and filed under a string key in _cmdMap. Callers reach commands by key
 * through FindCommand or through the typed Draw...Cmd properties. DesignCommands returns all
 * mapped commands. SetPublishedCommand uses the same keys to record the drawing command the
 * graphic toolbar last chose; DesignEllipseCommand, for one, publishes "DrawEllipse" this way.
 * PublishedCommand can also be assigned directly, without going through the map.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using GalvaVan.Commands.DesignCommands;

namespace GalvaVan.Commands
{
    /// <summary>
    /// Singleton registry mapping string keys to the design page commands, also tracking the
    /// drawing command last published by the graphic toolbar.
    /// </summary>
    public class DesignCommandsGovernor : IFindCommand
    {
        #region constructor...{...}

        private static DesignCommandsGovernor singleton = new DesignCommandsGovernor();
        private DesignCommandsGovernor()
        {
            // The map is filled here once. Dictionary.Add throws ArgumentException on a key that
            // is already present, so calling InitializedCommands again on the same instance
            // throws.
            InitializedCommands();
        }

        public static DesignCommandsGovernor Instance
        {
            get
            {
                return singleton;
            }
        }
        #endregion

        #region Properties...{...}

        public List<ExecutorCommand> DesignCommands
        {
            get
            {
                // A new list is built on every get, so callers can change it without touching the
                // map. Its order follows the dictionary's enumeration, which is not guaranteed to
                // match insertion order.
                List<ExecutorCommand> temp = new List<ExecutorCommand>();
                foreach (ExecutorCommand c in _cmdMap.Values)
                {
                    temp.Add(c);
                }
                return temp;
            }
        }

        /// <summary>
        /// Only these seven drawing commands have typed accessors; DrawFreeHand and the edit
        /// commands are reached by key only.
        /// </summary>
        public ExecutorCommand DrawRectCmd { get { return _cmdDrawRect; } }
        public ExecutorCommand DrawEllipseCmd { get { return _cmdDrawEllipse; } }
        public ExecutorCommand DrawPolygonCmd { get { return _cmdDrawPolygon; } }
        public ExecutorCommand DrawStarCmd { get { return _cmdDrawStar; } }
        public ExecutorCommand DrawPolyLineCmd { get { return _cmdDrawPolyLine; } }
        public ExecutorCommand DrawCurveCmd { get { return _cmdDrawCurve; } }
        public ExecutorCommand DrawTextCmd { get { return _cmdDrawText; } }

        #endregion

        #region Methods...{...}

        /// <summary>
        /// Keys here are the lookup strings used by SetPublishedCommand and must
        /// stay unique. The edit commands take their names from the ApplicationCommands they wrap.
        /// </summary>
        public void InitializedCommands()
        {
            _cmdCopy = new DesignCopyCommnad();
            _cmdMap.Add("Copy", _cmdCopy);
            _cmdCut = new DesignCutCommand();
            _cmdMap.Add("Cut", _cmdCut);
            _cmdPaste = new DesignPasteCommand();
            _cmdMap.Add("Paste", _cmdPaste);
            _cmdDelete = new DesignDeleteCommand();
            _cmdMap.Add("Delete", _cmdDelete);
            _cmdSelectAll = new DesignSelectAllCommand();
            _cmdMap.Add("SelectAll", _cmdSelectAll);
            _cmdUndo = new DesignUndoCommand();
            _cmdMap.Add("Undo", _cmdUndo);
            _cmdRedo = new DesignRedoCommand();
            _cmdMap.Add("Redo", _cmdRedo);
            _cmdSave = new DesignSaveCommand();
            _cmdMap.Add("Save", _cmdSave);

            _cmdDrawRect = new DesignRectangleCommand();
            _cmdMap.Add("DrawRect", _cmdDrawRect);
            _cmdDrawEllipse = new DesignEllipseCommand();
            _cmdMap.Add("DrawEllipse", _cmdDrawEllipse);
            _cmdDrawPolygon = new DesignPolygonCommand();
            _cmdMap.Add("DrawPolygon", _cmdDrawPolygon);
            _cmdDrawStar = new DesignStarCommand();
            _cmdMap.Add("DrawStar", _cmdDrawStar);
            // One curve command per line type; the published one's Name tells the curve panel
            // which kind of line to draw.
            _cmdDrawCurve = new DesignCurveCommand("DrawCurve");
            _cmdMap.Add("DrawCurve", _cmdDrawCurve);
            _cmdDrawFreeHand = new DesignCurveCommand("DrawFreeHand");
            _cmdMap.Add("DrawFreeHand", _cmdDrawFreeHand);
            _cmdDrawPolyLine = new DesignCurveCommand("DrawPolyLine");
            _cmdMap.Add("DrawPolyLine", _cmdDrawPolyLine);
            _cmdDrawText = new DesignTextCommand();
            _cmdMap.Add("DrawText", _cmdDrawText);
        }

        #endregion

        #region Fields...{...}
        /// <summary>
        /// The dictionary uses the default case-sensitive string comparer, so a lookup of
        /// "drawrect" finds nothing.
        /// </summary>
        Dictionary<String, ExecutorCommand> _cmdMap = new Dictionary<string, ExecutorCommand>();
        ExecutorCommand _cmdCopy;
        ExecutorCommand _cmdCut;
        ExecutorCommand _cmdPaste;
        ExecutorCommand _cmdDelete;
        ExecutorCommand _cmdSelectAll;
        ExecutorCommand _cmdUndo;
        ExecutorCommand _cmdRedo;
        ExecutorCommand _cmdSave;
        ExecutorCommand _cmdDrawRect;
        ExecutorCommand _cmdDrawEllipse;
        ExecutorCommand _cmdDrawPolygon;
        ExecutorCommand _cmdDrawStar;
        ExecutorCommand _cmdDrawCurve;
        ExecutorCommand _cmdDrawFreeHand;
        ExecutorCommand _cmdDrawPolyLine;
        ExecutorCommand _cmdDrawText;

        /// <summary>
        /// Stays null until a command is published, and is set back to null when
        /// SetPublishedCommand gets an unknown key.
        /// </summary>
        ExecutorCommand _lastCommnad;
        #endregion

        #region Published command

        public ExecutorCommand PublishedCommand
        {
            get
            {
                return _lastCommnad;
            }
            set
            {
                _lastCommnad = value;
            }
        }

        public void SetPublishedCommand(string type)
        {
            // An unknown key shows a message box and clears the published command, so the
            // previously published command is not kept. For example, "DrawEllipse" publishes the
            // DesignEllipseCommand, while "DrawOval" shows the message and leaves null.
            if (_cmdMap.ContainsKey(type))
            {
                PublishedCommand = _cmdMap[type];
                return;
            }
            MessageBox.Show("Error No Commnad Published!");
            PublishedCommand = null;
        }

        #endregion

        #region IFindCommand

        /// <summary>
        /// Returns null for a null or unknown key instead of throwing (the main window's menu asks by key).
        /// </summary>
        public ExecutorCommand FindCommand(string key)
        {
            // The null check must come first because Dictionary.ContainsKey throws
            // ArgumentNullException on a null key.
            if (key == null || !_cmdMap.ContainsKey(key))
            {
                return null;
            }
            return _cmdMap[key];
        }

        #endregion
    }
}
