// Stand-in for Settworks.Hexagons: HexCoord, an axial hex coordinate (q, r) with distances, neighbours and positions on the combat grid's plane.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Settworks.Hexagons
{
    // Pointy-top hexes of unit corner radius. The q axis points along +x; the r axis 60 degrees
    // from it, so (0, 1) lies up-right of the origin. The game puts a position's y on world z
    // (GFFExtensionMethods.Position3D), and AtPosition reads a world point the same way.
    // Directions 0..5 run counter-clockwise from +q: (1,0) (0,1) (-1,1) (-1,0) (0,-1) (1,-1).
    [Serializable]
    public struct HexCoord : IEquatable<HexCoord>
    {
        public int q;
        public int r;

        public static readonly HexCoord origin = new HexCoord(0, 0);

        private static readonly float SQRT3 = Mathf.Sqrt(3f);

        private static readonly HexCoord[] directions =
        {
            new HexCoord(1, 0), new HexCoord(0, 1), new HexCoord(-1, 1),
            new HexCoord(-1, 0), new HexCoord(0, -1), new HexCoord(1, -1)
        };

        public HexCoord(int q, int r)
        {
            this.q = q;
            this.r = r;
        }

        internal static HexCoord Direction(int index)
        {
            return directions[((index % 6) + 6) % 6];
        }

        public static int Distance(HexCoord a, HexCoord b)
        {
            int dq = a.q - b.q;
            int dr = a.r - b.r;
            return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
        }

        // The length of this coordinate as a vector: its distance from the origin in hex steps.
        public int AxialLength()
        {
            return Distance(this, origin);
        }

        // The six neighbours, counter-clockwise, starting at direction `first`.
        public IEnumerable<HexCoord> Neighbors(int first = 0)
        {
            for (int i = 0; i < 6; i++)
                yield return this + Direction(first + i);
        }

        public HexCoord Scale(int factor)
        {
            return new HexCoord(q * factor, r * factor);
        }

        // The game scales a unit direction by a float; the result is rounded to the nearest hex.
        public HexCoord Scale(float factor)
        {
            return Round(q * factor, r * factor);
        }

        // 0 for a vector along one of the six hex axes, else how far it is off the nearest one
        // (the smallest of the three cube components' magnitudes).
        public int AxialSkew()
        {
            return Math.Min(Math.Abs(q), Math.Min(Math.Abs(r), Math.Abs(q + r)));
        }

        public Vector2 Position()
        {
            return new Vector2(SQRT3 * (q + r / 2f), 1.5f * r);
        }

        // Corner i (0..5) of this hex, counter-clockwise from 30 degrees.
        public Vector2 Corner(int index)
        {
            float angle = Mathf.Deg2Rad * (30f + 60f * (((index % 6) + 6) % 6));
            Vector2 center = Position();
            return new Vector2(center.x + Mathf.Cos(angle), center.y + Mathf.Sin(angle));
        }

        // A q/r vector as a vector on the plane, for angles between hex directions.
        public static Vector2 VectorQRtoXY(Vector2 qr)
        {
            return new Vector2(SQRT3 * (qr.x + qr.y / 2f), 1.5f * qr.y);
        }

        // The hex holding a world point, reading its x and z (the plane Position3D puts hexes on).
        public static HexCoord AtPosition(Vector3 position)
        {
            float fq = (position.x * SQRT3 / 3f) - (position.z / 3f);
            float fr = position.z * 2f / 3f;
            return Round(fq, fr);
        }

        // Offset (column, row) coordinates, odd rows shifted right, as rectangles of hexes are laid out.
        public static HexCoord AtOffset(int x, int y)
        {
            return new HexCoord(x - ((y - (y & 1)) / 2), y);
        }

        // True when the offset coordinates lie within the rectangle the two corners span.
        public bool IsWithinRectangle(HexCoord a, HexCoord b)
        {
            int x = q + ((r - (r & 1)) / 2);
            int ax = a.q + ((a.r - (a.r & 1)) / 2);
            int bx = b.q + ((b.r - (b.r & 1)) / 2);
            return x >= Math.Min(ax, bx) && x <= Math.Max(ax, bx) && r >= Math.Min(a.r, b.r) && r <= Math.Max(a.r, b.r);
        }

        internal static HexCoord Round(float fq, float fr)
        {
            float fs = -fq - fr;
            int rq = Mathf.RoundToInt(fq);
            int rr = Mathf.RoundToInt(fr);
            int rs = Mathf.RoundToInt(fs);
            float dq = Math.Abs(rq - fq);
            float dr = Math.Abs(rr - fr);
            float ds = Math.Abs(rs - fs);
            if (dq > dr && dq > ds)
                rq = -rr - rs;
            else if (dr > ds)
                rr = -rq - rs;
            return new HexCoord(rq, rr);
        }

        public static HexCoord operator +(HexCoord a, HexCoord b)
        {
            return new HexCoord(a.q + b.q, a.r + b.r);
        }

        public static HexCoord operator -(HexCoord a, HexCoord b)
        {
            return new HexCoord(a.q - b.q, a.r - b.r);
        }

        public static bool operator ==(HexCoord a, HexCoord b)
        {
            return a.q == b.q && a.r == b.r;
        }

        public static bool operator !=(HexCoord a, HexCoord b)
        {
            return !(a == b);
        }

        public bool Equals(HexCoord other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is HexCoord other && this == other;
        }

        public override int GetHashCode()
        {
            return q * 397 ^ r;
        }

        public override string ToString()
        {
            return "(" + q + "," + r + ")";
        }
    }
}
