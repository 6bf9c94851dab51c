/*
 * Tutorial overlay that lifts UI widgets above the rest of the screen. DepthOfDrawing and
 * TutorialElement add a fixed depth offset to raise widgets and add its negative to lower them, so
 * raises and lowerings must come in pairs. TutorialView walks its serialized list of
 * TutorialElement steps in order. It decides in Awake whether the tutorial is due and subscribes
 * to TutorialStepDone. It activates one step at a time, advances when a step-done signal carries
 * the current step's uid, and reports each step's start and completion through the ad SDK.
 */
using System.Collections.Generic;
using Acme.Ad;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using UnityEngine;
using Statistics;
using Zenject;

namespace Tutorial
{
    /// <summary>
    /// Applies or removes the depth offset on this object's hierarchy according to the inspector
    /// flag Use, which is checked every frame.
    /// </summary>
    public class DepthOfDrawing : MonoBehaviour
    {
        [SerializeField] private bool Use;
        /// <summary>
        /// Tracks whether the offset is applied; Activate returns true and Deactivate false, so the
        /// assignment in Update keeps it in step.
        /// </summary>
        private bool active;

        private Transform[] _children;

        [SerializeField]
        private int _depthValue = 7000;

        public DepthOfDrawing()
        {
        }

        private void Start()
        {
            // Captured once, so the first pass in Activate and Deactivate covers only the
            // transforms present at Start.
            _children = GetComponentsInChildren<Transform>();
        }

        /// <summary>
        /// Acts only when Use changes: turning it on applies the offset once, turning it off
        /// removes it once, and frames with no change do nothing.
        /// </summary>
        private void Update()
        {
            if (Use && !active)
            {
                active = Activate();
            }

            else if (!Use && active)
            {
                active = Deactivate();
            }
        }

        public bool Activate()
        {
            // GetComponentsInChildren includes this transform, and SetChildDepth on the root
            // recurses, so every widget is offset twice, keeping their order. Deactivate repeats
            // exactly the same walk, so the two offsets cancel out.
            foreach (var child in _children)
            {
                AddDepth(_depthValue, child.transform);
            }
            SetChildDepth(_depthValue, transform);

            return true;
        }

        public bool Deactivate()
        {
  
            foreach (Transform child in _children)
            {
                AddDepth(-_depthValue, child.transform);
            }

            SetChildDepth(-_depthValue, transform);

            return false;
        }

        /// <summary>
        /// Depth-first walk: each parent is offset before its children, and recursion stops at
        /// leaves.
        /// </summary>
        private void SetChildDepth(int depth, Transform parent)
        {
            AddDepth(depth, parent);

            if( parent.childCount == 0)
                return;

            for (int i = 0; i < parent.childCount; i++)
            {
                SetChildDepth(depth , parent.GetChild(i));
            }
        }

        /// <summary>
        /// Only the first component found, in the order sprite, widget, label, receives the value,
        /// so one transform changes at most once per call; a transform with none of them is left
        /// alone.
        /// </summary>
        private void AddDepth(int value, Transform transform)
        {
            var sprite = transform.GetComponent<UISprite>();
            if ( sprite)
            {
                sprite.depth += value;
                return;
            }

            var widget = transform.GetComponent<UIWidget>();
            if (widget)
            {
                widget.depth += value;
                return;
            }

            var label = transform.GetComponent<UILabel>();
            if (label)
            {
                label.depth += value;
            }
        }
    }

    /// <summary>
    /// One tutorial step set up in the inspector: highlighted objects plus a description object,
    /// matched to TutorialStepDone signals by Uid.
    /// </summary>
    [System.Serializable]
    public class TutorialElement
    {
        [SerializeField] private string _uid;
        public GameObject[] _elementHighlight;

        [SerializeField] private GameObject _elementDescription;
        [SerializeField] private object _obj;

        private int _depthValue = 7000;

        public TutorialElement()
        {
        }

        public string Uid => _uid;

        /// <summary>
        /// Runs the given action immediately and ignores a null action; TutorialView uses it to
        /// swap highlight targets.
        /// </summary>
        public void Start(System.Action action)
        {
            action?.Invoke();
        }

        /// <summary>
        /// Each Activate must be followed by one Deactivate before the next Activate, because
        /// offsets add up: two Activate calls leave every widget 14000 higher than before.
        /// </summary>
        public void Activate()
        {
            foreach (GameObject element in _elementHighlight)
            {
                SetChildDepth(_depthValue, element.transform);
            }
            SetChildDepth( _depthValue, _elementDescription.transform);
            _elementDescription.SetActive(true);
        }

