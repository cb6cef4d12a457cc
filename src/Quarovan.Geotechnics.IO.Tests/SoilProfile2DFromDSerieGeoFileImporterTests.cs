/*
 * Imports .geo geometry files with SoilProfile2DFromDSerieGeoFileImporter and checks the resulting
 * SoilProfile2D. One test pre-fills eight named soils and checks the surface count, two surface
 * soil names and the number of soils added. The other starts from an empty soil list and checks
 * how many surfaces carry each soil name, along with the geometry's extents. A missing sample file
 * makes a test fail through an always-false assert.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class SoilProfile2DFromDSerieGeoFileImporterTests
    {
        [Test]
        public void TestImportDifficult()
        {
            // The relative path is made absolute before the existence check.
            var filename = @"TestDataDSerie/TestGeomDifficult.geo";
            filename = Path.GetFullPath(filename);
            if (File.Exists(filename))
            {
                var soils = CreateSoilList();
                // Baseline for the number of soils the importer adds.
                var count = soils.Count;
                var soilProfileImporter = new SoilProfile2DFromDSerieGeoFileImporter
                {
                    Soils = soils
                };

                // The result is read back through the importer's SoilProfile2D property, not from
                // a return value.
                soilProfileImporter.ConvertToSoilProfile2D(filename);

                Assert.AreEqual(18, soilProfileImporter.SoilProfile2D.Surfaces.Count);
                Assert.AreEqual("Muck", soilProfileImporter.SoilProfile2D.Surfaces[0].Soil.Name);
                Assert.AreEqual("Stiff Clay", soilProfileImporter.SoilProfile2D.Surfaces[7].Soil.Name);
                // Eight pre-filled soils plus ten added. The 18 surfaces share soils, and Muck, on
                // the first surface, is not in the pre-filled list.
                Assert.AreEqual(10, soilProfileImporter.Soils.Count - count);
            }
            else
            {
                Assert.AreEqual(1, 0, "File TestGeomDifficult.geo for test not found.");
            }
        }

        [Test]
        public void TestImportEasy()
        {
            var filename = @"TestDataDSerie/Tutorial-5.geo";
            filename = Path.GetFullPath(filename);
            if (File.Exists(filename))
            {
                // Empty list, so every soil name on the surfaces comes from the file.
                var soils = new List<Soil>();

                var soilProfileImporter = new SoilProfile2DFromDSerieGeoFileImporter
                {
                    Soils = soils
                };

                soilProfileImporter.ConvertToSoilProfile2D(filename);

                Assert.AreEqual(9, soilProfileImporter.SoilProfile2D.Surfaces.Count);
                // Sand, Peat and Clay cover 7 of the 9 surfaces, 3 + 2 + 2.
                Assert.AreEqual(3, soilProfileImporter.SoilProfile2D.Surfaces.Count(l => l.Soil.Name == "Sand"));
                Assert.AreEqual(2, soilProfileImporter.SoilProfile2D.Surfaces.Count(l => l.Soil.Name == "Peat"));
                Assert.AreEqual(2, soilProfileImporter.SoilProfile2D.Surfaces.Count(l => l.Soil.Name == "Clay"));
                // Extents run from x -75 to 75, with the bottom at -14 and the highest geometry
                // point at -4.85, each within 0.001.
                Assert.AreEqual(-14.0, soilProfileImporter.SoilProfile2D.Geometry.Bottom, 0.001);
                Assert.AreEqual(-75.0, soilProfileImporter.SoilProfile2D.Geometry.Left, 0.001);
                Assert.AreEqual(75.0, soilProfileImporter.SoilProfile2D.Geometry.Right, 0.001);
                Assert.AreEqual(-4.85, soilProfileImporter.SoilProfile2D.Geometry.MaxGeometryPointsZ, 0.001);
            }
            else
            {
                Assert.AreEqual(1, 0, "File Tutorial-5.geo for test not found.");
            }
        }

        /// <summary>
        /// Eight named soils with default values; their count is the baseline for the soils added
        /// by the import.
        /// </summary>
        private List<Soil> CreateSoilList()
        {
            var soils = new List<Soil>();
            var sandSoil = new Soil { Name = "Sand" };
            soils.Add(sandSoil);
            var clayLayer = new Soil { Name = "Clay" };
            soils.Add(clayLayer);
            var peatLayer = new Soil { Name = "Peat" };
            soils.Add(peatLayer);
            var loamLayer = new Soil { Name = "Loam" };
            soils.Add(loamLayer);
            var mediumClayLayer = new Soil { Name = "Medium Clay" };
            soils.Add(mediumClayLayer);
            var denseSandLayer = new Soil { Name = "Dense Sand" };
            soils.Add(denseSandLayer);
            var softClayLayer = new Soil { Name = "Soft Clay" };
            soils.Add(softClayLayer);
            var looseSandLayer = new Soil { Name = "Loose Sand" };
            soils.Add(looseSandLayer);
            return soils;
        }
    }
}
