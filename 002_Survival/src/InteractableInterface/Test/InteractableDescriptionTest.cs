/*
 * Interactable component that shows a simple description popup while selected. Select asks the
 * DescriptionManager singleton for the Simple description, fills it with fixed texts anchored to
 * this rect, links this object's ObjectDescriptionTest to the popup and shows it. Deselect hides
 * it, and clicks raise OnPress with Path only when the component is selected.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using InteractableInterface.Interfaces;
using InteractableDescription;
using InteractableDescription.Enums;
using InteractableDescription.Views;
using InteractableDescription.Test;

namespace InteractableInterface.Test {
    public class InteractableDescriptionTest : MonoBehaviour, IInteractableComponent, IPointerClickHandler {
        public event Action<string> OnPress;

        public string ComponentUid { get => gameObject.name; }
        public string Path { get; set; }
        public bool IsCustomizedSelect { get => true; }
        public bool IsSelected { get; set; }

        private ObjectDescriptionTest _objectDescription;
        private SimpleDescription _description;

        public void Select() {
            // Fetched on every Select; the cast throws if the Simple type returns another
            // description class. Deselect uses this field, so it needs a prior Select.
            _description = (SimpleDescription) DescriptionManager.Instance.GetDescriptionByType(DescriptionType.Simple);
            
            if (_objectDescription == null) {
                _objectDescription = GetComponent<ObjectDescriptionTest>();
            }

            _description.Init("WoooooooW", "You see THIS!!!", (RectTransform)transform, true);
            _objectDescription.Init((RectTransform)_description.transform);
            _description.gameObject.SetActive(true);
        }

        public void Deselect() {
            _description.gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (!IsSelected) {
				return;
			}

            OnPress(Path);
        }
    }
}
