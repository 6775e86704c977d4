using System.Linq;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules behind what is typed into the context bars and property dialogs. The bars and
    /// dialogs need PresentationFramework, and so do the range checks of typed widths and corner
    /// counts (they may show a message box).
    /// </summary>
    public class ContextBarTests
    {
        [Fact]
        public void ATypedLineWidthJoinsTheWidthListInOrderOnce()
        {
            var vm = new ObjectContextBarViewModel(new XElement("RectangleGraphic"));

            Assert.Equal("4 pt", vm.InsertLineThickItem("4"));
            Assert.Equal("5 pt", vm.InsertLineThickItem("5 pt"));
            Assert.Equal("20 pt", vm.InsertLineThickItem("20"));
            // Widths are rounded up to one decimal before they are listed.
            Assert.Equal("2.1 pt", vm.InsertLineThickItem("2.01"));

            Assert.Equal(new[] { "1 pt", "2 pt", "2.1 pt", "3 pt", "4 pt", "5 pt", "8 pt", "10 pt", "12 pt", "15 pt", "20 pt" },
                         vm._lineThickItems.ToArray());
        }

        [Fact]
        public void LineTypesFollowTheOrderOfTheLineTypeList()
        {
            var vm = new ObjectContextBarViewModel(new XElement("RectangleGraphic"));

            Assert.Equal(0, vm.GetLineTypeIndex("SolidLine"));
            Assert.Equal(3, vm.GetLineTypeIndex("DashedDoubleShortDashedLine"));
        }

        [Fact]
        public void InchInputIsCheckedAgainstLimitsInMillimetres()
        {
            // 39.37 inch is 999.998 mm, shown to two decimals as 1000.00: within an upper limit of
            // 1000 mm. 39.38 inch is 1000.25 mm.
            Assert.True(InputValueUtility.IsUpperLimit(39.37, 1000, true));
            Assert.False(InputValueUtility.IsUpperLimit(39.38, 1000, true));
            Assert.True(InputValueUtility.IsUpperLimit(1000, 1000, false));

            // The lower limit is not rounded: 0.0039 inch is 0.099 mm, below 0.1 mm.
            Assert.False(InputValueUtility.IsLowerLimit(0.0039, 0.1, true));
            Assert.True(InputValueUtility.IsLowerLimit(0.004, 0.1, true));
        }
    }
}
