/*
 * Exercises SoilProfilesImporter.ReadSoilProfiles against CSV input: small files written during
 * the test for the empty cases, and the shipped TestData/soilprofilesImport.csv for counts, layer
 * contents and soil lookup. Each test makes its own importer and SoilList. The importer reports
 * problems through ErrorMessages, which the tests read after the call returns, and it adds any
 * soils it creates to the SoilList it is given. One test checks SoilProfile1D layer levels
 * directly, without the importer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Language;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class SoilProfilesImporterTest
    {
        /// <summary>
        /// Folder relative to the test working directory; Path.Combine joins it with the file name
        /// below to give TestData/soilprofilesImport.csv.
        /// </summary>
        private const string mapTestData = "TestData";
        private const string soilProfilesFilename = "soilprofilesImport.csv";

        [Test]
        public void EmptySoilProfilesFileResultsInWarningMessage()
        {
            const string filename = "TestFiles/empty_soilprofiles.csv";
            // Only the header row is written, so the file names its columns but holds no profile
            // rows. The TestFiles folder must already exist under the working directory, or
            // WriteAllText throws before the importer runs.
            File.WriteAllText(filename, "soilprofile_id;top_level;soil_name;soiltype", System.Text.Encoding.ASCII);

            var importer= new SoilProfilesImporter();
            var soils = new List<SoilProfile>();
            // guard assert: no import yet, so no errors
            Assert.AreEqual(0, importer.ErrorMessages.Count);
            var soilProfiles = importer.ReadSoilProfiles(filename, new SoilList());

            Assert.Greater(importer.ErrorMessages.Count, 0);
            
            // The warning text is looked up under the SoilSegmentsImporter type and its "{0}"
            // placeholder is removed before matching, so the check compares only the fixed wording
            // and not the file name filled into it.
            Assert.NotNull(importer.ErrorMessages.FirstOrDefault(m => m.Message.Contains(
                LocalizationManager.GetTranslatedText(typeof(SoilSegmentsImporter), "SoilprofilesCsvFileEmptyWarning").Replace("{0}", ""))));

            File.Delete(filename);
        }

        [Test]
        public void BlankSoilProfilesFileWithoutHeaderResultsInWarningMessage()
        {
            const string filename = "TestFiles/blank_soilprofiles.csv";
            // No header at all, only an empty line and a line of spaces; the same empty-file
            // warning is expected, and no profiles.
            File.WriteAllText(filename, "\r\n  \r\n", System.Text.Encoding.ASCII);

            var importer = new SoilProfilesImporter();
            var soilProfiles = importer.ReadSoilProfiles(filename, new SoilList());

            Assert.AreEqual(0, soilProfiles.Count);
            Assert.NotNull(importer.ErrorMessages.FirstOrDefault(m => m.Message.Contains(
                LocalizationManager.GetTranslatedText(typeof(SoilSegmentsImporter), "SoilprofilesCsvFileEmptyWarning").Replace("{0}", ""))));
            File.Delete(filename);
        }

        [Test]
        public void ReplacedLayerTakesItsBottomLevelFromTheNextLayer()
        {
            var profile = new SoilProfile1D();
            profile.Layers.Add(new SoilLayer1D { TopLevel = 0 });
            profile.Layers.Add(new SoilLayer1D { TopLevel = -2 });
            // Replacing the first layer through the indexer must still link it to its neighbour.
            // Traced: layers with tops 0 and -2, first replaced by one with top 1, so its bottom
            // is the next layer's top, -2.
            profile.Layers[0] = new SoilLayer1D { TopLevel = 1 };

            Assert.AreEqual(-2, profile.Layers[0].BottomLevel);
        }

        [Test]
        public void ImportReturnsCorrectSoilProfiles()
        {
            var soilList = new SoilList();

            var soilProfilesImporter1 = new SoilProfilesImporter();
            var soilProfiles = soilProfilesImporter1.ReadSoilProfiles(Path.Combine(mapTestData,soilProfilesFilename), soilList);
            // The shipped file holds 32 distinct profiles; all later checks in this fixture depend
            // on that count.
            Assert.AreEqual(32, soilProfiles.Count, "Read incorrect number of soil profiles");
            
            var zandDikeSoilProfile = soilProfiles.FirstOrDefault(x => (x.Name).Equals("10Z_400_STBI"));
            Assert.IsNotNull(zandDikeSoilProfile);
            Assert.AreEqual(3, zandDikeSoilProfile.Layers.Count);
            soilProfilesImporter1.Registration.PopulateRegisteredItems();
            // Index 2 is the third and last of the profile's three layers, the deepest one.
            Assert.AreEqual("Zand Pleistoceen", zandDikeSoilProfile.Layers[2].Soil.Name);
        }

        [Test]
        public void ReadSoilProfilesReturnsCorrectNumberOfSoilProfiles()
        {
            var soilList = new SoilList();

            var soilProfilesImporter1 = new SoilProfilesImporter();
            var soilProfiles = soilProfilesImporter1.ReadSoilProfiles(Path.Combine(mapTestData,soilProfilesFilename), soilList);
            Assert.AreEqual(32, soilProfiles.Count, "Read incorrect number of soil profiles");
        
            Assert.AreEqual(32, soilProfiles.Count, "Read incorrect number of soil profiles");

            var zandDikeSoilProfile = soilProfiles.FirstOrDefault(x => (x.Name).Equals("10Z_400_STBI"));
            Assert.IsNotNull(zandDikeSoilProfile);
            Assert.AreEqual(3, zandDikeSoilProfile.Layers.Count);
            Assert.AreEqual("Zand Pleistoceen", zandDikeSoilProfile.Layers[2].Soil.Name);
        }

        [Test]
        public void LookupOfSoilsIsNotCaseSensitive()
        {
            var importer = new SoilProfilesImporter();
            var soilList = new SoilList();
            var soilProfiles = importer.ReadSoilProfiles(Path.Combine(mapTestData,soilProfilesFilename), soilList);

            Assert.AreEqual(32, soilProfiles.Count, "Read incorrect number of soil profiles");
            // The SoilList started empty, so all 26 soils were created by the first import and
            // added to this list.
            Assert.AreEqual(26, soilList.Soils.Count, "Read incorrect number of soils");

            // Convert all soil names to Uppercase and check that this still gives 32 soil profiles
            foreach (var soil in soilList.Soils)
            {
                soil.Name = soil.Name.ToUpper();
            }
            // The same importer and the same, now upper-cased, soil list are used for the second
            // read, so the CSV names must be matched against the stored names without regard to
            // case.
            soilProfiles = importer.ReadSoilProfiles(Path.Combine(mapTestData,soilProfilesFilename), soilList);

            Assert.AreEqual(32, soilProfiles.Count, "Read incorrect number of soil profiles");
            
            // No new soils are created, so count should still be 26
            Assert.AreEqual(26, soilList.Soils.Count, "Read incorrect number of soils");
        }
    }
}
