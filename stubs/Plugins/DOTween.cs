// Stand-in for DOTween (DG.Tweening): only Image.DOColor, tweening the colour over the frames.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>A running tween; Kill stops it where it is.</summary>
    public class Tweener
    {
        internal FrameworkRunner.Task task;

        public void Kill()
        {
            if (task != null) task.Kill();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Tweens the image's colour to endValue over duration seconds of game time.</summary>
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            return new Tweener
            {
                task = FrameworkRunner.Add(duration, t => target.color = Color.Lerp(from, endValue, t), () => target.color = endValue, target, false),
            };
        }
    }
}

namespace DG.Tweening.Core.Easing { }
namespace DG.Tweening.Plugins { }
namespace DG.Tweening.Plugins.Core.PathCore { }
