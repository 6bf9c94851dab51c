/*
 * SimpleButton that switches its UISprite between two sprite names stored on the component and
 * hidden from the inspector; SetSpriteActive and SetSpriteDeactive choose which name is shown.
 */
using UnityEngine;

namespace Survival.Widgets
{
    public class SimpleInteractableButton : SimpleButton
    {
        [HideInInspector]
		[SerializeField]
		private UIAtlas mAtlas;
		[HideInInspector]
        [SerializeField]
        private string mDeactiveSpriteName;
		[HideInInspector]
        [SerializeField]
        private string mActiveSpriteName;

        [SerializeField]
        private UISprite _uiSprite;

        public void SetSpriteActive()
        {
            _uiSprite.spriteName = mActiveSpriteName;
        }

        public void SetSpriteDeactive()
        {
            _uiSprite.spriteName = mDeactiveSpriteName;
        }
    }
}