        public void Deactivate()
        {
            foreach (GameObject element in _elementHighlight)
            {
                SetChildDepth(-_depthValue, element.transform);
            }
            SetChildDepth(-_depthValue, _elementDescription.transform);
            _elementDescription.SetActive(false);
        }

        private void SetChildDepth(int depth, Transform parent)
        {
            AddDepth(depth, parent);

            if (parent.childCount == 0)
                return;

            for (int i = 0; i < parent.childCount; i++)
            {
                SetChildDepth(depth , parent.GetChild(i));
            }
        }

        private void AddDepth(int value, Transform transform)
        {
            var sprite = transform.GetComponent<UISprite>();
            if ( sprite)
            {
                sprite.depth += value;
                return;
            }

            var widget = transform.GetComponent<UIWidget>();
            if (widget)
            {
                widget.depth += value;
                return;
            }

            var label = transform.GetComponent<UILabel>();
            if (label)
            {
                label.depth += value;
                return;
            }
        }
    }
    [RequireComponent(typeof(UIWidget))]
    public class TutorialView : MonoBehaviour
    {
        [SerializeField] private TutorialElement[] _tutorial;
        [SerializeField] private BoxCollider2D _collider;
 
        /// <summary>
        /// Static, so every TutorialView shares one value; it is set in Awake and cleared when the
        /// last step finishes.
        /// </summary>
        public static bool IsStart { get; private set; }

        [Inject] private StatisticsManager _statistics;
        [Inject] private TutorialStepDone _stepDone;
        [Inject] private AdSdk _adSdk;

        private TutorialElement _currentElement;
        private int _currentIndex;
        private bool _listen;

        private void Awake()
        {
            // The tutorial is due only on a first launch, meaning a local launch count of at most
            // 1 and no global entry; a count of 2, or any global record, sets IsStart to false.
            if(_statistics.Get("player.gameLaunch") > 1 ||
                _statistics.GetGlobalEntry("player.gameLaunch") != null)
                IsStart = false;
            else
                IsStart = true;
        }

        private void Start()
        {
            // Steps 4 and 7 take their highlight from HUD panels found in the scene, so the
            // serialized list needs at least eight steps and both panels must exist when Start
            // runs.
            _tutorial[4].Start(() =>
            {
                _tutorial[4]._elementHighlight = new []{FindObjectOfType<HudQuestPanel>().gameObject};
            });
            _tutorial[7].Start(() =>
            {
                _tutorial[7]._elementHighlight = new []{FindObjectOfType<HudBeltPanel>().gameObject};
            });
        }

        public void Listen()
        {
            // Subscribes at most once, only when the tutorial is due and no step has been
            // completed yet.
            if (_listen ||  IsStart == false || _currentIndex != 0) 
                return;

            _stepDone.Listen(Next);
            _listen = true;
        }

        /// <summary>
        /// Called while a step is active, this only re-enables the collider, since the private
        /// overload returns when a current element is set.
        /// </summary>
        public void StartTutorial()
        {
            _collider.enabled = true;
            StartTutorial(_currentIndex);
        }

        private void Next(string uid)
        {
            // Signals for any other step are ignored, so steps complete strictly in list order.
            if (_currentElement.Uid != uid) return;

            _currentElement.Deactivate();
            Dictionary<string, string> msg = new Dictionary<string, string>(){{"name",  _currentElement.Uid}};
            _adSdk.Event("tutorial.event.complete", msg);
            // Must be cleared before advancing, or the private StartTutorial would find a current
            // element and return without starting the next step.
            _currentElement = null;

            StartTutorial(++_currentIndex);
        }

        private void StartTutorial(int index)
        {
            if (index < _tutorial.Length)
            {
                if (_currentElement != null) return;

                _currentElement = _tutorial[index];
                _currentElement.Activate();
                
                Dictionary<string, string> msg = new Dictionary<string, string>(){{"name",  _currentElement.Uid}};
                _adSdk.Event("tutorial.event.start", msg);
            }
            else
            {
                // Past the last step the tutorial ends: the flag drops, the collider turns off and
                // the step-done subscription is released.
                IsStart = false;
                _collider.enabled = false;
                _stepDone.Unlisten(Next);
            }
        }
    }
}
