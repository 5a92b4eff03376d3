// Stand-in for the SkinnedMeshCombiner asset script: merges a character's skinned part meshes into one for drawing; nothing is drawn here, so the parts stay as they are.
using UnityEngine;

public class SkinnedMeshCombiner : MonoBehaviour
{
    public void CombineMeshes()
    {
    }
}
