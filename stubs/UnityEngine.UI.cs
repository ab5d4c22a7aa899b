// Stand-in for Unity's UI package (UnityEngine.UI, .Events, .EventSystems): only what the game's scripts
// call. Nothing is drawn; StandIn.Player routes presses to the pointer handlers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Selectable : MonoBehaviour {
        public bool interactable { get; set; } = true;

        // 自分か親の CanvasGroup が操作不可なら操作できない
        public bool IsInteractable() {
            // Unity also honours CanvasGroup.ignoreParentGroups, which this stub lacks, so every
            // group up to the root counts.
            for (Transform t = transform; t != null; t = t.parent) {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable) return false;
            }
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler {
        public UnityEvent onClick { get; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData) {
            if (gameObject.activeInHierarchy && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable {
        float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value {
            get => current;
            set {
                // The value is always clamped to 0..1; Unity's Slider clamps to its minValue and
                // maxValue, which this stub does not have.
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Graphic : MonoBehaviour {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic { }
    public class CanvasScaler : MonoBehaviour { }
    public class GraphicRaycaster : MonoBehaviour { }
}
