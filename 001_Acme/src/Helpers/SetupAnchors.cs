/*
 * Records the four NGUI anchor points of this object's UIRect and reapplies them at Start,
 * anchored to the parent transform. Save runs from the context menu and stores each anchor's
 * relative and absolute values in hidden serialized fields. Load writes them back, retargets every
 * anchor to the parent and makes the rect rebuild its anchors.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public class SetupAnchors : MonoBehaviour
    {

        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint top;

        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint bottom;
        
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint left;
        
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint right;

        private void Start()
        {
            Load();
        }

        [ContextMenu("Record Anchors")]
        public void Save()
        {
           UIRect rect = GetComponent<UIRect>();
            // Values go into new AnchorPoint objects, so the stored values don't change when the
            // rect's live anchors do. The anchor target is not stored.
            top = Duplicate(rect.topAnchor);
            bottom = Duplicate(rect.bottomAnchor);
            left = Duplicate(rect.leftAnchor);
            right = Duplicate(rect.rightAnchor);
            Debug.Log("Anchors have been recorded.");
        }

        [ContextMenu("Load Anchors")]
        public void Load()
        {
            UIRect rect = GetComponent<UIRect>();
            Set(rect.topAnchor, top);
            Set(rect.bottomAnchor, bottom);
            Set(rect.leftAnchor, left);
            Set(rect.rightAnchor, right);
            // ResetAnchors followed by UpdateAnchors makes the rect pick up the new targets and
            // recompute its position from them.
            rect.ResetAnchors();
            rect.UpdateAnchors();
        }

        private UIRect.AnchorPoint Duplicate(UIRect.AnchorPoint original)
        {
            return new UIRect.AnchorPoint {relative = original.relative, absolute = original.absolute};
        }

        private void Set(UIRect.AnchorPoint target, UIRect.AnchorPoint original)
        {
            // The target is always the parent, whatever it was when the anchors were saved.
            target.target = transform.parent;
            target.absolute = original.absolute;
            target.relative = original.relative;
        }
    }
}
