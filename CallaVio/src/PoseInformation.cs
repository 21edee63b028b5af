/*
 * Per-vertex position and normal offsets, grouped into arrays forming one pose.
 */
using UnityEngine;

public class DeltaInformation
{
    public int VertexIndex;
    public Vector3 VertexDelta;
    public Vector3 NormalDelta;
}

public class PoseInformation
{
    public DeltaInformation[] DeltaInformations;
}
