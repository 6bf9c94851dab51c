/*
 * Checks the Acme.Helpers extension methods against a simulated engine: tweens on widgets, panels
 * and anchors, click, press and change listeners, activate and deactivate calls that tolerate
 * destroyed objects, and components that save, load, stretch or drop widget anchors. Engine.Reset
 * runs in the constructor, and xUnit builds a new instance for each test, so objects and running
 * tweens from one test never reach the next. Time moves only when Engine.Run is called, so each
 * assertion about a tween's value depends on the seconds run just before it.
 */
using Acme.Helpers;
using DG.Tweening;
using Other;
using UnityEngine;
using Xunit;

namespace Tests.Acme
{
    public class HelpersTests
    {
        public HelpersTests()
        {
            Engine.Reset();
        }

        [Fact]
        public void WidgetTweensReachTheirEndValuesAndStopOnKill()
        {
            // Full red with alpha 1, so the first check can show that DoAlpha changes alpha alone.
            var widget = new GameObject("Widget").AddComponent<UISprite>();
            widget.color = new Color(1f, 0f, 0f, 1f);
            var panel = new GameObject("Panel").AddComponent<UIPanel>();
            var anchor = new GameObject("Anchor").AddComponent<UIAnchor>();

            // All three tweens last 0.5 s and 0.6 s is run, so each must rest exactly on its end
            // value.
            widget.DoAlpha(0.5f, 0.5f);
            panel.DoAlpha(0f, 0.5f);
            anchor.DoOffset(new Vector2(10f, 20f), 0.5f);
            Engine.Run(0.6f);
            // Red, green and blue stay at 1, 0, 0; only alpha reaches 0.5.
            Assert.Equal(new Color(1f, 0f, 0f, 0.5f), widget.color);
            Assert.Equal(0f, panel.alpha);
            Assert.Equal(new Vector2(10f, 20f), anchor.pixelOffset);

            // Half of a one-second tween from (1, 0, 0, 0.5) to white leaves green strictly
            // between 0 and 1. The exact value depends on easing, so only the range is checked.
            widget.DoColor(Color.white, 1f);
            Engine.Run(0.5f);
            var halfway = widget.color;
            Assert.True(halfway.g > 0f && halfway.g < 1f);
            // Another full second, enough to finish the tween, must leave the colour where it was,
            // so DOKill stops the tween in place rather than jumping to the end.
            widget.DOKill();
            Engine.Run(1f);
            Assert.Equal(halfway, widget.color);
        }

        [Fact]
        public void ListenersFireUntilUnlistened()
        {
            var go = new GameObject("Button");
            var clicks = 0;
            var value = 0;
            bool? pressed = null;
            // A click ends with the press released, so the press listener's last value is false.
            go.ListenClick(() => clicks++);
            go.ListenPress(p => pressed = p);
            UICamera.Click(go);
            Assert.Equal(1, clicks);
            Assert.False(pressed);

            // The valued overload replaces the earlier click listener: clicks stays at 1 while
            // value becomes 5.
            go.ListenClick(v => value = v, 5);
            UICamera.Click(go);
            Assert.Equal(1, clicks);
            Assert.Equal(5, value);

            go.UnlistenClick();
            go.UnlistenPress();
            // Reset to null so that any press event reaching a listener after UnlistenPress would
            // show.
            pressed = null;
            UICamera.Click(go);
            Assert.Null(pressed);

            var slider = new GameObject("Slider").AddComponent<UISlider>();
            var input = new GameObject("Input").AddComponent<UIInput>();
            var volume = -1f;
            var text = "";
            // The slider reports a float and the input a string whenever their value is set; after
            // UnlistenChange the later values 0.75 and "other" never arrive.
            slider.ListenChange(v => volume = v);
            input.ListenChange(v => text = v);
            slider.value = 0.25f;
            input.value = "name";
            Assert.Equal(0.25f, volume);
            Assert.Equal("name", text);
            slider.UnlistenChange();
            input.UnlistenChange();
            slider.value = 0.75f;
            input.value = "other";
            Assert.Equal(0.25f, volume);
            Assert.Equal("name", text);
        }

        [Fact]
        public void ActivateAndDeactivateSkipDestroyedObjects()
        {
            var widget = new GameObject("Widget").AddComponent<UISprite>();
            widget.Deactivate();
            Assert.False(widget.gameObject.activeSelf);
            widget.gameObject.Activate();
            Assert.True(widget.gameObject.activeSelf);

            // Both calls run on a destroyed object and must return without throwing. The final
            // check uses Unity's overloaded ==, which is true for a destroyed object.
            Object.Destroy(widget.gameObject);
            widget.Activate();
            widget.gameObject.Deactivate();
            Assert.True(widget == null);
        }

        [Fact]
        public void RectViewAndAnchorsFollowTheirRects()
        {
            var root = new GameObject("Root").AddComponent<UIRoot>();
            // The view's label shows its _rect sprite's width as text.
            var view = Placeholder.Create<RectView>("RectView", root.transform);
            var sprite = Inspector.Get<UISprite>(view, "_rect");
            Assert.Equal(sprite.width.ToString(), Inspector.Get<UILabel>(view, "_label").text);
            sprite.width = 120;
            // The width change is checked only after the object is turned off and on again, which
            // is when the label is rewritten to "120".
            view.gameObject.SetActive(false);
            view.gameObject.SetActive(true);
            Assert.Equal("120", Inspector.Get<UILabel>(view, "_label").text);

            var rect = new GameObject("Rect").AddComponent<UIWidget>();
            rect.transform.SetParent(root.transform, false);
            var anchors = rect.gameObject.AddComponent<SetupAnchors>();
            rect.leftAnchor.relative = 0.25f;
            rect.leftAnchor.absolute = 12;
            // Save records the left anchor (0.25, 12); the values are then overwritten, so Load
            // must bring them back. The loaded target is the root the widget is parented to,
            // though the test never set a target.
            anchors.Save();
            rect.leftAnchor.relative = 1f;
            rect.leftAnchor.absolute = 0;
            anchors.Load();
            Assert.Equal(0.25f, rect.leftAnchor.relative);
            Assert.Equal(12, rect.leftAnchor.absolute);
            Assert.Same(root.transform, rect.leftAnchor.target);

            var full = new GameObject("Full");
            full.transform.SetParent(root.transform, false);
            var stretched = full.AddComponent<UIWidget>();
            // FullscreenAnchor stretches the widget over its parent: targets point at the root,
            // right relative is 1 and bottom relative is 0.
            full.AddComponent<FullscreenAnchor>();
            Assert.Same(root.transform, stretched.topAnchor.target);
            Assert.Equal(1f, stretched.rightAnchor.relative);
            Assert.Equal(0f, stretched.bottomAnchor.relative);

            // DropAnchor clears the anchor targets that FullscreenAnchor set.
            full.AddComponent<DropAnchor>();
            Assert.Null(stretched.topAnchor.target);
            Assert.Null(stretched.leftAnchor.target);
        }
    }
}
