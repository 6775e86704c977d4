using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Every loaded graphic with the switch that lets its move thumb take clicks or not; tools
    /// that click through graphics (text, point editing) switch it off.
    /// </summary>
    public class SwitchHitTestDictionary : Dictionary<Graphic.Graphic, Action<bool>>
    {
        public static SwitchHitTestDictionary Instance
        {
            get { return singleton; }
        }

        private static SwitchHitTestDictionary singleton = new SwitchHitTestDictionary();

        public void AddFunction(Graphic.Graphic graphic)
        {
            this[graphic] = (hit) =>
            {
                if (graphic.MoveThumb != null) graphic.MoveThumb.IsHitTestVisible = hit;
            };
        }

        public void SwitchHitTest(bool hit)
        {
            foreach (var function in Values.ToList())
            {
                function(hit);
            }
        }

        public void ClearDictionary()
        {
            Clear();
        }
    }
}
