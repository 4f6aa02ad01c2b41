using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// A dialogue: a child panel that scales in and out over a blocker that catches clicks around it.
    /// The component's own object stays as it is; enabling it opens the dialogue.
    public class DialoguePanel : MonoBehaviour
    {
        public GameObject panel;
        public GameObject blocker;
        public float tweenTime = 0.3f;

        protected virtual void OnEnable()
        {
            Button button = blocker ? blocker.GetComponent<Button>() : null;
            if (button)
                button.onClick.AddListener(OnBlockerClick);
            ShowPannel(true);
        }

        protected virtual void OnDisable()
        {
            Button button = blocker ? blocker.GetComponent<Button>() : null;
            if (button)
                button.onClick.RemoveListener(OnBlockerClick);
            ShowPannel(false, false);
        }

        /// A click outside the panel closes it.
        protected virtual void OnBlockerClick()
        {
            ShowPannel(false);
        }

        /// Shown: panel and blocker active, panel scale 1. Hidden: both inactive, panel scale 0.
        protected virtual void ShowPannel(bool show, bool use_tween = true)
        {
            Transform t = panel.transform;
            t.DOKill();
            if (blocker)
                blocker.SetActive(show);
            if (show && !panel.activeSelf)
            {
                t.localScale = Vector3.zero;
                panel.SetActive(true);
            }
            Vector3 scale = show ? Vector3.one : Vector3.zero;
            if (!use_tween)
            {
                t.localScale = scale;
                panel.SetActive(show);
                return;
            }
            Tween tween = t.DOScale(scale, tweenTime).SetEase(show ? Ease.OutBack : Ease.Linear);
            if (!show)
                tween.OnComplete(() => panel.SetActive(false));
        }
    }
}
