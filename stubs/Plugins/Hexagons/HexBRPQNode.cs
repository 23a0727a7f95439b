// Stand-in for Settworks.Hexagons: HexBRPQNode, a path node made for a hex alone (no cost, no step before it).
namespace Settworks.Hexagons
{
    public class HexBRPQNode : HexPathNode
    {
        public HexBRPQNode(HexCoord location) : base(location, 0, null)
        {
        }
    }
}
