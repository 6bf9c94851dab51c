/*
 * Minimal interactable component with no selection visuals: IsCustomizedSelect is false and Select
 * and Deselect do nothing. A pointer click raises OnPress with Path only while IsSelected is true.
 * Its Uid is the object's name.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using InteractableInterface.Interfaces;

namespace InteractableInterface.Test {
    public class InteractableComponentTest : MonoBehaviour, IInteractableComponent, IPointerClickHandler {
        public event Action<string> OnPress;

        public string ComponentUid { get => gameObject.name; }
        public string Path { get; set; }
        public bool IsCustomizedSelect { get => false; }
        public bool IsSelected { get; set; }
        
        public void Select() {
        }

        public void Deselect() {
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (!IsSelected) {
				return;
			}

            OnPress(Path);
        }
    }
}
