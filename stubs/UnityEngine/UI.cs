// Stand-in for Unity's events, UI module (Button, Text, Image) and scene management.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction mListeners;

        public void AddListener(UnityAction call)
        {
            mListeners += call;
        }

        public void Invoke()
        {
            if (mListeners != null)
                mListeners();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// The Image beside the button.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        /// <summary>
        /// The player's click, which the host passes on; a hidden or not interactable button ignores it.
        /// </summary>
        public void Click()
        {
            if (gameObject.activeInHierarchy && interactable)
                onClick.Invoke();
        }
    }

    public class Text : Component
    {
        public string text;
        public int fontSize;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
