// Stand-in for the Cinemachine package: a virtual camera with a lens, a follow target (kept on
// its x, y each frame by PlayerLoop), a framing transposer and a 2D confiner. Host side:
// AddCinemachineComponent. Written from what src/ calls; not the package's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineComponentBase { }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f, m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
        public Transform m_Follow;
        readonly List<CinemachineComponentBase> pipeline = new List<CinemachineComponentBase>();

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return pipeline.OfType<T>().FirstOrDefault(); }

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            T component = new T();
            pipeline.Add(component);
            return component;
        }
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
    }
}
