/*
 * Tests YieldStressFromDSerieFileImporter.ReadYieldStressesFromStrings on .sti files read line by
 * line. A file without yield stresses and a file with an empty set must both give zero entries,
 * and the filled file must give three. The three entries are then checked for X, Z, and a Normal
 * stress distribution whose actual value equals its mean.
 */
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class YieldStressFromDSerieFileImporterTests
    {
        /// <summary>
        /// Relative path, resolved against the working directory of the test run.
        /// </summary>
        private const string yieldStressFilesMap = @"./TestDataDSerie/YieldStress/";

        [Test]
        [TestCase("test_no_yieldstress.sti", 0)]
        [TestCase("test_empty_yieldstress.sti", 0)]
        [TestCase("test_with_yieldstress.sti", 3)]
        public void CanReadCorrectYieldStressesCount(string filename, int yieldStressCount)
        {
            var filePath = Path.Combine(yieldStressFilesMap, filename);
            // The importer takes lines, not a path, so the test reads the file itself; ToList runs
            // the lazy ReadLines to the end, which closes the file before parsing starts.
            var yieldStressFileLines = File.ReadLines(filePath).ToList();

            var yieldStressReader = new YieldStressFromDSerieFileImporter();
            var yieldStresses = yieldStressReader.ReadYieldStressesFromStrings(yieldStressFileLines);
            // Each test case pairs one file with its expected number of yield stresses.
            Assert.AreEqual(yieldStressCount, yieldStresses.Count);
        }

        [Test]
        public void CanReadCorrectYieldStressesContent()
        {
            var filePath = Path.Combine(yieldStressFilesMap, "test_with_yieldstress.sti");
            var yieldStressFileLines = File.ReadLines(filePath).ToList();

            var yieldStressReader = new YieldStressFromDSerieFileImporter();
            var yieldStresses = yieldStressReader.ReadYieldStressesFromStrings(yieldStressFileLines);
            Assert.AreEqual(3, yieldStresses.Count);

            // Exact comparisons without a tolerance hold here because these whole numbers parse to
            // exact doubles.
            Assert.AreEqual(10.0,yieldStresses[0].X);
            Assert.AreEqual(-5.0, yieldStresses[0].Z);
            // The actual value and the mean must match, for example both 10.0 for the first entry.
            Assert.AreEqual(10.0, yieldStresses[0].StressStochast.ActualValue);
            Assert.AreEqual(10.0, yieldStresses[0].StressStochast.Mean);
            Assert.AreEqual(Probabilistic.DistributionType.Normal, yieldStresses[0].StressStochast.DistributionType);

            Assert.AreEqual(20.0, yieldStresses[1].X);
            Assert.AreEqual(-10.0, yieldStresses[1].Z);
            Assert.AreEqual(12.0, yieldStresses[1].StressStochast.ActualValue);
            Assert.AreEqual(12.0, yieldStresses[1].StressStochast.Mean);
            Assert.AreEqual(Probabilistic.DistributionType.Normal, yieldStresses[1].StressStochast.DistributionType);

            Assert.AreEqual(60.0, yieldStresses[2].X);
            Assert.AreEqual(-6.0, yieldStresses[2].Z);
            Assert.AreEqual(13.0, yieldStresses[2].StressStochast.ActualValue);
            Assert.AreEqual(13.0, yieldStresses[2].StressStochast.Mean);
            Assert.AreEqual(Probabilistic.DistributionType.Normal, yieldStresses[2].StressStochast.DistributionType);
        }
    }
}
