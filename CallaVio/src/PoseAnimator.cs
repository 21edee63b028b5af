using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blends the neutral face mesh (the MeshFilter on this object) with the pose meshes by their
/// weights, turns the eyes to lookTarget and plays the blink pose, the last of Poses, now and then.
/// </summary>
public class PoseAnimator : MonoBehaviour
{
    public Mesh[] Poses;
    public Vector3 lookTarget;
    public GameObject LEye;
    public GameObject REye;

    private Mesh face;
    private Vector3[] baseVertices;
    private Vector3[] baseNormals;
    private PoseInformation[] poses;
    private float[] weights;
    private bool dirty;
    private float blinkWait;
    private float blinkTime;

    /// <summary>
    /// Poses are set after AddComponent, so the deltas are taken here rather than in Awake.
    /// </summary>
    void Start()
    {
        face = GetComponent<MeshFilter>().mesh;
        baseVertices = face.vertices;
        baseNormals = face.normals;
        poses = new PoseInformation[Poses.Length];
        for (int i = 0; i < Poses.Length; i++) {
            poses[i] = GetPoseInformation(Poses[i]);
        }
        blinkWait = Random.Range(2f, 6f);
    }

    void LateUpdate()
    {
        Blink();
        if (dirty) {
            Blend();
        }
        LEye.transform.LookAt(lookTarget);
        REye.transform.LookAt(lookTarget);
    }

    /// <summary>
    /// Weight of one pose, 0 (neutral) to 1 (the full pose); the face is blended again on the
    /// next LateUpdate.
    /// </summary>
    public void SetWeight(int _pose, float _weight)
    {
        if (weights == null) {
            weights = new float[Poses.Length];
        }
        weights[_pose] = _weight;
        dirty = true;
    }

    /// <summary>
    /// The eyes close for 0.15 seconds every 2 to 6 seconds.
    /// </summary>
    void Blink()
    {
        if (blinkTime > 0f) {
            blinkTime -= Time.deltaTime;
            if (blinkTime <= 0f) {
                SetWeight(Poses.Length - 1, 0f);
                blinkWait = Random.Range(2f, 6f);
            }
            return;
        }
        blinkWait -= Time.deltaTime;
        if (blinkWait <= 0f) {
            SetWeight(Poses.Length - 1, 1f);
            blinkTime = 0.15f;
        }
    }

    void Blend()
    {
        Vector3[] vertices = (Vector3[])baseVertices.Clone();
        Vector3[] normals = (Vector3[])baseNormals.Clone();
        for (int i = 0; i < poses.Length; i++) {
            if (weights[i] == 0f) {
                continue;
            }
            foreach (DeltaInformation delta in poses[i].DeltaInformations) {
                vertices[delta.VertexIndex] += delta.VertexDelta * weights[i];
                normals[delta.VertexIndex] += delta.NormalDelta * weights[i];
            }
        }
        face.vertices = vertices;
        face.normals = normals;
        dirty = false;
    }

    /// <summary>
    /// Keeps only the vertices that the pose moves; the pose mesh has the neutral mesh's vertex
    /// order and count.
    /// </summary>
    PoseInformation GetPoseInformation(Mesh _pose)
    {
        Vector3[] vertices = _pose.vertices;
        Vector3[] normals = _pose.normals;
        List<DeltaInformation> deltas = new List<DeltaInformation>();
        for (int i = 0; i < baseVertices.Length; i++) {
            DeltaInformation delta = new DeltaInformation();
            delta.VertexIndex = i;
            delta.VertexDelta = vertices[i] - baseVertices[i];
            delta.NormalDelta = normals[i] - baseNormals[i];
            if (delta.VertexDelta != Vector3.zero || delta.NormalDelta != Vector3.zero) {
                deltas.Add(delta);
            }
        }
        PoseInformation info = new PoseInformation();
        info.DeltaInformations = deltas.ToArray();
        return info;
    }
}
