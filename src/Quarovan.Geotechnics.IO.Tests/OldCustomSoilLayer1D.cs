/*
 * SoilLayer1D subclass using the property name that NewCustomSoilLayer1D marks as old.
 */
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics.IO.Tests
{
    public class OldCustomSoilLayer1D: SoilLayer1D
    {
        public double OriginalCustomProperty { get; set; }
    }
}
