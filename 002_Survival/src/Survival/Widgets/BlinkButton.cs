/*
 * Adds Animator triggers for blinking and switching off to a SimpleButton. The Animator is fetched
 * on first use by either method, so they can be called in any order.
 */
using UnityEngine;

namespace Survival.Widgets
{
    [RequireComponent(typeof(Animator))]
    public class BlinkButton : SimpleButton
    {
        private Animator _animator;

        [SerializeField] private UISprite _blink;
        
        private void Initialize()
        {
            _animator = GetComponent<Animator>();
        }
        
        public void Blink()
        {
            if(_animator == null)
                Initialize();
            
            _animator.SetTrigger("Blink");
        }
        
        public void Off()
        {
            if(_animator == null)
                Initialize();

            _animator.SetTrigger("Off");
        }
    }
}
