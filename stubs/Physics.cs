// Stand-in for the Unity engine's physics, camera and navigation (UnityEngine): plain shapes that
// report overlaps as trigger and collision messages, a ground to stand on, gravity and rays. No
// physics engine is rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Collider : Behaviour {
    public bool isTrigger;
    public Vector3 center;
    internal Vector3 Center => transform.TransformPoint(center);
    internal virtual Vector3 Half => Vector3.zero;
    internal float Bottom => Center.y - Half.y;
  }

  public class SphereCollider : Collider {
    public float radius = 0.5f;
    internal override Vector3 Half {
      get {
        var s = transform.lossyScale;
        var r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        return new Vector3(r, r, r);
      }
    }
  }

  public class BoxCollider : Collider {
    public Vector3 size = Vector3.one;
    internal override Vector3 Half {
      get { var h = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)); }
    }
  }

  public class CharacterController : Collider {
    public float radius = 0.5f, height = 2;
    /// <summary>
    /// The controller is treated as a box here, while Unity shapes it as a capsule.
    /// </summary>
    internal override Vector3 Half => Vector3.Scale(new Vector3(radius, height / 2, radius), transform.lossyScale);

    /// <summary>Moves, standing on the ground below; where there is none, it falls.</summary>
    public void Move(Vector3 motion) {
      var before = Bottom;
      transform.position = transform.position + motion;
      var top = Physics.Ground(transform.position, before + 0.3f);
      if (Bottom < top) transform.position = transform.position + new Vector3(0, top - Bottom, 0);
    }
  }

  public enum ForceMode { Impulse }

  public class Rigidbody : Component {
    Vector3 velocity, spin;
    float before;
    /// <summary>
    /// The mode and mass are ignored: the force is added straight to the velocity, which matches
    /// Unity's Impulse only for a body of mass 1.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    /// <summary>
    /// The torque becomes a spin in degrees per second for transform.Rotate, with no inertia,
    /// unlike Unity's torque, which acts against the body's inertia.
    /// </summary>
    public void AddTorque(Vector3 torque) => spin = spin + torque;

    internal void Fall() {
      before = GetComponent<Collider>().Bottom;
      velocity = velocity + Vector3.up * (-9.81f * Time.fixedDeltaTime);
      transform.position = transform.position + velocity * Time.fixedDeltaTime;
      transform.Rotate(spin * Time.fixedDeltaTime);
    }

    internal void Land() {
      var c = GetComponent<Collider>();
      var top = Physics.Ground(transform.position, before + 0.01f);
      if (c.Bottom < top) {
        transform.position = transform.position + new Vector3(0, top - c.Bottom, 0);
        velocity = spin = Vector3.zero;
      }
    }
  }

  public class Collision {
    public Transform transform;
  }

  public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
  }

  public struct RaycastHit {
    public Transform transform;
  }

  public static class Physics {
    static List<BoxCollider> floors = new List<BoxCollider>();
    static HashSet<(int, int)> touching = new HashSet<(int, int)>();

    static List<Collider> Live() {
      var live = new List<Collider>();
      foreach (var g in Host.objects) if (g.activeInHierarchy) foreach (var c in g.components) if (c is Collider k && k.enabled) live.Add(k);
      return live;
    }

    /// <summary>The top of the highest solid box under the point that is not above below; -infinity where there is none.</summary>
    internal static float Ground(Vector3 at, float below) {
      var top = float.NegativeInfinity;
      foreach (var f in floors) {
        Vector3 c = f.Center, h = f.Half;
        if (!f.destroyed && Math.Abs(at.x - c.x) <= h.x && Math.Abs(at.z - c.z) <= h.z && c.y + h.y <= below) top = Math.Max(top, c.y + h.y);
      }
      return top;
    }

    // After each fixed step: bodies fall, pairs that start to overlap are told, bodies land.
    internal static void Step() {
      var live = Live();
      floors = live.OfType<BoxCollider>().Where(c => !c.isTrigger).ToList();
      var bodies = new List<Rigidbody>();
      foreach (var c in live) if (c.GetComponent<Rigidbody>() is Rigidbody b && !bodies.Contains(b)) bodies.Add(b);
      foreach (var b in bodies) b.Fall();
      int n = live.Count;
      var at = new Vector3[n];
      var half = new Vector3[n];
      for (int i = 0; i < n; i++) { at[i] = live[i].Center; half[i] = live[i].Half; }
      var order = Enumerable.Range(0, n).OrderBy(i => at[i].x - half[i].x).ToArray();
      var now = new HashSet<(int, int)>();
      var enter = new List<(Collider, Collider)>();
      for (int a = 0; a < n; a++) {
        int i = order[a];
        for (int b = a + 1; b < n && at[order[b]].x - half[order[b]].x <= at[i].x + half[i].x; b++) {
          int j = order[b];
          Collider p = live[i], q = live[j];
          if (!Overlap(p is SphereCollider, at[i], half[i], q is SphereCollider, at[j], half[j]) || p.transform.Within(q.transform) || q.transform.Within(p.transform)) continue;
          var key = p.id < q.id ? (p.id, q.id) : (q.id, p.id);
          now.Add(key);
          if (!touching.Contains(key)) enter.Add((p, q));
        }
      }
      touching = now;
      foreach (var (p, q) in enter) {
        // A trigger pair is told here even when neither side has a Rigidbody, whereas Unity sends
        // trigger messages only when one side has a Rigidbody or a CharacterController.
        if (p.isTrigger || q.isTrigger) {
          Host.Send(p.gameObject, "OnTriggerEnter", q, true);
          Host.Send(q.gameObject, "OnTriggerEnter", p, true);
        }
        else if (p.GetComponent<Rigidbody>() is not null || q.GetComponent<Rigidbody>() is not null) {
          Host.Send(p.gameObject, "OnCollisionEnter", new Collision { transform = q.transform }, true);
          Host.Send(q.gameObject, "OnCollisionEnter", new Collision { transform = p.transform }, true);
        }
      }
      foreach (var b in bodies) if (!b.destroyed) b.Land();
    }

    // Spheres by distance, boxes by their extents.
    static bool Overlap(bool ps, Vector3 pc, Vector3 ph, bool qs, Vector3 qc, Vector3 qh) {
      if (Math.Abs(pc.x - qc.x) > ph.x + qh.x || Math.Abs(pc.y - qc.y) > ph.y + qh.y || Math.Abs(pc.z - qc.z) > ph.z + qh.z) return false;
      if (ps && qs) return Vector3.Distance(pc, qc) <= ph.x + qh.x;
      if (ps) return Near(pc, ph.x, qc, qh);
      if (qs) return Near(qc, qh.x, pc, ph);
      return true;
    }

    static bool Near(Vector3 c, float r, Vector3 box, Vector3 h) {
      var closest = new Vector3(Math.Clamp(c.x, box.x - h.x, box.x + h.x), Math.Clamp(c.y, box.y - h.y, box.y + h.y), Math.Clamp(c.z, box.z - h.z, box.z + h.z));
      return Vector3.Distance(c, closest) <= r;
    }

    /// <summary>The nearest collider that the ray enters; one that holds the ray's origin is not hit.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit) {
      hit = default;
      var best = float.MaxValue;
      foreach (var c in Live()) {
        var t = Enter(ray, c);
        if (t > 0 && t < best) { best = t; hit.transform = c.transform; }
      }
      return best < float.MaxValue;
    }

    static float Enter(Ray r, Collider c) {
      var o = r.origin - c.Center;
      var h = c.Half;
      if (c is SphereCollider) {
        float b = Vector3.Dot(o, r.direction), k = Vector3.Dot(o, o) - h.x * h.x, disc = b * b - k;
        return k > 0 && disc >= 0 ? -b - MathF.Sqrt(disc) : -1;
      }
      float near = float.MinValue, far = float.MaxValue;
      float[] oo = { o.x, o.y, o.z }, dd = { r.direction.x, r.direction.y, r.direction.z }, hh = { h.x, h.y, h.z };
      for (int i = 0; i < 3; i++) {
        if (Math.Abs(dd[i]) < 1e-6f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
        float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
        near = Math.Max(near, Math.Min(t1, t2));
        far = Math.Min(far, Math.Max(t1, t2));
      }
      return near <= far ? near : -1;
    }
  }

  /// <summary>A plain perspective camera.</summary>
  public class Camera : Behaviour {
    public float fieldOfView = 60;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Ray ScreenPointToRay(Vector3 p) {
      float half = Screen.height / 2f, k = MathF.Tan(fieldOfView * MathF.PI / 360) / half;
      // The ray starts at the camera's position here, while Unity starts it on the near clipping
      // plane.
      return new Ray(transform.position, transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - half) * k, 1));
    }
  }

  /// <summary>Walks toward its destination on the ground, turning to face the way it goes.</summary>
  public class NavMeshAgent : Behaviour {
    public float speed = 3.5f;
    Vector3? destination;

    public bool SetDestination(Vector3 target) {
      destination = target;
      return true;
    }

    /// <summary>
    /// Moves in a straight line at full speed and turns at once, unlike Unity's agent, which
    /// follows a path with acceleration and a limited turning speed.
    /// </summary>
    void Update() {
      if (destination is not Vector3 d || speed <= 0) return;
      var p = transform.position;
      var way = new Vector3(d.x - p.x, 0, d.z - p.z);
      float step = speed * Time.deltaTime, left = way.magnitude;
      if (left < 1e-3f) return;
      var next = left <= step ? new Vector3(d.x, p.y, d.z) : p + way.normalized * step;
      if (float.IsNegativeInfinity(Physics.Ground(next, p.y + 0.5f))) return;
      transform.rotation = Quaternion.LookRotation(way);
      transform.position = next;
    }
  }
}
