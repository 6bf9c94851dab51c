using UnityEngine;

namespace Other {
    /// <summary>
    /// Scene component that plays interface sounds through its AudioSource.
    /// </summary>
    public class AudioPlayer : MonoBehaviour {
        [SerializeField]
        private AudioSource _source;

        public void Play(AudioClip clip) {
            _source.PlayOneShot(clip);
        }
    }
}
