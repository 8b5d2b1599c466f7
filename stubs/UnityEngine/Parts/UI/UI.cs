// Stand-in for UnityEngine.UI: Graphic, Text, Image, RawImage, Selectable and Button (no drawing).
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        [SerializeField] Image targetImage;

        // The Image it tints; the one on its own object unless set.
        public Image image
        {
            get
            {
                if (targetImage == null) targetImage = GetComponent<Image>();
                return targetImage;
            }
            set => targetImage = value;
        }

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Unlike Unity's Button, the pointer button is not checked, and a parent CanvasGroup
        /// cannot block the click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }
}
