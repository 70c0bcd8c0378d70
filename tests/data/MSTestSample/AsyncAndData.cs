using System.Threading.Tasks;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MSTestSample
{
    [TestClass]
    public class AsyncTests
    {
        [TestMethod]
        public async Task LaterFails()
        {
            await Task.Delay(10);
            Assert.AreEqual(1, 2);
        }

        [TestMethod]
        public async Task LaterPasses() => Assert.AreEqual(2, await Task.Run(() => 1 + 1));
    }

    [TestClass]
    public class Squares
    {
        [DataTestMethod]
        [DataRow(2, 4.0)]
        [DataRow(3, 9.0)]
        [DataRow(4, 15.0)]
        public void SquareOf(int side, double area) => Assert.AreEqual(area, (double)side * side);

        [TestMethod]
        public void NeedsASide(int side) => Assert.IsTrue(side > 0);
    }
#if REBUILT

    [TestClass]
    public class AddedByTheRebuild
    {
        [TestMethod]
        public void IsNew() => Assert.IsTrue(true);
    }
#endif
}
