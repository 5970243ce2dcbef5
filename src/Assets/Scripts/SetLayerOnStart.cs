/*
 * On Start, calls SortByPosition(1) on this object's required ParticleSystemRenderer.
 */
using UnityEngine;

public class SetLayerOnStart : MonoBehaviour
{
    void Start()
    {
        GetComponent<ParticleSystemRenderer>().SortByPosition(1);
    }
}
