/*
 * Implements a star-shaped graphic whose outline comes from the targetStar polygon's points, and
 * which selects itself when pressed with the left mouse button. It raises PropertyChanged for two
 * pulse properties, InvalidateTwist and InvalidateConcave, which signal that the star must be
 * recomputed. A concave change is always followed by a twist change. GenerateGraphicRender keeps
 * moveThumb's InverseTransform in step with the current RenderTransform.
 */
using System.ComponentModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using GalvaVan.GraphicDesignContextBar;

namespace GalvaVan.Graphic
{
    public partial class StarGraphic : Graphic, INotifyPropertyChanged
    {
        #region Variables.
        public const string DefaultName = "Star";
        public const string TypeName = "StarGraphic";
        #endregion

        #region Constructor
        public StarGraphic()
        {
            InitializeComponent();
        }
        #endregion
        

        #region INotify Property Changed Method Override.

        public event PropertyChangedEventHandler PropertyChanged;
        public void SendPropertyChanged(string propertyName)
        {
            // Checking for null means no exception is raised when nothing has subscribed yet.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Override Methods.
        /// <summary>
        /// The preview event tunnels, so selection happens before child elements see the click.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            SelectGraphic();
        }
        public override PointCollection GetGraphicPoints()
        {
            return targetStar.Points;
        }

        public override void GenerateGraphicRender()
        {
            // moveThumb can be null before it exists, so this returns without effect.
            if (moveThumb == null)
                return;

            // Inverse yields null for a non-invertible transform, and so does the 'as' cast when
            // the inverse is not a Transform.
            moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
        }
        #endregion Override Methods.
        #region InvalidateTwist
        public const string InvalTwist = "InvalidateTwist";
        private int _invalidateTwist;
        public int InvalidateTwist
        {
            get
            {
                return _invalidateTwist;
            }
            set
            {
                // Listeners see the new value only while the notification runs; afterwards the
                // getter returns 0, so each set acts as a one-shot pulse.
                _invalidateTwist = value;
                this.SendPropertyChanged(InvalTwist);
                _invalidateTwist = 0;
            }
        }
        #endregion
        #region InvalidateConcave
        public const string InvalConcave = "InvalidateConcave";
        private int _invalidateConcave;
        public int InvalidateConcave
        {
            get
            {
                return _invalidateConcave;
            }
            set
            {
                _invalidateConcave = value;
                this.SendPropertyChanged(InvalConcave);
                _invalidateConcave = 0;
                // Setting 1 fires a twist notification after every concave notification.
                InvalidateTwist = 1;
            }
        }
        #endregion
        
    }
}
