// Stand-in for the VectorGridForce grid effect: the force it would put on the water grid, and no grid.
using UnityEngine;

public class VectorGridForce : MonoBehaviour
{
    public float m_ForceScale;
    public float m_Radius;
}
