/*
 * Imports 2D soil profiles from .sti files with SoilProfile2DFromDSerieFileImporter, starting from
 * a list of two named soils. It checks the surface count, the soils assigned to surfaces and how
 * many soils the importer adds to the list. Sample files are read from TestDataDSerie relative to
 * the working directory, and a missing file is reported as a failed assert.
 */
using System.Collections.Generic;
using System.IO;
using Quarovan.Geometry;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class SoilProfile2DFromDSerieFileImporterTests
    {
        /// <summary>
        /// Relative folder, resolved against the current working directory.
        /// </summary>
        private const string pathname = @"TestDataDSerie";

        [Test]
        public void IssueDSB_710()
        {
            const string fileName = @"644-AANP.STI.sti";
            var filename = Path.Combine(pathname, fileName);
            if (File.Exists(filename))
            {
                var soillist = CreateSoilList();
                var count = soillist.Count;
                var importer = new SoilProfile2DFromDSerieFileImporter
                {
                    Soils = soillist
                };

                var soilProfile2D = importer.ConvertToSoilProfile2D(filename);

                Assert.AreEqual(5, soilProfile2D.Surfaces.Count); // Without error the number should be 5

            }
            else
            {
                // Fails the test instead of skipping it when the sample is absent.
                Assert.IsTrue(false, string.Format("File '{0}' not found.", fileName));
            }
        }

        /// <summary>
        /// Each of the three files is expected to yield the same geometry and soils.
        /// </summary>
        [TestCase(@"Tutorial-1a 10.1.4.3.sti")]
        [TestCase(@"Tutorial-1a 14.1.2.1.sti")]
        [TestCase(@"Tutorial-1a 16.1.2.1.sti")]
        public void IsGeometryOfDSerieFileReadCorrectly(string filename)
        {
            var fullName = Path.Combine(pathname, filename);
            if (File.Exists(fullName))
            {
                var soillist = CreateSoilList();
                var count = soillist.Count;
                var importer = new SoilProfile2DFromDSerieFileImporter
                {
                    Soils = soillist
                };

                var soilProfile2D = importer.ConvertToSoilProfile2D(fullName);

                Assert.AreEqual(4, soilProfile2D.Surfaces.Count);
                Assert.AreEqual("Soft Clay", soilProfile2D.Surfaces[0].Soil.Name);
                Assert.AreEqual("Peat", soilProfile2D.Surfaces[2].Soil.Name);
                // The list starts with two soils, and three more are expected after import. Soft
                // Clay and Peat, which appear on surfaces here, are not among the two starting
                // soils.
                Assert.AreEqual(3, importer.Soils.Count - count);
            }
            else
            {
                Assert.IsTrue(false, string.Format("File '{0}' not found.", filename));
            }
        }

        /// <summary>
        /// Pre-fills Loose Sand and Clay; its count is the baseline for the number of soils the
        /// import adds.
        /// </summary>
        private List<Soil> CreateSoilList()
        {
            var soils = new List<Soil>();
            var soilSand = new Soil { Name = "Loose Sand" };
            soils.Add(soilSand);
            var soilClay = new Soil { Name = "Clay" };
            soils.Add(soilClay);
            return soils;
        }
    }
}
