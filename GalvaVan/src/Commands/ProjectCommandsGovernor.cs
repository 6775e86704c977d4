/*
 * Holds the single registry of project-browser commands. The private constructor registers
 * seventeen ExecutorCommand objects in _cmdMap under string keys. FindCommand looks commands up by
 * key, and SetPublishedCommand stores a looked-up command as PublishedCommand. ProjectCommands
 * returns a fresh list of all registered commands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;

using GalvaVan.Commands.ProjectCommands;

namespace GalvaVan.Commands
{
    public class ProjectCommandsGovernor : IFindCommand
    {
        #region constructor...{...}

        /// <summary>
        /// The private constructor makes this field initializer the only place an instance is
        /// created.
        /// </summary>
        private static ProjectCommandsGovernor singleton = new ProjectCommandsGovernor();
        private ProjectCommandsGovernor()
        {
            InitializedCommands();
        }

        public static ProjectCommandsGovernor GetInstance()
        {
            return singleton;
        }
        #endregion

        #region Properties...{...}

        /// <summary>
        /// A new list is built on each read, so callers can change it without touching _cmdMap; its
        /// order follows the dictionary's enumeration.
        /// </summary>
        public List<ExecutorCommand> ProjectCommands
        {
            get
            {
                List < ExecutorCommand > temp = new List<ExecutorCommand>();
                foreach (ExecutorCommand c in _cmdMap.Values)
                {
                    temp.Add(c);
                }
                return temp;
            }
        }

        #endregion

        #region Methods...{...}

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so a second call to this
        /// public method would throw at "New".
        /// </summary>
        public void InitializedCommands()
        {
            _cmdNew = new ProjectNewCommand();
            _cmdMap.Add("New", _cmdNew);
            _cmdNewFolder = new ProjectNewFolderCommand();
            _cmdMap.Add("NewFolder", _cmdNewFolder);
            _cmdOpen = new ProjectOpenCommand();
            _cmdMap.Add("Open", _cmdOpen);
            _cmdOpenFolder = new ProjectOpenFolderCommand();
            _cmdMap.Add("OpenFolder", _cmdOpenFolder);
            _cmdImport = new ProjectImportCommand();
            _cmdMap.Add("Import", _cmdImport);
            _cmdExport = new ProjectExportCommand();
            _cmdMap.Add("Export", _cmdExport);
            _cmdUndo = new ProjectUndoCommand();
            _cmdMap.Add("Undo", _cmdUndo);
            _cmdRedo = new ProjectRedoCommand();
            _cmdMap.Add("Redo", _cmdRedo);
            _cmdCut = new ProjectCutCommand();
            _cmdMap.Add("Cut", _cmdCut);
            _cmdCopy = new ProjectCopyCommand();
            _cmdMap.Add("Copy", _cmdCopy);
            _cmdPaste = new ProjectPasteCommand();
            _cmdMap.Add("Paste", _cmdPaste);
            _cmdDuplicate = new ProjectDuplicateCommand();
            _cmdMap.Add("Duplicate", _cmdDuplicate);
            _cmdMove = new ProjectMoveCommand();
            _cmdMap.Add("Move", _cmdMove);
            _cmdDelete = new ProjectDeleteCommand();
            _cmdMap.Add("Delete", _cmdDelete);
            _cmdSelectAll = new ProjectSelectAllCommand();
            _cmdMap.Add("SelectAll", _cmdSelectAll);
            _cmdOutput = new ProjectOutputCommand();
            _cmdMap.Add("Output", _cmdOutput);
            _cmdClose = new ProjectCloseCommand();
            _cmdMap.Add("Close", _cmdClose);


        }

        #endregion

        #region Fields...{...}
        /// <summary>
        /// Instance field initializers run before the constructor body, so the map exists by the
        /// time InitializedCommands adds to it.
        /// </summary>
        Dictionary<String, ExecutorCommand> _cmdMap = new Dictionary<string, ExecutorCommand>();
        /// <summary>
        /// These fields hold the same objects as the map and are assigned only in
        /// InitializedCommands.
        /// </summary>
        ExecutorCommand _cmdNew;
        ExecutorCommand _cmdNewFolder;
        ExecutorCommand _cmdOpen;
        ExecutorCommand _cmdOpenFolder;
        ExecutorCommand _cmdImport;
        ExecutorCommand _cmdExport;
        ExecutorCommand _cmdUndo;
        ExecutorCommand _cmdRedo;
        ExecutorCommand _cmdCut;
        ExecutorCommand _cmdCopy;
        ExecutorCommand _cmdPaste;
        ExecutorCommand _cmdDuplicate;
        ExecutorCommand _cmdMove;
        ExecutorCommand _cmdDelete;
        ExecutorCommand _cmdSelectAll;
        ExecutorCommand _cmdOutput;
        ExecutorCommand _cmdClose;

        /// <summary>
        /// Null until the setter or SetPublishedCommand assigns it.
        /// </summary>
        ExecutorCommand _lastCommnad;
        #endregion
        #region IFindCommand 成员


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

        /// <summary>
        /// An unknown key shows a message and sets PublishedCommand to null rather than keeping the
        /// earlier command.
        /// </summary>
        public void SetPublishedCommand(string type)
        {
            if (_cmdMap.ContainsKey(type))
            {
                PublishedCommand = _cmdMap[type];
                return;
            }
            MessageBox.Show("Error No Commnad Published!");
            PublishedCommand = null;

        }
        #endregion

        #region IFindCommand 成员

        public ExecutorCommand FindCommand(string key)
        {
            // The null check comes first because Dictionary.ContainsKey throws
            // ArgumentNullException on a null key.
            if (key == null || !_cmdMap.ContainsKey(key))
            {
                return null;
            }
            else
            {
                return _cmdMap[key];
            }
        }

        #endregion
    }
}
