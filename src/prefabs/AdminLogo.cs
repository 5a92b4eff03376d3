/*
 * Component with no members, adding no behaviour of its own to its GameObject.
 */
using UnityEngine;

namespace prefabs
{
    public class AdminLogo : MonoBehaviour
    {
    }
}
