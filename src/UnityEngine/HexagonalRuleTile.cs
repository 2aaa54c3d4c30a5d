/*
 * Generic hexagonal rule tile whose neighbor type property returns T.
 */
namespace UnityEngine
{
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        public sealed override System.Type m_NeighborType
        {
            get { return typeof(T); }
        }
    }
}
