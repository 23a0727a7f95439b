// Stand-in for Settworks.Hexagons: HexRayHit, one hex that a ray cast by HexKit.Radiate reaches.
namespace Settworks.Hexagons
{
    public class HexRayHit
    {
        public HexCoord Location { get; private set; }

        internal HexRayHit(HexCoord location)
        {
            Location = location;
        }
    }
}
