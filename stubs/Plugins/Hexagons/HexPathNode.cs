// Stand-in for Settworks.Hexagons: HexPathNode, one hex reached by HexKit.Spread/Path with the summed cost of the steps that reach it.
namespace Settworks.Hexagons
{
    public class HexPathNode
    {
        public HexCoord Location { get; private set; }

        // The cost of every step from the start up to and including this hex.
        public int PathCost { get; private set; }

        internal HexPathNode Parent { get; private set; }

        internal HexPathNode(HexCoord location, int pathCost, HexPathNode parent)
        {
            Location = location;
            PathCost = pathCost;
            Parent = parent;
        }
    }
}
