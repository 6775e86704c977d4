/*
 * Holds a product's preset name, its name, and two integer lists, Processes and Graphics.
 */
using System.Collections.Generic;
using System.Windows;
using DataPool.Common;

namespace DataPool.Product.Common {
	public class ProductProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public string PresetName { get; set; }
		public string Name { get; set; }
		public List<int> Processes { get; set; }
		public List<int> Graphics { get; set; }
		public ProductProperty()
		{
			PropertyId = -1;
			PresetName = "";
			Name = "";
			Processes = new List<int>();
			Graphics = new List<int>();
		}
		public IRWorksProperty Clone()
		{
			var p = new ProductProperty();
			p.PropertyId = PropertyId;
			p.PresetName = PresetName;
			p.Name = Name;
			// The lists are refilled element by element, so the clone never shares a list with
			// this instance; ints copy by value.
			foreach (int i in Processes) {
				p.Processes.Add(i);
			}
			foreach (int i in Graphics) {
				p.Graphics.Add(i);
			}
			return p;
		}
	}
}
