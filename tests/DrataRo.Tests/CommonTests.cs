/*
 * Checks DisplayModel equality and its None value, and that ElementsProviderOfType collects
 * elements of a class and its subclasses from a document built from Revit API types.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using DrataRo.Common.Model;
using DrataRo.Common.ValueProviders.Implementations.ElementValues;
using Xunit;

namespace DrataRo.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Models are equal by Id and Name within one type: a DisplayModel&lt;int&gt; with Value 1
        /// equals one with 70, but a plain DisplayModel does not equal a DisplayModel&lt;int&gt;
        /// with the same Id and Name.
        /// </summary>
        [Fact]
        public void DisplayModels_EqualByIdAndNameOfOneType_NoneIsMinusOne()
        {
            DisplayModel<int> item = DisplayModel.Create("7", "Width", 70);

            Assert.Equal(70, item.Value);
            Assert.Equal(new DisplayModel("7", "Width"), new DisplayModel("7", "Width"));
            Assert.Equal(new DisplayModel<int>("7", "Width", 1), item);
            Assert.NotEqual(new DisplayModel("7", "Width"), (DisplayModel)item);
            Assert.Equal("-1", DisplayModel.GetNone().Id);
        }

        /// <summary>
        /// The family and the instance are left out. Asking for ElementType returns both symbols
        /// because FamilySymbol derives from it, and the order is the order of creation.
        /// </summary>
        [Fact]
        public void ElementsProviderOfType_ReturnsTheElementsOfTheClassAndItsSubclasses()
        {
            var doc = new Document();
            var family = new Family(doc, "Door", new Category(1, "Doors"));
            var single = new FamilySymbol(family, "Single");
            var twin = new FamilySymbol(family, "Twin");
            new FamilyInstance(single, new XYZ(0, 0, 0));

            List<Element> symbols = new ElementsProviderOfType(typeof(FamilySymbol)).Provide(doc);

            Assert.Equal(new[] { single.Id, twin.Id }, symbols.Select(e => e.Id));
            Assert.Equal(new[] { single.Id, twin.Id }, new ElementsProviderOfType(typeof(ElementType)).Provide(doc).Select(e => e.Id));
        }
    }
}
