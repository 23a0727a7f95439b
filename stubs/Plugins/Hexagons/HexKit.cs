// Stand-in for Settworks.Hexagons: HexKit, hex-grid algorithms (rings, areas, lines, rays, cost-weighted spreads and A* paths) as the combat grid calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Settworks.Hexagons
{
    public static class HexKit
    {
        // Filled by CacheNeighbors: for each hex of the grid's bounding box, its neighbours that lie
        // in the box too. While it is set, Spread, Path and Radiate never leave the box, so a cost
        // callback may index the grid's lookup array with any hex it is given.
        private static Dictionary<HexCoord, HexCoord[]> neighborCache;

        public static void CacheNeighbors<TCell>(IList<TCell> cells, int xLength, int yLength, int xOffset, int yOffset)
        {
            neighborCache = new Dictionary<HexCoord, HexCoord[]>();
            for (int x = 0; x < xLength; x++)
            {
                for (int y = 0; y < yLength; y++)
                {
                    HexCoord hex = new HexCoord(x - xOffset, y - yOffset);
                    List<HexCoord> inside = new List<HexCoord>(6);
                    foreach (HexCoord n in hex.Neighbors())
                    {
                        int nx = n.q + xOffset;
                        int ny = n.r + yOffset;
                        if (nx >= 0 && nx < xLength && ny >= 0 && ny < yLength)
                            inside.Add(n);
                    }
                    neighborCache[hex] = inside.ToArray();
                }
            }
        }

        public static void Dispose()
        {
            neighborCache = null;
        }

        private static IEnumerable<HexCoord> NeighborsOf(HexCoord hex)
        {
            HexCoord[] cached;
            if (neighborCache != null)
                return neighborCache.TryGetValue(hex, out cached) ? cached : new HexCoord[0];
            return hex.Neighbors();
        }

        // The hexes at exactly `radius` from the center, counter-clockwise, beginning in direction `first`.
        public static IEnumerable<HexCoord> Ring(HexCoord center, int radius, int first = 0)
        {
            if (radius <= 0)
            {
                yield return center;
                yield break;
            }
            HexCoord hex = center + HexCoord.Direction(first).Scale(radius);
            for (int side = 0; side < 6; side++)
            {
                HexCoord step = HexCoord.Direction(first + side + 2);
                for (int i = 0; i < radius; i++)
                {
                    yield return hex;
                    hex = hex + step;
                }
            }
        }

        // Every hex within `range` of the center, the center first, then ring by ring. The game
        // passes false for the flag; it is not used.
        public static IEnumerable<HexCoord> WithinRange(HexCoord center, int range, bool border)
        {
            for (int radius = 0; radius <= range; radius++)
                foreach (HexCoord hex in Ring(center, radius))
                    yield return hex;
        }

        // Every hex whose offset (column, row) coordinates lie in the rectangle of the two corners
        // (see HexCoord.AtOffset and IsWithinRectangle), row by row. The game passes false for
        // the flag; it is not used.
        public static IEnumerable<HexCoord> WithinRect(HexCoord a, HexCoord b, bool border)
        {
            int ax = a.q + ((a.r - (a.r & 1)) / 2);
            int bx = b.q + ((b.r - (b.r & 1)) / 2);
            for (int y = Math.Min(a.r, b.r); y <= Math.Max(a.r, b.r); y++)
                for (int x = Math.Min(ax, bx); x <= Math.Max(ax, bx); x++)
                    yield return HexCoord.AtOffset(x, y);
        }

        // The hexes a straight line from `from` to `to` crosses, leaving out `from` and ending on
        // `to`. Where the line runs exactly along an edge between two hexes, supercover gives both,
        // else only one of them.
        public static IEnumerable<HexCoord> Line(HexCoord from, HexCoord to, bool supercover)
        {
            int steps = HexCoord.Distance(from, to);
            const float nudge = 1e-4f;
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps;
                float fq = from.q + (to.q - from.q) * t;
                float fr = from.r + (to.r - from.r) * t;
                HexCoord right = HexCoord.Round(fq + nudge, fr + nudge);
                HexCoord left = HexCoord.Round(fq - nudge, fr - nudge);
                if (supercover && left != right)
                    yield return left;
                yield return right;
            }
        }

        // Rays from the origin out to maxLength. A hex is hit when the callback gives it a value
        // (null refuses it) and the hex before it on the straight line from the origin was hit too,
        // so a refused hex shadows the ones behind it. Hits come ring by ring, nearest first.
        public static IEnumerable<HexRayHit> Radiate(HexCoord origin, int maxLength, Func<HexRayHit, int?> callback)
        {
            HashSet<HexCoord> hit = new HashSet<HexCoord>();
            List<HexRayHit> result = new List<HexRayHit>();
            for (int radius = 1; radius <= maxLength; radius++)
            {
                foreach (HexCoord hex in Ring(origin, radius))
                {
                    if (radius > 1)
                    {
                        HexCoord before = origin;
                        foreach (HexCoord onLine in Line(origin, hex, false))
                        {
                            if (onLine == hex)
                                break;
                            before = onLine;
                        }
                        if (!hit.Contains(before))
                            continue;
                    }
                    HexRayHit rayHit = new HexRayHit(hex);
                    if (callback(rayHit) == null)
                        continue;
                    hit.Add(hex);
                    result.Add(rayHit);
                }
            }
            return result;
        }

        // Every hex reachable from the origin, the origin first with cost 0, each with its
        // cheapest path cost. The cost callback prices the step from a reached node onto a
        // neighbour; 0 means the step is refused. Nodes cost at most `range`; when permissive, a
        // step from a node within range may end past it, and the callback is left to refuse that.
        public static IEnumerable<HexPathNode> Spread(HexCoord origin, int range, Func<HexPathNode, HexCoord, uint> cost, bool uniformOnEntry, bool permissive)
        {
            List<HexPathNode> settled = new List<HexPathNode>();
            Search(origin, null, cost, range, permissive, null, settled);
            return settled;
        }

        // The cheapest path from start to goal, without the start: path[i] is the i-th step, and
        // the last node is the goal with the whole path's cost. With uniformOnEntry every step
        // costs at least 1, so the hex distance guides the search (A*); the path found is the
        // cheapest either way. False (and an empty path) when no path exists.
        public static bool Path(out HexPathNode[] path, HexCoord start, HexCoord goal, Func<HexPathNode, HexCoord, uint> cost, bool uniformOnEntry)
        {
            Dictionary<HexCoord, HexPathNode> reached = Search(start, uniformOnEntry ? (HexCoord?)goal : null, cost, int.MaxValue, false, goal, null);
            HexPathNode end;
            if (!reached.TryGetValue(goal, out end) || start == goal)
            {
                path = new HexPathNode[0];
                return false;
            }
            List<HexPathNode> steps = new List<HexPathNode>();
            for (HexPathNode node = end; node.Parent != null; node = node.Parent)
                steps.Add(node);
            steps.Reverse();
            path = steps.ToArray();
            return true;
        }

        // Path with the step costs taken from the grid's own GetCellCost(forceAccessible: false,
        // isPlayer, costInEnemyArea, node, hex, who, friends, enemies, range, limitToCandidates),
        // bound once instead of through a closure per call.
        public static bool PathWithoutCallback<TGrid, TFighter>(out HexPathNode[] path, HexCoord start, HexCoord goal, TGrid grid, bool isPlayer, int costOfMovingInEnemyArea, TFighter who, TFighter[] friends, TFighter[] enemies, int range, bool uniformOnEntry, bool limitToCandidatePoints)
        {
            CellCost<TFighter> cellCost = CellCostOf<TGrid, TFighter>(grid);
            return Path(out path, start, goal,
                (node, hex) => cellCost(false, isPlayer, costOfMovingInEnemyArea, node, hex, who, friends, enemies, range, limitToCandidatePoints),
                uniformOnEntry);
        }

        private delegate uint CellCost<TFighter>(bool forceAccessible, bool isPlayer, int costOfMovingInEnemyArea, HexPathNode node, HexCoord target, TFighter who, TFighter[] friends, TFighter[] enemies, int maxRange, bool limitToCandidatePoints);

        private static CellCost<TFighter> CellCostOf<TGrid, TFighter>(TGrid grid)
        {
            MethodInfo method = typeof(TGrid).GetMethod("GetCellCost", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(bool), typeof(bool), typeof(int), typeof(HexPathNode), typeof(HexCoord), typeof(TFighter), typeof(TFighter[]), typeof(TFighter[]), typeof(int), typeof(bool) }, null);
            return (CellCost<TFighter>)Delegate.CreateDelegate(typeof(CellCost<TFighter>), grid, method);
        }

        // Dijkstra (A* towards `target` when one is given) from the origin, keeping for every hex
        // the cheapest node; `settled` gets the nodes in the order they are settled (cheapest
        // first). Ties keep the hex found first, so results do not vary between runs.
        private static Dictionary<HexCoord, HexPathNode> Search(HexCoord origin, HexCoord? target, Func<HexPathNode, HexCoord, uint> cost, int range, bool permissive, HexCoord? stopAt, List<HexPathNode> settled)
        {
            Dictionary<HexCoord, HexPathNode> best = new Dictionary<HexCoord, HexPathNode>();
            HashSet<HexCoord> done = new HashSet<HexCoord>();
            SortedSet<Tuple<long, long, HexPathNode>> open = new SortedSet<Tuple<long, long, HexPathNode>>(
                Comparer<Tuple<long, long, HexPathNode>>.Create((a, b) => a.Item1 != b.Item1 ? a.Item1.CompareTo(b.Item1) : a.Item2.CompareTo(b.Item2)));
            long order = 0;
            HexPathNode start = new HexPathNode(origin, 0, null);
            best[origin] = start;
            open.Add(Tuple.Create(0L, order++, start));
            while (open.Count > 0)
            {
                Tuple<long, long, HexPathNode> first = open.Min;
                open.Remove(first);
                HexPathNode node = first.Item3;
                if (!done.Add(node.Location))
                    continue;
                if (settled != null)
                    settled.Add(node);
                if (stopAt.HasValue && node.Location == stopAt.Value)
                    break;
                if (node.PathCost >= range)
                    continue;
                foreach (HexCoord next in NeighborsOf(node.Location))
                {
                    if (done.Contains(next))
                        continue;
                    uint step = cost(node, next);
                    if (step == 0)
                        continue;
                    long total = node.PathCost + (long)step;
                    if (total > range && !permissive)
                        continue;
                    HexPathNode known;
                    if (best.TryGetValue(next, out known) && known.PathCost <= total)
                        continue;
                    HexPathNode reached = new HexPathNode(next, (int)Math.Min(total, int.MaxValue), node);
                    best[next] = reached;
                    long priority = total + (target.HasValue ? HexCoord.Distance(next, target.Value) : 0);
                    open.Add(Tuple.Create(priority, order++, reached));
                }
            }
            return best;
        }
    }
}
