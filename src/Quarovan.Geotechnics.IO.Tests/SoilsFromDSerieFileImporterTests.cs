/*
 * Checks SoilsFromDSerieFileImporter.ReadSoils on .sti files in the TestDataDSerie folder: which
 * shear strength model each soil gets, its unit weights, cohesion and POP values, and the strength
 * increase exponent. A test may preset the importer's Soils list before reading; the counts show
 * the returned list then includes those preset soils as well as the ones read from the file. Every
 * test first checks that its file exists under the working directory and fails with the file name
 * if it does not.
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
    public class SoilsFromDSerieFileImporterTests
    {
        private const string pathname = "TestDataDSerie";
        /// <summary>
        /// Allowed difference when comparing doubles read from file, used for the exponent of 0.65.
        /// </summary>
        private const double tolerance = 0.0001;

        [Test]
        public void IsShearStrengthModelFromDSerieFileReadCorrectly()
        {
            var filename = @"DGeoStability2DStrengthModels.sti";

            var path = Path.Combine(pathname, filename);
            if (File.Exists(path))
            {
                var importer = new SoilsFromDSerieFileImporter();

                var soils = importer.ReadSoils(path);

                // Soils is not preset here, so all 9 soils in the result come from the file.
                Assert.AreEqual(9, soils.Count);

                var soil = soils.First(s => s.Name.Equals("klei antropogeen"));
                Assert.AreEqual(ShearStrengthModel.CPhiConstant, soil.ShearStrengthModel);

                soil = soils.First(s => s.Name.Equals("zand antropogeen"));
                Assert.AreEqual(ShearStrengthModel.StressTable, soil.ShearStrengthModel);

                soil = soils.First(s => s.Name.Equals("klei"));
                Assert.AreEqual(ShearStrengthModel.SuHuOC, soil.ShearStrengthModel);

                soil = soils.First(s => s.Name.Equals("klei humeus"));
                Assert.AreEqual(ShearStrengthModel.SuCalculatedDov, soil.ShearStrengthModel);

                soil = soils.First(s => s.Name.Equals("veen"));
                Assert.AreEqual(ShearStrengthModel.SuConstant, soil.ShearStrengthModel);

                soil = soils.First(s => s.Name.Equals("WL_zand"));
                Assert.AreEqual(ShearStrengthModel.CPhiConstant, soil.ShearStrengthModel);
            }
            else
            {
                // Forces a failure naming the missing file, instead of letting the test pass with
                // no assertions run.
                Assert.IsTrue(false, string.Format("File '{0}' not found.", filename));
            }
        }

        /// <summary>
        /// The three tutorial files must yield the same soils and values, so one body checks all of
        /// them.
        /// </summary>
        [TestCase(@"Tutorial-1a 10.1.4.3.sti")]
        [TestCase(@"Tutorial-1a 14.1.2.1.sti")]
        [TestCase(@"Tutorial-1a 16.1.2.1.sti")]
        public void AreSoilsOfDSerieFileReadCorrectly(string filename)
        {
            string path = Path.Combine(pathname, filename);
            if (File.Exists(path))
            {
                var soilsOfDserieFile = CreateSoilList();
                var initialNumberOfSoils = soilsOfDserieFile.Count;
                var importer = new SoilsFromDSerieFileImporter
                    {
                        Soils = soilsOfDserieFile
                    };
            
                var soils = importer.ReadSoils(path);
                // The two preset soils stay in the result, so only the difference is compared.
                // Traced: 2 preset soils plus 11 read from the file give 13, and 13 - 2 = 11.
                Assert.AreEqual(11, soils.Count - initialNumberOfSoils);

                var softClay = soils.First(s => s.Name.Equals("Soft Clay"));
                // Soft Clay has the same unit weight, 14.0, above and below the phreatic level;
                // Berm Sand below checks that the two are read separately (19.5 above, 21.0
                // below).
                Assert.AreEqual(14.0, softClay.AbovePhreaticLevel);
                Assert.AreEqual(14.0, softClay.BelowPhreaticLevel);
                Assert.AreEqual(8.0, softClay.Cohesion);
                Assert.AreEqual(10.0, softClay.POP);

                var bermSand = soils.First(s => s.Name.Equals("Berm Sand"));
                Assert.AreEqual(19.5, bermSand.AbovePhreaticLevel);
                Assert.AreEqual(21.0, bermSand.BelowPhreaticLevel);
                Assert.AreEqual(2.0, bermSand.Cohesion);
                Assert.AreEqual(10.0, bermSand.POP);
            }
            else
            {
                Assert.IsTrue(false, string.Format("File '{0}' not found.", filename));
            }
        }

        [TestCase(@"Tutorial-1a 17.1.1.1 withSuCalculatedDOV.sti")]
        public void IsStrengthModelSuCalculatedDovImportedCorrectly(string filename)
        {
            string path = Path.Combine(pathname, filename);
            if (File.Exists(path))
            {
                // An empty list is preset, so every soil in the result comes from the file.
                var soils = new List<Soil>();
                var importer = new SoilsFromDSerieFileImporter()
                {
                    Soils = soils
                };
                var soilsTest = importer.ReadSoils(path);

                var softClayTest = soilsTest.First(s => s.Name.Equals("Soft Clay"));

                Assert.AreEqual(ShearStrengthModel.SuCalculatedDov, softClayTest.ShearStrengthModel);
                // A soil read with the SuCalculatedDov model is expected to have UsePop switched
                // on.
                Assert.AreEqual(true, softClayTest.UsePop);

            }
            else
            {
                Assert.IsTrue(false, string.Format("File '{0}' not found.", filename));
            }
        }

        [TestCase(@"Tutorial-1a 17.1.1.1 withSuCalculatedDOV.sti")]
        public void IsStrengthIncreaseExponentImportedCorrectly(string filename)
        {
            string path = Path.Combine(pathname, filename);
            if (File.Exists(path))
            {
                var soils = new List<Soil>();
                var importer = new SoilsFromDSerieFileImporter()
                {
                    Soils = soils
                };
                var soilsTest = importer.ReadSoils(path);

                var softClayTest = soilsTest.First(s => s.Name.Equals("Soft Clay"));

                // Compared within tolerance because the exponent is stored as a double and 0.65
                // has no exact binary form.
                Assert.AreEqual(0.65, softClayTest.StrengthIncreaseExponent, tolerance);
            }
            else
            {
                Assert.IsTrue(false, string.Format("File '{0}' not found.", filename));
            }
        }

        /// <summary>
        /// Seeds two soils, Loose Sand and Clay, to preset the importer's Soils list; its Count is
        /// taken before reading to separate these from the imported soils.
        /// </summary>
        private List<Soil> CreateSoilList()
        {
            var list = new List<Soil>();
            var soil = new Soil { Name = "Loose Sand" };

            list.Add(soil);

            soil = new Soil { Name = "Clay" };

            list.Add(soil);
            return list;
        }
    }
}
