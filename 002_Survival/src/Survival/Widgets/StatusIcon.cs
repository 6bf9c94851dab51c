/*
 * Status warning icon identified by an inspector-set uid that StatusGrid matches against statuses;
 * Set tints its sprite.
 */
using UnityEngine;

namespace Survival.Widgets
{
    [RequireComponent(typeof(UISprite))]
    public class StatusIcon : MonoBehaviour
    {
        [SerializeField]
        private UISprite _sprite;

        [SerializeField]
        private string _uid;

        public string Uid
        {
            get { return _uid; }
        }

        public void Set(Color color)
        {
            _sprite.color = color;
        }
    }
}
