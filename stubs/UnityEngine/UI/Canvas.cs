// Stand-in for UnityEngine's Canvas.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
