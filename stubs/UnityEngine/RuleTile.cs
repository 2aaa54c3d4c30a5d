// Stand-in for Unity's 2D rule tiles (UnityEngine): only the neighbour type that src/'s generic
// tiles override. Not the package's code.
namespace UnityEngine
{
    public class RuleTile : ScriptableObject
    {
        // A plain rule tile names no neighbour type of its own.
        public virtual System.Type m_NeighborType { get { return null; } }
    }

    public class HexagonalRuleTile : RuleTile { }
}
