/*
 * Defines an isometric rule tile, which can be created from the Tiles asset menu, and a generic
 * form that reports T as its neighbor type.
 */
using System;

namespace UnityEngine
{
    [Serializable, CreateAssetMenu(fileName = "New Isometric Rule Tile", menuName = "Tiles/Isometric Rule Tile")]
    public class IsometricRuleTile : RuleTile {
    }

    public class IsometricRuleTile<T> : IsometricRuleTile
    {
        /// <summary>
        /// The property is sealed, so subclasses cannot replace T as the neighbor type.
        /// </summary>
        public sealed override System.Type m_NeighborType
        {
            get { return typeof(T); }
        }
    }
}
