// The joysticks (job 19), each on the scripts alone.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : EngineTest
    {
        /// <summary>
        /// Builds a joystick at (200,200) with a 200 by 200 background and a handle inside it. The
        /// tests' numbers take half that width, 100, as the radius that pointer offsets are divided
        /// by.
        /// </summary>
        static T Stick<T>() where T : Joystick
        {
            T stick = Make<T>("Joystick");
            stick.transform.position = new Vector3(200, 200, 0);
            stick.background = (RectTransform)Make<Image>("Background", stick.transform).transform;
            stick.background.sizeDelta = new Vector2(200, 200);
            stick.handle = (RectTransform)Make<Image>("Handle", stick.background).transform;
            return stick;
        }

        /// <summary>
        /// Pressing at (250,200) is 50 right of the stick, and 50 over the radius of 100 gives 0.5.
        /// Dragging to (200,500) is 300 up, three radii, and the test expects it clamped to (0,1)
        /// with the handle at the rim. Releasing then zeroes both the input and the handle.
        /// </summary>
        [Fact]
        public void JoystickInputIsTheOffsetOverTheRadiusAtMostOneAndReleaseZeroesIt()
        {
            FixedJoystick stick = Stick<FixedJoystick>();
            // Runs the engine for a tenth of a second before any pointer event, so the stick has
            // been through its first frames.
            Frames(0.1f);
            PlayerLoop.PointerDown(stick.gameObject, new Vector2(250, 200));
            Assert.Equal(0.5f, stick.Horizontal, 3);
            Assert.Equal(new Vector2(50, 0), stick.handle.anchoredPosition);
            PlayerLoop.Drag(stick.gameObject, new Vector2(200, 500));
            Assert.Equal(new Vector2(0, 1), stick.input);
            Assert.Equal(new Vector2(0, 100), stick.handle.anchoredPosition);
            PlayerLoop.PointerUp(stick.gameObject, new Vector2(200, 500));
            Assert.Equal(Vector2.zero, stick.input);
            Assert.Equal(Vector2.zero, stick.handle.anchoredPosition);
        }

        /// <summary>
        /// The background starts hidden and jumps to the press point, 100 right. A drag to 350 is
        /// 50 from its centre, inside the radius, so it stays. A drag to 550 is 250 away, and the
        /// background is expected to slide to 250, leaving the pointer one radius (100) ahead with
        /// input (1,0).
        /// </summary>
        [Fact]
        public void DynamicJoystickFollowsAPullPastItsThreshold()
        {
            DynamicJoystick stick = Stick<DynamicJoystick>();
            Frames(0.1f);
            Assert.False(stick.background.gameObject.activeSelf);
            PlayerLoop.PointerDown(stick.gameObject, new Vector2(300, 200));
            Assert.True(stick.background.gameObject.activeSelf);
            Assert.Equal(new Vector2(100, 0), stick.background.anchoredPosition);
            PlayerLoop.Drag(stick.gameObject, new Vector2(350, 200));
            Assert.Equal(new Vector2(100, 0), stick.background.anchoredPosition);
            PlayerLoop.Drag(stick.gameObject, new Vector2(550, 200));
            Assert.Equal(new Vector2(250, 0), stick.background.anchoredPosition);
            Assert.Equal(new Vector2(1, 0), stick.input);
        }

        /// <summary>
        /// The press at (260,230) sits 60 right and 30 up of the stick, which is where the
        /// background is expected to show.
        /// </summary>
        [Fact]
        public void FloatingJoystickShowsWhereTouchedAndTheExampleBodyFollowsAVariableOne()
        {
            FloatingJoystick floating = Stick<FloatingJoystick>();
            Frames(0.1f);
            Assert.False(floating.background.gameObject.activeSelf);
            PlayerLoop.PointerDown(floating.gameObject, new Vector2(260, 230));
            Assert.Equal((true, new Vector2(60, 30)), (floating.background.gameObject.activeSelf, floating.background.anchoredPosition));
            PlayerLoop.PointerUp(floating.gameObject, new Vector2(260, 230));
            Assert.False(floating.background.gameObject.activeSelf);

            // The body is steered by a variable joystick. A press 100 straight up should, half a
            // second later, give a positive z velocity with no x, so the stick's vertical axis
            // drives z.
            JoystickPlayerExample example = Make<JoystickPlayerExample>();
            example.variableJoystick = Stick<VariableJoystick>();
            example.rb = example.gameObject.AddComponent<Rigidbody>();
            example.speed = 2;
            Frames(0.1f);
            PlayerLoop.PointerDown(example.variableJoystick.gameObject, new Vector2(200, 300));
            Frames(0.5f);
            Assert.True(example.rb.velocity.z > 0 && example.rb.velocity.x == 0);
        }
    }
}
