/*
 * Presses mud meshes in under the vehicle's tyres as it drives over them. Tyre transforms are
 * collected from collisions on layer 8. Every frame a short ray is cast down from each tyre, and
 * the mesh it hits has the vertices near the contact point moved along their averaged normal. A
 * deformed mesh is held in unappliedMesh until ApplyMeshCollider copies it into its MeshCollider.
 * That copy happens at the start of the next Update, or earlier if another tyre hits a mesh in the
 * same frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class MudDeform : MonoBehaviour
{
    public enum FallOff
    { Gauss, Linear, Needle }

    /// <summary>
    /// The mesh most recently deformed whose MeshCollider has not yet been given the new shape;
    /// ApplyMeshCollider always clears it.
    /// </summary>
    private MeshFilter unappliedMesh;
    public FallOff fallOff = FallOff.Gauss;
    /// <summary>
    /// Filled only by OnCollisionEnter, with no duplicates; an entry goes once its tyre is destroyed.
    /// </summary>
    private List<Transform> tires = new List<Transform>();
    public float radius = 1;
    /// <summary>
    /// Negative, so the scaled power pushes vertices against the averaged normal, into the surface;
    /// at 60 fps a centre vertex moves about -10/60 ≈ -0.17 times its falloff per frame.
    /// </summary>
    public float pull = -10;

    private float LinearFalloff(float distance, float inRadius)
    {
        // Returns 1 at the centre and falls to 0 at the radius; for example distance 0.5 with
        // radius 1 gives 0.5.
        return Mathf.Clamp01(1.0f - distance / inRadius);
    }
    private float GaussFalloff(float distance, float inRadius)
    {
        // A steep bell curve: distance 0 gives about 0.94 and distance equal to the radius gives
        // about 0.003.
        return Mathf.Clamp01(Mathf.Pow(360, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
    }
    private float NeedleFalloff(float distance, float inRadius)
    {
        // Returns 1 - (d/r)^2 without clamping; it stays within 0..1 only because DeformMesh skips
        // vertices beyond the radius. For example d 0.5 and r 1 gives 0.75.
        return -(distance * distance) / (inRadius * inRadius) + 1.0f;
    }

    /// <summary>
    /// Works in the mesh's local space, so position and inRadius must be local values. The first
    /// pass builds one shared push direction; the second pass moves every vertex inside the radius
    /// along that direction.
    /// </summary>
    private void DeformMesh(Mesh mesh, Vector3 position, float power, float inRadius)
    {
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        float sqrRadius = inRadius * inRadius;
        float distance, multiply;
        // Calculate average normal 
        Vector3 normal = Vector3.zero;
        for (int i = 0; i < vertices.Length; i++)
        {
            // Comparing squared distances rejects far vertices without a square root; the root is
            // taken only for vertices inside the radius.
            distance = (vertices[i] - position).sqrMagnitude;
            if (distance > sqrRadius)
            {
                continue;
            }
            distance = Mathf.Sqrt(distance);
            multiply = LinearFalloff(distance, inRadius);
            // The direction is always weighted by the linear falloff, whatever fallOff is set to.
            // If no vertex lies inside the radius the sum stays zero, its normalized form is zero,
            // and nothing moves.
            normal += multiply * normals[i];
        }
        normal = normal.normalized;
        // Deform vertices by the average normal
        for (int i = 0; i < vertices.Length; i++)
        {
            distance = (vertices[i] - position).sqrMagnitude;
            if (distance > sqrRadius)
            {
                continue;
            }
            distance = Mathf.Sqrt(distance);
            switch (fallOff)
            {
                case FallOff.Gauss:
                    multiply = GaussFalloff(distance, inRadius);
                    break;
                case FallOff.Needle:
                    multiply = NeedleFalloff(distance, inRadius);
                    break;
                default:
                    multiply = LinearFalloff(distance, inRadius);
                    break;
            }
            vertices[i] += normal * multiply * power;
        }
        mesh.vertices = vertices;
        // Normals are rebuilt so that the next call's averaged direction reflects the dented
        // shape.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    void Update()
    {
        // Pushes last frame's pending deformation into its collider before any new deformation
        // starts.
        ApplyMeshCollider();
        tires.RemoveAll(tire => !tire);
        for (int i = 0; i < tires.Count; i++)
        {
            var ray = new Ray(tires[i].position, Vector3.down);
            RaycastHit hit;
            // The ray is one unit long, so a tyre more than one unit above a surface deforms
            // nothing.
            if (Physics.Raycast(ray, out hit, 1))
            {
                var mesh = hit.collider.GetComponent<MeshFilter>();
                if (mesh)
                {
                    if (mesh != unappliedMesh)
                    {
                    }
                    // Flushes any mesh deformed by an earlier tyre in this frame before it is
                    // replaced as the pending mesh.
                    ApplyMeshCollider();
                    unappliedMesh = mesh;
                    // Get the contact point in local space so we can use it in the function
                    var localHit = mesh.transform.InverseTransformPoint(hit.point);
                    // Power is scaled by deltaTime, so the rate of sinking per second does not
                    // depend on frame rate.
                    DeformMesh(mesh.mesh, localHit, pull * Time.deltaTime, radius);
                }
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Hit");
        // Only objects on layer 8 count as tyres; the Contains check keeps a tyre from being added
        // twice.
        if (col.gameObject.layer == 8)
        {
            Debug.Log("Is right layer");
            if (!tires.Contains(col.transform))
            {
                tires.Add(col.transform);
                Debug.Log("Tire added");
            }
        }
    }

    /// <summary>
    /// Does nothing to the collider when there is no pending mesh or it has no MeshCollider, but it
    /// always clears the pending mesh.
    /// </summary>
    void ApplyMeshCollider()
    {
        if (unappliedMesh && unappliedMesh.GetComponent<MeshCollider>())
        {
            unappliedMesh.GetComponent<MeshCollider>().mesh = unappliedMesh.mesh;
        }
        unappliedMesh = null;

    }
}
