/*
 * SoilLayer1D subclass whose property names, through XmlOldName, the property declared on
 * OldCustomSoilLayer1D.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.IO.Tests
{
    public class NewCustomSoilLayer1D: SoilLayer1D
    {
        [XmlOldName("OriginalCustomProperty")]
        public double RenamedCustomProperty { get; set; }
    }
}
