using System.Windows.Input;
using GalvaVan.Commands.DesignCommands.AnchorPointCommands;

namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// AnchorContextBar.xaml 的交互逻辑
    /// </summary>
    public partial class AnchorContextBar : GraphicContextBar
    {
        /// <summary>
        /// The anchor commands listen to the static anchor selection for as long as they live, so
        /// each is made once and shared by every bar (a new bar is made at each selection).
        /// </summary>
        private static readonly ICommand HandleDelete = new AnchorHandleDeleteCommand();
        private static readonly ICommand Independence = new AnchorIndependenceCommand();
        private static readonly ICommand Smoothly = new AnchorSmoothlyCommand();
        private static readonly ICommand Separate = new AnchorSeparateCommand();
        private static readonly ICommand CurveJoint = new AnchorCurveJointCommand();
        private static readonly ICommand LineJoint = new AnchorLineJointCommand();
        private static readonly ICommand Snap = new AnchorSnapCommand();
        private static readonly ICommand Close = new CurveCloseCommand();
        private static readonly ICommand Delete = new AnchorDeleteCommand();
        private static readonly ICommand Insert = new AnchorInsertCommand();
        private static readonly ICommand SelectAll = new SelectAllAnchorCommand();

        public AnchorContextBar()
        {
            this.InitializeComponent();

            anchcbar_bt_handle_del.Command = HandleDelete;
            anchcbar_bt_handle_independent.Command = Independence;
            anchcbar_bt_handle_curved.Command = Smoothly;
            anchcbar_bt_separate.Command = Separate;
            anchcbar_bt_join_curved.Command = CurveJoint;
            anchcbar_bt_join_lined.Command = LineJoint;
            anchcbar_bt_snap.Command = Snap;
            // Separating at an anchor of a closed curve opens it there (AnchorSeparateCommand).
            anchcbar_bt_open.Command = Separate;
            anchcbar_bt_close.Command = Close;
            anchcbar_bt_del.Command = Delete;
            anchcbar_bt_add.Command = Insert;
            anchcbar_bt_select_all.Command = SelectAll;
        }
    }
}
