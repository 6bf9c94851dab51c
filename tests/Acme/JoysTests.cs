/*
 * Drives the Stick and Touchpad controls through simulated presses, drags and frames and checks
 * the x and y values they send to their two listeners, then checks the curve that Axis applies to
 * a value. Every test starts from a reset engine with a camera placed 10 units back along Z. The
 * listeners write into the _x and _y fields, and most checks read those fields after an
 * Engine.Frame call.
 */
using Acme.Joys;
using UnityEngine;
using Xunit;

namespace Tests.Acme
{
    public class JoysTests
    {
        /// <summary>
        /// NaN until a listener writes it, so a listener that never fired cannot pass an equality
        /// check.
        /// </summary>
        private float _x = float.NaN;
        private float _y = float.NaN;

        public JoysTests()
        {
            Engine.Reset();
            new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        }

        [Fact]
        public void StickMovesWithinItsRadiusAndTweensBackWhenReleased()
        {
            var stick = new GameObject("Stick").AddComponent<Stick>();
            stick.Listen(x => _x = x, y => _y = y);
            Engine.Frame(0.02f);

            UICamera.Press(stick.gameObject, true);
            // A 40-unit drag right reports x = 0.5, which matches a radius of 80 (40 / 80); y
            // stays 0.
            UICamera.Drag(stick.gameObject, new Vector2(40f, 0f));
            Engine.Frame(0.02f);
            Assert.Equal(0.5f, _x, 3);
            Assert.Equal(0f, _y, 3);

            // The drag now totals (40, 120), about 126 units long and beyond the 80 radius, so the
            // knob is clamped to 80 and the reported vector to length 1.
            UICamera.Drag(stick.gameObject, new Vector2(0f, 120f));
            Engine.Frame(0.02f);
            Assert.Equal(80f, stick.transform.localPosition.magnitude, 2);
            Assert.Equal(1f, new Vector2(_x, _y).magnitude, 3);

            // On release x is 0 after a single frame, while the knob only returns to the centre
            // over the following second.
            UICamera.Press(stick.gameObject, false);
            Engine.Frame(0.02f);
            Assert.Equal(0f, _x);
            Engine.Run(1f);
            Assert.Equal(0f, stick.transform.localPosition.magnitude, 2);
        }

        [Fact]
        public void StopMoveOrADisableWhileHeldCentresTheStick()
        {
            var stick = new GameObject("Stick").AddComponent<Stick>();
            stick.Listen(x => _x = x, y => _y = y);
            Engine.Frame(0.02f);
            UICamera.Press(stick.gameObject, true);
            UICamera.Drag(stick.gameObject, new Vector2(-30f, 30f));
            Engine.Frame(0.02f);

            // StopMove centres the knob and zeroes both values at once, with no frame in between.
            stick.StopMove();

            Assert.Equal(Vector3.zero, stick.transform.localPosition);
            Assert.Equal(0f, _x);
            Assert.Equal(0f, _y);

            // Disabled while held: the release never reaches it, and it comes back released.
            UICamera.Press(stick.gameObject, true);
            UICamera.Drag(stick.gameObject, new Vector2(40f, 0f));
            Engine.Frame(0.02f);
            stick.enabled = false;
            UICamera.Press(stick.gameObject, false);
            stick.enabled = true;
            Engine.Frame(0.02f);
            Assert.Equal(0f, _x);
            Assert.Equal(Vector3.zero, stick.transform.localPosition);
        }

        [Fact]
        public void TouchpadReportsDeltasPerFrameTimesSensitivity()
        {
            var pad = new GameObject("Pad").AddComponent<Touchpad>();
            pad.Listen(x => _x = x, y => _y = y);
            UICamera.Press(pad.gameObject, true);
            // A (20, -10) drag in one frame reports (2, -1), a factor of 0.1. The next frame, with
            // no movement, reports 0, so values are per-frame deltas rather than positions.
            UICamera.Drag(pad.gameObject, new Vector2(20f, -10f));
            Engine.Frame(0.02f);
            Assert.Equal(2f, _x, 3);
            Assert.Equal(-1f, _y, 3);
            Engine.Frame(0.02f);
            Assert.Equal(0f, _x);

            UICamera.Press(pad.gameObject, false);
            var button = new GameObject("Button");
            // The press starts on another object; after OnActivityPresed the pad still follows
            // that drag, and 10 units give x = 3 rather than the 1 the earlier factor of 0.1 would
            // give.
            UICamera.Press(button, true);
            pad.OnActivityPresed(true, 3f);
            UICamera.Drag(button, new Vector2(10f, 0f));
            Engine.Frame(0.02f);
            Assert.Equal(3f, _x, 3);

            // After StopLook the same drag reports 0.
            pad.StopLook();
            UICamera.Drag(button, new Vector2(10f, 0f));
            Engine.Frame(0.02f);
            Assert.Equal(0f, _x);
        }

        [Fact]
        public void AxisPassesTheValueThroughItsCurveKeepingTheSign()
        {
            var player = new JoysPlayer();
            // With its default curve, the player's Pitch axis passes -0.5 through unchanged.
            player.Pitch.Set(-0.5f);
            Assert.Equal(-0.5f, player.Pitch.Value, 3);

            var axis = new Axis();
            // The curve runs through (0, 0), (0.5, 0.25) and (1, 1). Set(-0.5) takes curve(0.5) =
            // 0.25 and restores the sign, giving -0.25; +0.5 gives +0.25.
            Inspector.Set(axis, "_sensitivity", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.25f), new Keyframe(1f, 1f)));
            axis.Set(-0.5f);
            Assert.Equal(-0.25f, axis.Value, 3);
            axis.Set(0.5f);
            Assert.Equal(0.25f, axis.Value, 3);
        }
    }
}
