/*
 * Interactable component whose selection is shown by an animator. Select and Deselect set the
 * Animator's "Select" bool, and IsCustomizedSelect reports true. The Uid is the object's name, and
 * RequireComponent ensures the Animator fetched in Awake exists.
 */
using System;
using UnityEngine;
using InteractableInterface.Interfaces;

namespace InteractableInterface.Test {
    [RequireComponent(typeof(Animator))]
    public class InteractableComponentAnimatorTest : MonoBehaviour, IInteractableComponent {
        public event Action<string> OnPress;

        public string ComponentUid { get => gameObject.name; }
        public string Path { get; set; }
        public bool IsCustomizedSelect { get => true; }
        public bool IsSelected { get; set; }

        private Animator _animator;

        private void Awake () {
            _animator = GetComponent<Animator>();
        }
        
        public void Select() {
            _animator.SetBool("Select", true);
        }

        public void Deselect() {
            _animator.SetBool("Select", false);
        }
    }
}
