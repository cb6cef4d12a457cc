/*
 * Checks the text of SpecificMechanismPointLocation.ToString, which joins the translated mechanism
 * name with the word for location, in English and in Dutch, and the default mechanism of a new
 * instance. The Dutch test changes the static LocalizationManager.CurrentLanguage, so SetUp saves
 * the language before each test and TearDown puts it back, keeping later tests unaffected.
 * SetCulture sets the thread culture for the marked test only.
 */
using Quarovan.Geometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using NUnit.Framework;

namespace Quarovan.Geotechnics.IO.Tests
{
    [TestFixture]
    public class SpecificMechanismPointLocationTest
    {
        private LanguageType previousLanguage;

        [SetUp]
        public void SetUp()
        {
            previousLanguage = LocalizationManager.CurrentLanguage;
        }

        [TearDown]
        public void TearDown()
        {
            LocalizationManager.CurrentLanguage = previousLanguage;
        }

        [Test]
        [SetCulture("en-US")]
        public void ToString_PipingMechanismEnUs_CombinationOfTranslatedMechanismAndLocation()
        {
            var specificMechanismPointLocation = new SpecificMechanismPointLocation
                                                     {Mechanism = Mechanism.Piping};
            string description = specificMechanismPointLocation.ToString();

            Assert.AreEqual("Piping location", description);
        }

        [Test]
        [SetCulture("nl-NL")]
        public void ToString_PipingMechanismNlNl_CombinationOfTranslatedMechanismAndLocation()
        {
            // The culture attribute alone is not relied on here; the static language is set to
            // Dutch too, and TearDown restores it afterwards.
            LocalizationManager.CurrentLanguage = LanguageType.Dutch;

            var specificMechanismPointLocation = new SpecificMechanismPointLocation
                                                     {Mechanism = Mechanism.Piping};
            string description = specificMechanismPointLocation.ToString();

            Assert.AreEqual("Piping locatie", description);
        }

        [Test]
        public void DefaultsTest()
        {
            var specificMechanismPointLocation = new SpecificMechanismPointLocation();
            // A new instance, with no mechanism set, reports Piping.
            Assert.AreEqual(Mechanism.Piping, specificMechanismPointLocation.Mechanism);
        }
    }
}
