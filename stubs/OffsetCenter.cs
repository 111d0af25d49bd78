// Stand-in for the VR camera SDK's off-centre component: it keeps the correction factor it is given.
using UnityEngine;

public class OffsetCenter : MonoBehaviour
{
    public float correctionFactor;

    public void setCorrectionFactor(float factor) => correctionFactor = factor;
}
