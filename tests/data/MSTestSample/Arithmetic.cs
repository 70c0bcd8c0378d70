using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MSTestSample
{
    [TestClass]
    public class Arithmetic
    {
        private int start;

        [TestInitialize]
        public void Initialize() => start = 40;

        [TestMethod]
        public void Adds() => Assert.AreEqual(42, start + 2);

        [TestMethod]
        public void FailsOnPurpose() => Assert.AreEqual(41, start + 2, "forty-two is not forty-one");

        /// <summary>
        /// start - 40 is 0, so the integer division throws, and ExpectedException counts that as a
        /// pass.
        /// </summary>
        [TestMethod]
        [ExpectedException(typeof(DivideByZeroException))]
        public void Divides() => Console.WriteLine(start / (start - 40));

        /// <summary>
        /// Without [TestMethod], the runner skips it.
        /// </summary>
        public void NotATest()
        {
        }
    }
}
