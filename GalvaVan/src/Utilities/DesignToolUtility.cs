/*
 * Holds the design page's current drawing tool as one static value shared by the whole process.
 * SetState stores a new tool and reports whether it changed. UpdateDesignToolView then raises the
 * EnumTool change on the selected tab's design page and runs the registered toolbar callback.
 */
using GalvaVan.ViewModel;
using System;
using System.ComponentModel;

namespace GalvaVan.Utilities
{
    public static class DesignToolUtility
    {
        public static Action UpdateGraphicToolbarAction = null;
        
        //NOTE: State of Tool in DesignPage
        public enum DesignToolEnum : int {
            [Description("NoSelect")]
            None = 0,
            [Description("Selection")]
            Selection,    
            [Description("EditPoint")]
            EditPoint,
            [Description("Rectangle")]
            Draw_Rectangle,
            [Description("Ellipse")]
            Draw_Ellipse,
            [Description("Star")]
            Draw_Star,
            [Description("Polygon")]
            Draw_Polygon,
            [Description("Text")]
            Draw_Text_Normal,  
            [Description("Line")]
            Draw_Polyline,
            [Description("Curve")]
            Draw_Curve,
            [Description("Freehand")]
            Draw_FreeHand,            
            [Description("Zoom")]
            Viewer_Zoom,
            [Description("Pan")]
            Viewer_Pan
        }

        /// <summary>
        /// Starts as Selection until the first SetState call.
        /// </summary>
        private static DesignToolEnum _tool = DesignToolEnum.Selection;        
        public static DesignToolEnum CurrnetState() {
            return _tool;
        }
        /// <summary>
        /// Returns false when the tool is unchanged, e.g. Selection to Selection, so EnumTool skips
        /// its refresh.
        /// </summary>
        public static bool SetState(DesignToolEnum state) {
            if (_tool == state)
                return false;
            _tool = state;
            return true;
        }
        /// <summary>
        /// Must match the name of DesignPageViewModel's EnumTool property, or views bound to it
        /// won't refresh.
        /// </summary>
        private static string TOOL="EnumTool";
        /// <summary>
        /// Returns early when the selected tab holds no DesignPageViewModel, so the toolbar
        /// callback is not run either.
        /// </summary>
        public static void UpdateDesignToolView() {
           var designPage = (MainWindowViewModel.GetInstance().MainTab.SelectedContent as DesignPageViewModel);
            if (designPage == null)
                return;
            designPage.SendPropertyChanged(TOOL);
            UpdateGraphicToolbar();
        }

        public static void UpdateGraphicToolbar() {
            if (UpdateGraphicToolbarAction == null) {
                return;
            }
            UpdateGraphicToolbarAction();
        }
    }
}
