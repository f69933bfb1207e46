// Stand-in of the Unity engine (host): 2D physics — colliders, Physics2D queries (raycast, box cast, overlaps) and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's 2D physics queries by building world shapes from collider settings and
    /// transforms at the moment of each query. Box colliders become parallelograms and circle
    /// colliders become circles, tested with separating axes, where shapes that only touch do not
    /// count as overlapping. Raycast, BoxCast and the Overlap queries scan colliders in creation
    /// order and keep the nearest or the first hit. TriggerPass compares this step's overlapping
    /// pairs with the previous step's, keyed by the two collider ids, and sends enter and exit
    /// messages.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal virtual Shape2D WorldShape() => null;
    }

    /// A box of size, centred on offset, scaled and rotated with the transform.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override Shape2D WorldShape()
        {
            Affine m = transform.LocalToWorld();
            Vector3 c = m.Point(new Vector3(offset.x, offset.y, 0f));
            Vector3 u = m.Vector(new Vector3(size.x / 2f, 0f, 0f)), v = m.Vector(new Vector3(0f, size.y / 2f, 0f));
            return Shape2D.Box(c.x, c.y, u.x, u.y, v.x, v.y);
        }
    }

    /// A circle of radius (times the larger of the lossy x and y scales), centred on offset.
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape2D WorldShape()
        {
            Vector3 c = transform.TransformPointInternal(new Vector3(offset.x, offset.y, 0f));
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(c.x, c.y, radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;
        public Collider2D collider => hitCollider;
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Vector2 normal { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.hitCollider != null;
    }

    /// A convex world shape: a circle, or a parallelogram given by its corners (counter-clockwise).
    internal sealed class Shape2D
    {
        internal const double Tol = 1e-4;   // shapes must overlap by more than this (touching is not overlapping)
        public bool circle, degenerate;
        public double cx, cy, r;
        public double[] px, py, nx, ny;     // corners and outward edge normals
        public double minX, minY, maxX, maxY;

        public static Shape2D Circle(double x, double y, double r) => new Shape2D
        {
            circle = true, cx = x, cy = y, r = r, degenerate = !(r > 0),
            minX = x - r, maxX = x + r, minY = y - r, maxY = y + r,
        };

        /// A box with centre (x, y) and half-side vectors u and v.
        public static Shape2D Box(double x, double y, double ux, double uy, double vx, double vy)
        {
            double[] px = { x - ux - vx, x + ux - vx, x + ux + vx, x - ux + vx };
            double[] py = { y - uy - vy, y + uy - vy, y + uy + vy, y - uy + vy };
            return Polygon(x, y, px, py);
        }

        public static Shape2D Polygon(double x, double y, double[] px, double[] py)
        {
            int n = px.Length;
            double area = 0;
            for (int i = 0; i < n; i++) { int j = (i + 1) % n; area += px[i] * py[j] - px[j] * py[i]; }
            if (area < 0) { Array.Reverse(px); Array.Reverse(py); }
            var s = new Shape2D { cx = x, cy = y, px = px, py = py, nx = new double[n], ny = new double[n], degenerate = Math.Abs(area) < 1e-12 };
            s.minX = s.minY = double.MaxValue; s.maxX = s.maxY = double.MinValue;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double ex = px[j] - px[i], ey = py[j] - py[i], len = Math.Sqrt(ex * ex + ey * ey);
                if (len > 1e-12) { s.nx[i] = ey / len; s.ny[i] = -ex / len; }
                s.minX = Math.Min(s.minX, px[i]); s.maxX = Math.Max(s.maxX, px[i]);
                s.minY = Math.Min(s.minY, py[i]); s.maxY = Math.Max(s.maxY, py[i]);
            }
            return s;
        }

        /// A circle as a 24-sided polygon (for box casts).
        public Shape2D AsPolygon()
        {
            if (!circle) return this;
            const int n = 24;
            double[] px = new double[n], py = new double[n];
            for (int i = 0; i < n; i++) { double a = 2 * Math.PI * i / n; px[i] = cx + r * Math.Cos(a); py[i] = cy + r * Math.Sin(a); }
            return Polygon(cx, cy, px, py);
        }

        public void Project(double ax, double ay, out double min, out double max)
        {
            if (circle) { double c = cx * ax + cy * ay; min = c - r; max = c + r; return; }
            min = double.MaxValue; max = double.MinValue;
            for (int i = 0; i < px.Length; i++) { double d = px[i] * ax + py[i] * ay; if (d < min) min = d; if (d > max) max = d; }
        }

        static bool Separated(Shape2D a, Shape2D b, double ax, double ay)
        {
            if (ax == 0 && ay == 0) return false;
            a.Project(ax, ay, out double amin, out double amax);
            b.Project(ax, ay, out double bmin, out double bmax);
            return Math.Min(amax, bmax) - Math.Max(amin, bmin) <= Tol;
        }

        /// Separating-axis test; only a strict overlap (deeper than Tol) counts.
        public static bool Overlap(Shape2D a, Shape2D b)
        {
            if (a.degenerate || b.degenerate) return false;
            if (a.maxX <= b.minX + Tol || b.maxX <= a.minX + Tol || a.maxY <= b.minY + Tol || b.maxY <= a.minY + Tol) return false;
            if (a.circle && b.circle)
            {
                double dx = a.cx - b.cx, dy = a.cy - b.cy;
                return Math.Sqrt(dx * dx + dy * dy) < a.r + b.r - Tol;
            }
            if (a.circle) (a, b) = (b, a);
            for (int i = 0; i < a.nx.Length; i++) if (Separated(a, b, a.nx[i], a.ny[i])) return false;
            if (b.circle)
            {
                int k = 0; double best = double.MaxValue;
                for (int i = 0; i < a.px.Length; i++)
                {
                    double dx = b.cx - a.px[i], dy = b.cy - a.py[i], d = dx * dx + dy * dy;
                    if (d < best) { best = d; k = i; }
                }
                double len = Math.Sqrt(best);
                return len < 1e-12 || !Separated(a, b, (b.cx - a.px[k]) / len, (b.cy - a.py[k]) / len);
            }
            for (int i = 0; i < b.nx.Length; i++) if (Separated(a, b, b.nx[i], b.ny[i])) return false;
            return true;
        }

        /// Where a ray (unit direction) first meets the shape: t 0 when it starts inside.
        public bool Ray(double ox, double oy, double dx, double dy, out double t, out double hnx, out double hny)
        {
            t = 0; hnx = -dx; hny = -dy;
            if (degenerate) return false;
            if (circle)
            {
                double mx = ox - cx, my = oy - cy, b = mx * dx + my * dy, c = mx * mx + my * my - r * r;
                if (c < 0) return true;
                double disc = b * b - c;
                if (disc < 0) return false;
                t = -b - Math.Sqrt(disc);
                if (t < 0) return false;
                hnx = (ox + t * dx - cx) / r; hny = (oy + t * dy - cy) / r;
                return true;
            }
            double tE = double.NegativeInfinity, tL = double.PositiveInfinity;
            for (int i = 0; i < px.Length; i++)
            {
                double denom = nx[i] * dx + ny[i] * dy, num = nx[i] * (px[i] - ox) + ny[i] * (py[i] - oy);
                if (Math.Abs(denom) < 1e-12) { if (num < 0) return false; continue; }
                double ti = num / denom;
                if (denom < 0) { if (ti > tE) { tE = ti; hnx = nx[i]; hny = ny[i]; } }
                else if (ti < tL) tL = ti;
            }
            if (tE > tL - 1e-9 || tL < 0) return false;
            if (tE < 0) { t = 0; hnx = -dx; hny = -dy; } else t = tE;
            return true;
        }

        /// The point of the shape nearest to (x, y) (the point itself when inside).
        public void Closest(double x, double y, out double qx, out double qy)
        {
            if (circle)
            {
                double dx = x - cx, dy = y - cy, d = Math.Sqrt(dx * dx + dy * dy);
                if (d <= r || d < 1e-12) { qx = x; qy = y; } else { qx = cx + dx / d * r; qy = cy + dy / d * r; }
                return;
            }
            bool inside = true;
            for (int i = 0; i < px.Length; i++) if (nx[i] * (x - px[i]) + ny[i] * (y - py[i]) > 0) inside = false;
            qx = x; qy = y;
            if (inside) return;
            double best = double.MaxValue;
            for (int i = 0; i < px.Length; i++)
            {
                int j = (i + 1) % px.Length;
                double ex = px[j] - px[i], ey = py[j] - py[i], l2 = ex * ex + ey * ey;
                double s = l2 < 1e-18 ? 0 : Math.Clamp(((x - px[i]) * ex + (y - py[i]) * ey) / l2, 0, 1);
                double cxx = px[i] + s * ex, cyy = py[i] + s * ey, d = (x - cxx) * (x - cxx) + (y - cyy) * (y - cyy);
                if (d < best) { best = d; qx = cxx; qy = cyy; }
            }
        }
    }

    public static class Physics2D
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);   // every layer but Ignore Raycast

        /// Enabled colliders of active scene objects whose layer is in the mask, with their world shapes (creation order).
        static List<(Collider2D col, Shape2D shape)> Colliders(int layerMask)
        {
            var list = new List<(Collider2D, Shape2D)>();
            foreach (GameObject g in Engine.LiveObjects())
            {
                if ((layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is Collider2D col && col.enabledFlag && !col.destroyed)
                    {
                        Shape2D s = col.WorldShape();
                        if (s != null && !s.degenerate) list.Add((col, s));
                    }
            }
            return list;
        }

        static Shape2D QueryBox(Vector2 point, Vector2 size, float angle)
        {
            double a = angle * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
            double hx = size.x / 2.0, hy = size.y / 2.0;
            return Shape2D.Box(point.x, point.y, c * hx, s * hx, -s * hy, c * hy);
        }

        /// The nearest collider along the ray (triggers included); one the ray starts in is hit at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            double len = Math.Sqrt((double)direction.x * direction.x + (double)direction.y * direction.y);
            if (len < 1e-12) return hit;
            double dx = direction.x / len, dy = direction.y / len, best = double.MaxValue;
            foreach (var (col, shape) in Colliders(layerMask))
            {
                if (!shape.Ray(origin.x, origin.y, dx, dy, out double t, out double nx, out double ny) || t > distance || t >= best) continue;
                best = t;
                hit = new RaycastHit2D
                {
                    hitCollider = col, distance = (float)t,
                    point = new Vector2((float)(origin.x + dx * t), (float)(origin.y + dy * t)),
                    normal = new Vector2((float)nx, (float)ny),
                };
            }
            return hit;
        }

        /// Sweeps a box (angle in degrees) along direction and returns the first collider it meets.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            double len = Math.Sqrt((double)direction.x * direction.x + (double)direction.y * direction.y);
            double dx = len < 1e-12 ? 0 : direction.x / len, dy = len < 1e-12 ? 0 : direction.y / len;
            Shape2D a = QueryBox(origin, size, angle);
            if (a.degenerate) return hit;
            double best = double.MaxValue;
            foreach (var (col, shape) in Colliders(layerMask))
            {
                // A circle collider is swept here as a 24-sided polygon, so a box cast against it
                // can hit slightly earlier or later than Unity, which sweeps against the exact
                // circle.
                Shape2D b = shape.AsPolygon();
                if (!Sweep(a, b, dx, dy, distance, out double t) || t >= best) continue;
                best = t;
                b.Closest(origin.x + dx * t, origin.y + dy * t, out double qx, out double qy);
                // The normal is always the reverse of the cast direction, whereas Unity's BoxCast
                // reports the surface normal of the collider at the contact point.
                hit = new RaycastHit2D { hitCollider = col, distance = (float)t, point = new Vector2((float)qx, (float)qy), normal = new Vector2((float)-dx, (float)-dy) };
            }
            return hit;
        }

        /// Separating axes with a moving shape a (unit velocity d): the first t in [0, maxDist] at which they overlap.
        static bool Sweep(Shape2D a, Shape2D b, double dx, double dy, double maxDist, out double t)
        {
            double tEnter = double.NegativeInfinity, tExit = double.PositiveInfinity;
            t = 0;
            for (int k = 0; k < 2; k++)
            {
                Shape2D s = k == 0 ? a : b;
                for (int i = 0; i < s.nx.Length; i++)
                {
                    double ax = s.nx[i], ay = s.ny[i];
                    if (ax == 0 && ay == 0) continue;
                    a.Project(ax, ay, out double amin, out double amax);
                    b.Project(ax, ay, out double bmin, out double bmax);
                    double v = dx * ax + dy * ay;
                    double lo = bmin + Shape2D.Tol - amax, hi = bmax - Shape2D.Tol - amin;   // need lo < v t < hi
                    if (Math.Abs(v) < 1e-12) { if (lo >= 0 || hi <= 0) return false; continue; }
                    double t1 = lo / v, t2 = hi / v;
                    if (v < 0) (t1, t2) = (t2, t1);
                    tEnter = Math.Max(tEnter, t1);
                    tExit = Math.Min(tExit, t2);
                    if (tEnter >= tExit) return false;
                }
            }
            if (tExit <= 0 || tEnter > maxDist) return false;
            t = Math.Max(0, tEnter);
            return true;
        }

        static Collider2D First(Shape2D q, int layerMask)
        {
            if (q.degenerate) return null;
            foreach (var (col, shape) in Colliders(layerMask)) if (Shape2D.Overlap(q, shape)) return col;
            return null;
        }

        static Collider2D[] All(Shape2D q, int layerMask)
        {
            var list = new List<Collider2D>();
            if (!q.degenerate)
                foreach (var (col, shape) in Colliders(layerMask)) if (Shape2D.Overlap(q, shape)) list.Add(col);
            return list.ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            First(QueryBox(point, size, angle), layerMask);
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            All(QueryBox(point, size, angle), layerMask);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            All(Shape2D.Circle(point.x, point.y, radius), layerMask);

        // ---------- trigger messages ----------

        static List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();
        static HashSet<long> contactKeys = new HashSet<long>();

        internal static void ResetContacts() { contacts.Clear(); contactKeys.Clear(); }

        static long Key(Collider2D a, Collider2D b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

        /// One object is the other or one of its ancestors (a compound body in Unity: no triggers between them).
        static bool SameBody(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t != null; t = t.parentT) if (t.owner == (object)b) return true;
            for (Transform t = b.transform; t != null; t = t.parentT) if (t.owner == (object)a) return true;
            return false;
        }

        /// After each fixed step: OnTriggerEnter2D for pairs (one of them a trigger) that began to overlap,
        /// OnTriggerExit2D for pairs that parted or whose collider was disabled, deactivated or destroyed.
        internal static void TriggerPass()
        {
            // Any pair with at least one trigger counts, with no need for a Rigidbody2D, unlike
            // Unity, where one of the pair must have one. Only enter and exit messages are sent;
            // Unity also sends OnTriggerStay2D on each step while a pair keeps overlapping.
            List<(Collider2D col, Shape2D shape)> cols = Colliders(~0);
            var now = new List<(Collider2D, Collider2D)>();
            var nowKeys = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i].col, b = cols[j].col;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!Shape2D.Overlap(cols[i].shape, cols[j].shape) || SameBody(a.owner, b.owner)) continue;
                    now.Add((a, b));
                    nowKeys.Add(Key(a, b));
                }
            var exits = contacts.FindAll(p => !nowKeys.Contains(Key(p.a, p.b)));
            var enters = now.FindAll(p => !contactKeys.Contains(Key(p.Item1, p.Item2)));
            contacts = now;
            contactKeys = nowKeys;
            foreach (var (a, b) in exits) { Deliver(a, "OnTriggerExit2D", b); Deliver(b, "OnTriggerExit2D", a); }
            foreach (var (a, b) in enters) { Deliver(a, "OnTriggerEnter2D", b); Deliver(b, "OnTriggerEnter2D", a); }
        }

        /// To every script of the collider's object (disabled ones too, as in Unity), if the object is active.
        static void Deliver(Collider2D self, string message, Collider2D other)
        {
            GameObject g = self.owner;
            if (g.destroyed || g.prefab || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, message, other, true);
        }
    }
}
