/*
 * Dents a mesh when something hits it, then springs each vertex back to its starting position with
 * damping and tints it by how far it has moved. Start copies the mesh vertices into an original
 * array and a working array. OnCollisionEnter calls ApplyDeformingForce once for each contact, and
 * that method only changes vertex velocities. Update then moves the vertices by those velocities
 * and rewrites the mesh and collider. Start must run before any collision or Update uses these
 * arrays.
 */
using UnityEngine;

public class MeshDeformer : MonoBehaviour
{
    public float HitForceMultiplier = 0.6f;
    public float ForceOffset = 0.1f;
    public float SpringForce;
    public float Dampening = 13.0f;

    public float PointForceCutoffDist = 0.55f;
    public float PointForceDropOffExponent = 55.0f;
    public float PlaneForceCutoffDist = 0.1f;

    public Color OriginalColor;
    public Color DeformedColor;
    public float FullDeformedColorDist = 0.35f;

    public MeshFilter MeshFilter;
    public MeshCollider MeshCollider;

    public AudioSource SoundAudioSource;
    public ImpactSound ImpactSound;

    private Mesh Mesh;
    private Vector3[] OriginalVertices, DeformedVertices;
    private Vector3[] VertexVelocities;

    void Start()
    {
        // Reading MeshFilter.mesh gives this object its own mesh instance, so rewriting its
        // vertices leaves other objects that share the mesh unchanged.
        Mesh = MeshFilter.mesh;

        OriginalVertices = Mesh.vertices;
        VertexVelocities = new Vector3[OriginalVertices.Length];

        // The working copy starts equal to the original, so every offset and velocity starts at
        // zero.
        DeformedVertices = new Vector3[OriginalVertices.Length];
        for (int i = 0; i < OriginalVertices.Length; i++)
            DeformedVertices[i] = OriginalVertices[i];
    }

    private void Update()
    {
        Color[] colors = new Color[DeformedVertices.Length];
        for (int i = 0; i < DeformedVertices.Length; i++)
        {
            Vector3 velocity = VertexVelocities[i];
            // Only the x scale is applied, so this offset is in world units only when the scale is
            // uniform.
            Vector3 posOffset = (DeformedVertices[i] - OriginalVertices[i])
                * transform.localScale.x;

            // Color increments based on how new pos is different from OriginalVertices
            float dist = posOffset.magnitude / FullDeformedColorDist;
            // Lerp clamps dist to the range 0 to 1, so with the default 0.35 an offset of 0.175
            // gives a colour halfway between the two, and 0.35 or more gives DeformedColor.
            colors[i] = Color.Lerp(OriginalColor, DeformedColor, dist);

            // This spring pulls the vertex back toward its original position, so with SpringForce
            // at 0 the dents stay.
            velocity -= posOffset * SpringForce * Time.deltaTime;
            // With Dampening 13 at 60 frames per second, velocity keeps about 78% of itself each
            // frame.
            velocity *= 1f - Dampening * Time.deltaTime;
            VertexVelocities[i] = velocity;
            DeformedVertices[i] += velocity * Time.deltaTime;
        }

        Mesh.colors = colors;
        Mesh.vertices = DeformedVertices;
        Mesh.RecalculateNormals();
        Mesh.RecalculateBounds();

        // Clearing sharedMesh before setting it again makes the collider rebuild from the changed
        // vertices.
        MeshCollider.sharedMesh = null;
        MeshCollider.sharedMesh = Mesh;
    }

    public void ApplyDeformingForce(Vector3 point, Vector3 dir, float force)
    {
        for (int i = 0; i < DeformedVertices.Length; i++)
        {
            Vector3 pointVector = (DeformedVertices[i] - point) * transform.localScale.x;

            Plane contactPlane = new Plane(dir, point);

            // Vertices near the contact point are pushed straight away from it, and vertices
            // further away that lie close to the contact plane are pushed along dir.
            if (pointVector.magnitude < PointForceCutoffDist)
            {
                // With an exponent of 55, any squared distance below 1 gives a power near zero, so
                // dropOff stays near 1 and the vertex gets almost the full force.
                float dropOff = 1f + Mathf.Pow(pointVector.sqrMagnitude,
                    PointForceDropOffExponent);
                Vector3 effectDir = pointVector.normalized;
                float power = (force / dropOff) * Time.deltaTime;
                VertexVelocities[i] += effectDir * power;
            }
            else if (Mathf.Abs(contactPlane.GetDistanceToPoint(
                DeformedVertices[i])) < PlaneForceCutoffDist)
            {
                float dropOff = 1f + Mathf.Pow(pointVector.sqrMagnitude,
                    PointForceDropOffExponent);
                float power = (force / dropOff) * Time.deltaTime;
                VertexVelocities[i] += dir * power;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] points = new ContactPoint[collision.contactCount];
        collision.GetContacts(points);

        foreach(var contactPoint in points)
        {
            // The contact is moved ForceOffset back against the normal, then changed into local
            // space to match the vertices.
            Vector3 point = transform.InverseTransformPoint(contactPoint.point - contactPoint.normal * ForceOffset);
            Vector3 dir = transform.InverseTransformDirection(contactPoint.normal);

            // Impulses of 0.5 or less leave the mesh unchanged.
            if (collision.impulse.magnitude > 0.5f)
                ApplyDeformingForce(point, dir, collision.impulse.magnitude * HitForceMultiplier);
        }

        if(ImpactSound != null && ImpactSound.Sound != null)
        {
            if (collision.impulse.magnitude > ImpactSound.ImpactThreshold)
            {
                // Volume rises from 0 at ImpactThreshold to 1 at ImpactThreshold plus ImpactRange,
                // so a threshold of 2, a range of 4 and an impulse of 4 give 0.5.
                float vol = Mathf.Clamp01((collision.impulse.magnitude - ImpactSound.ImpactThreshold) / ImpactSound.ImpactRange);
                SoundAudioSource.volume = vol;

                SoundAudioSource.clip = ImpactSound.Sound;
                SoundAudioSource.Play();
            }
        }
    }
}
