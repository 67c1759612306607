// Stand-in for the DOTween tween library's inspector components: a DOTweenAnimation runs for its
// duration and then fires its onComplete; nothing is animated.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 0.3f;
        public UnityEvent onComplete = new UnityEvent();
        float elapsed;
        /// <summary>1 playing forward, -1 backward, 0 still.</summary>
        int direction;

        public void DOPlay()
        {
            direction = 1;
            elapsed = 0;
        }

        /// <summary>Back to the start; onComplete fires only at the forward end.</summary>
        public void DOPlayBackwards()
        {
            direction = -1;
            elapsed = 0;
        }

        void Update()
        {
            if (direction == 0)
                return;
            elapsed += Time.deltaTime;
            if (elapsed < duration)
                return;
            bool forward = direction == 1;
            direction = 0;
            if (forward)
                onComplete.Invoke();
        }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public int restarts;

        public void DORestart() { restarts++; }
    }
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>GameOverPanel imports this namespace and uses nothing in it.</summary>
    internal static class NamespaceMarker { }
}
