/*
 * Declares an empty class in the DentedPixel namespace with no members.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DentedPixel
{
    public class LeanDummy
    {
    }
}
