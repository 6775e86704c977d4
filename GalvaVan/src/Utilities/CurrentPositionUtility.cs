namespace GalvaVan.Utilities
{
    /// <summary>
    /// Holds how pointer positions are turned into design positions: snapped to the grid or as
    /// they are.
    /// </summary>
    public class CurrentPositionUtility
    {
        private static readonly CurrentPositionUtility _instance = new CurrentPositionUtility();

        private CurrentPositionUtility()
        {
            Style = NormalStyle.Instance;
        }

        public static CurrentPositionUtility Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The style in use; the positions as they are until grid snap is switched on.
        /// </summary>
        public CurrentStyle Style { get; private set; }

        /// <summary>
        /// Switches grid snap on or off.
        /// </summary>
        public void UpdateCurrentPositionMode(bool isSnap)
        {
            Style = isSnap ? (CurrentStyle)SnapStyle.Instance : NormalStyle.Instance;
        }
    }
}
