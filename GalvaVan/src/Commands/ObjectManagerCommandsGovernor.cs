/*
 * A single eagerly created instance holds the object manager's six commands in a map keyed by
 * name. The map is filled once, in the constructor, and callers read it back either one command at
 * a time through FindCommand or all together through ObjectManagerCommands.
 */
using System.Collections.Generic;
using System.Windows;
using GalvaVan.Commands.ObjectManagerCommands;

namespace GalvaVan.Commands
{
	/// <summary>
	/// 客体管理図コマンドクラス群
	/// シングルトンパターン
	/// </summary>
	public class ObjectManagerCommandsGovernor : IFindCommand
	{
		/// <summary>
		/// Created by the static field initializer, so the instance and its commands exist before
		/// Instance is first read.
		/// </summary>
		private static ObjectManagerCommandsGovernor singleton = new ObjectManagerCommandsGovernor();

		private ExecutorCommand _cmdNewFlexibleLayer;
		private ExecutorCommand _cmdGroup;
		private ExecutorCommand _cmdUnGroup;
		private ExecutorCommand _cmdDelete;


		private ExecutorCommand _cmdCopy;
		private ExecutorCommand _cmdPaste;


		/// <summary>
		/// Instance field initializers run before this body, so _cmdMap already exists when
		/// InitializedCommands adds to it.
		/// </summary>
		private ObjectManagerCommandsGovernor()
		{
			InitializedCommands();
		}
        /// <summary>
        /// インスタンス
        /// </summary>
		public static ObjectManagerCommandsGovernor Instance
		{
			get
			{
				return singleton;
			}
		}
        //*********************************************************************************
        //
        //	プロパティ
        //
        //*********************************************************************************
		/// <summary>
		/// キー文字列とコマンドインスタンスの対応表
		/// </summary>
		private Dictionary<string, ExecutorCommand> _cmdMap = new Dictionary<string, ExecutorCommand>();


		/// <summary>
		/// Gets the object manager commands.
		/// </summary>
		/// <value>The object manager commands.</value>
		public List<ExecutorCommand> ObjectManagerCommands
		{
			get
			{
				// A new list is built on every read, so callers can change it without touching the
				// map; the order follows the dictionary's enumeration.
				List<ExecutorCommand> retCommands = new List<ExecutorCommand>();

				foreach (var command in _cmdMap.Values)
				{
					retCommands.Add(command);
				}

				return retCommands;
			}
		}
        //*********************************************************************************
        //
        //	パブリックメソッド
        //
        //*********************************************************************************

		/// <summary>
		/// Inits the commands.
		/// </summary>
		public void InitializedCommands()
		{
			// Each command is kept both in its own field and under a string key; Dictionary.Add
			// throws ArgumentException on an existing key, so calling this method a second time on
			// the same instance throws.
			_cmdNewFlexibleLayer = new ObjectManagerNewFlexibleLayerCommand();
			_cmdMap.Add("NewFlexibleLayer", _cmdNewFlexibleLayer);

			_cmdDelete = new ObjectManagerDeleteCommand();
			_cmdMap.Add("Delete", _cmdDelete);

			_cmdCopy = new ObjectManagerCopyCommand();
			_cmdMap.Add("Copy", _cmdCopy);

			_cmdPaste = new ObjectManagerPasteCommand();
			_cmdMap.Add("Paste", _cmdPaste);
			
			_cmdGroup = new ObjectManagerGroupCommand();
			_cmdMap.Add("Group", _cmdGroup);

			_cmdUnGroup = new ObjectManagerUnGroupCommand();
			_cmdMap.Add("UnGroup", _cmdUnGroup);
		}

        /// <summary>
        /// コマンドをキーから検索する
        /// </summary>
        /// <returns>
        /// 見つからないときはnullが返る
        /// </returns>
        /// <param name='key'>
        /// キー文字列
        /// </param>
		public ExecutorCommand FindCommand(string key)
		{
			// The null check comes first because Dictionary.ContainsKey throws
			// ArgumentNullException on a null key; unknown keys also return null.
			if (key == null || !_cmdMap.ContainsKey(key))
			{
				return null;
			}
			return _cmdMap[key];
		}

        /// <summary>
        /// ターゲットとなるコントロール。このプロパティはGroupに追加するDesignerItemがスクロールされてない位置に配置されるようにするために必要。このプロパティを使って、Canvas.TopとLeft属性を制御する。
        /// </summary>
		public UIElement UpdateTarget
		{
			get;
			set;
		}

	}
}
