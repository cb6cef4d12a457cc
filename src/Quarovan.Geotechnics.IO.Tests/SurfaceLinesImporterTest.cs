/*
 * Tests SurfaceLinesImporter.ReadSurfacesLines against CSV files. A file with only a header must
 * produce a warning. Two file layouts must give the same 32 lines with matching points. One file's
 * odd line must still be imported without errors, and another file's bad line must be dropped with
 * exactly one error. An imported line's geometry must also convert a global point into a local
 * one. Each test builds its own importer, so error lists never carry over between tests.
 */
using System;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Language;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class SurfaceLinesImporterTest
    {
        /// <summary>
        /// Relative to the test run's working directory; every file-based test below combines its
        /// file name with this folder.
        /// </summary>
        private string testDataFolder;
        private const string surfaceLinesFilename = "surfacelines.csv";
        /// <summary>
        /// Absolute tolerance for comparing imported coordinates, which are parsed as doubles.
        /// </summary>
        private const double tolerance = 1.0e-7;

        [OneTimeSetUp]
        public void TestFixtureSetUp()
        {
            // Set once for the whole fixture before any test runs.
            testDataFolder = "TestData";
            Path.Combine(testDataFolder, "Geotechnics", "CSVImportTest");
        }

        [Test]
        public void EmptySurfacelineFileResultsInWarningMessage()
        {
            // The file is written into TestFiles at run time and deleted at the end, so no stored
            // data file is needed for this case.
            var soilInputFile = Path.Combine("TestFiles", "empty_surfacelines.csv");
            var header = @"LocationID;Geologischprofiel;X_GridPoint;Y_GridPoint;ScenarioClusterID;X1;Y1;Z1;.....;Xn;Yn;Zn;(Profiel)";
            // Only the header row is written, with no data rows, which is the case the importer
            // must report as empty.
            File.WriteAllText(soilInputFile, header, System.Text.Encoding.ASCII);

            var importer = new SurfaceLinesImporter();
            // A fresh importer starts with no messages, so any message found after the read comes
            // from this one file.
            Assert.AreEqual(0, importer.ErrorMessages.Count);
            var surfaceLines = importer.ReadSurfacesLines(soilInputFile);
            Assert.Greater(importer.ErrorMessages.Count, 0);
            // The warning text is looked up under SoilSegmentsImporter's translations and its
            // "{0}" placeholder is removed, so the match holds whatever file name the importer
            // puts in that spot.
            var firstOrDefault = importer.ErrorMessages.FirstOrDefault(m => m.Message.Contains(LocalizationManager.GetTranslatedText(typeof(SoilSegmentsImporter), "SurfacelineCsvFileEmptyWarning").Replace("{0}", "")));
            Assert.NotNull(firstOrDefault);

            File.Delete(soilInputFile);
        }

        /// <summary>
        /// Combinatorial runs every file name with every listed bool, giving four runs, and each
        /// run expects GeometryMustContainPoint to be true.
        /// </summary>
        [Test, Combinatorial]
        public void ImportReturnsCorrectSurfaceLinesMode(
            [Values("surfacelines.csv", "surfacelinesDAM.csv")]
            string fileName,
            [Values(true, true)]
            bool geometryMustContainPoint
        )
        {
            var importer = new SurfaceLinesImporter();
            var surfaceLines = importer.ReadSurfacesLines(Path.Combine(testDataFolder, fileName));
            // The plain layout and the DAM layout both hold the same 32 lines, so the same
            // expectations apply to each file.
            Assert.AreEqual(32, surfaceLines.Count, "Read incorrect number of surface lines");
            var surfaceLine = surfaceLines.FirstOrDefault(x => x.Name.Equals("dijkring10_dwp36_9"));
            Assert.IsNotNull(surfaceLine);

            Assert.AreEqual(geometryMustContainPoint, surfaceLine.CharacteristicPoints.GeometryMustContainPoint);
            // AreSame checks reference identity: the characteristic points must work on the very
            // geometry object of the line, not a copy.
            Assert.AreSame(surfaceLine.Geometry, surfaceLine.CharacteristicPoints.Geometry);

            // Reading index 30 requires at least 31 points; the first point lies at local X 0 and
            // the point at index 30 lies at X 100.
            Assert.AreEqual(0, surfaceLine.Geometry.Points[0].X, tolerance);
            Assert.AreEqual(1.06, surfaceLine.Geometry.Points[0].Z, tolerance);
            Assert.AreEqual(100.0, surfaceLine.Geometry.Points[30].X, tolerance);
            Assert.AreEqual(-0.61, surfaceLine.Geometry.Points[30].Z, tolerance);
        }

        /// <summary>
        /// Runs the same point checks as the combinatorial test, without the characteristic point
        /// checks.
        /// </summary>
        [Test]
        [TestCase("surfacelines.csv")]
        [TestCase("surfacelinesDAM.csv")]
        public void ReadSurfacesLines2ReturnsCorrectSurfaceLines(string fileName)
        {
            var importer = new SurfaceLinesImporter();
            var surfaceLines = importer.ReadSurfacesLines(Path.Combine(testDataFolder, fileName));
            Assert.AreEqual(32, surfaceLines.Count, "Read incorrect number of surface lines");
            var surfaceLine = surfaceLines.FirstOrDefault(x => x.Name.Equals("dijkring10_dwp36_9"));
            Assert.IsNotNull(surfaceLine);

            Assert.AreEqual(0, surfaceLine.Geometry.Points[0].X, tolerance);
            Assert.AreEqual(1.06, surfaceLine.Geometry.Points[0].Z, tolerance);
            Assert.AreEqual(100.0, surfaceLine.Geometry.Points[30].X, tolerance);
            Assert.AreEqual(-0.61, surfaceLine.Geometry.Points[30].Z, tolerance);
        }

        [Test]
        public void ReadSurfacesLines_CoordinatesNotInLineNonDecreasingLocalX_StillImported()
        {
            var importer = new SurfaceLinesImporter();
            var surfaceLines = importer.ReadSurfacesLines(Path.Combine(testDataFolder, "TheGoodAndTheUgly_surfaceline.csv"));

            // Only messages of type Error are counted, so warnings may still be logged for this
            // file.
            Assert.AreEqual(0, importer.ErrorMessages.Count(m => m.MessageType == Standard.Logging.LogMessageType.Error));

            Assert.AreEqual(2, surfaceLines.Count, "All (2) surface lines should be imported.");
            CollectionAssert.AreEquivalent(new[] { "TheGoodOne", "TheUglyOne" }, surfaceLines.Select(sl => sl.Name).ToArray());
        }

        [Test]
        public void ReadSurfacesLines_CoordinatesDecreasingLocalX_SkipAndError()
        {
            var importer = new SurfaceLinesImporter();
            var surfaceLines = importer.ReadSurfacesLines(Path.Combine(testDataFolder, "TheGoodAndTheBad_surfaceline.csv"));

            // Exactly one error is expected, for the one rejected line, while the good line in the
            // same file still loads.
            Assert.AreEqual(1, importer.ErrorMessages.Count(m => m.MessageType == Standard.Logging.LogMessageType.Error));

            Assert.AreEqual(1, surfaceLines.Count, "Not all surface lines should be imported.");
            Assert.IsNotNull(surfaceLines.FirstOrDefault(sl => sl.Name == "TheGoodOne"));
            Assert.IsNull(surfaceLines.FirstOrDefault(sl => sl.Name == "TheBadOne"));
        }

        [Test()]
        public void SurfaceLine_Import_CheckIfCoordinateConverterHasBeenInitialized()
        {
            // Setup
            var importer = new SurfaceLinesImporter();
            // Call
            var surfaceLines = importer.ReadSurfacesLines(Path.Combine(testDataFolder, "TheGoodAndTheBad_surfaceline.csv"));
            // Assertion
            var surfaceLine =surfaceLines.FirstOrDefault(sl => sl.Name == "TheGoodOne");
            // These preconditions separate a failed import from a failed conversion below.
            Assert.IsNotNull(surfaceLine, "Pre condition of test fails");
            Assert.Greater(surfaceLine.Geometry.Points.Count, 0, "Pre condition of test fails");

            // Put a random global point on the surfaceline.
            var localPoint = surfaceLine.Geometry.GetLocalPoint(new Quarovan.Geometry.GeometryPoint(110.0, 110.0, 5.0));

            Assert.IsNotNull(localPoint, "CoordinateSystemConverter of LocalizedGeometryPointString is not initialised");
            // The projected point must land near 14 along the line, within a delta of 0.5.
            Assert.AreEqual(14.0, localPoint.X, delta : 0.5);
        }
    }
}
