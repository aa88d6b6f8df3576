// Stand-in for DOTween (DG.Tweening): only Image.DOColor, tweening the colour over the frames.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Tweens the image's colour to endValue over duration seconds of game time.</summary>
        public static void DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            FrameworkRunner.Add(duration, t => target.color = Color.Lerp(from, endValue, t), null, target, false);
        }
    }
}

namespace DG.Tweening.Core.Easing { }
namespace DG.Tweening.Plugins { }
namespace DG.Tweening.Plugins.Core.PathCore { }
