// The rules that the jobs rest on, each on the scripts alone: cooldowns, joysticks, Persian text.
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : EngineTest
    {
        static (Cooldown cooldown, GameObject locker, Text seconds, JoyButton use) CooldownWith(Cooldown.Actions mode)
        {
            Manager manager = Make<Manager>();
            manager.enabled = false;
            manager.uiInstance = Make<UIM>();
            manager.uiInstance.minimapBtn = new GameObject("MinimapButton");
            manager.uiInstance.minimapBtn.SetActive(false);
            manager.mainPlayerAction = Make<PlayerAction>();
            JoyButton use = manager.mainPlayerAction.useButton = Make<JoyButton>();
            Cooldown cooldown = Make<Cooldown>();
            cooldown.modes = mode;
            cooldown.locker = new[] { new GameObject("Locker") };
            cooldown.timerTxt = new[] { Make<Text>() };
            cooldown.buttons = new[] { Make<Button>() };
            return (cooldown, cooldown.locker[0], cooldown.timerTxt[0], use);
        }

        [Fact]
        public void KillCooldownShowsTheSecondsLeftThenUnlocks()
        {
            var (cooldown, locker, seconds, _) = CooldownWith(Cooldown.Actions.Kills);
            cooldown.SetColDown(3);
            Frames(0.5f);
            Assert.True(locker.activeSelf);
            Assert.Equal("2", seconds.text);
            Frames(3f);
            Assert.False(locker.activeSelf);
            Assert.False(cooldown.startTimer);
        }

        [Fact]
        public void SabotageCooldownLocksItsButtonsOnlyWhileTheMinimapButtonIsHidden()
        {
            var (cooldown, _, _, _) = CooldownWith(Cooldown.Actions.Sabotages);
            cooldown.SetColDown(2);
            Frames(0.5f);
            Assert.False(cooldown.buttons[0].interactable);
            Frames(2f);
            Assert.True(cooldown.buttons[0].interactable);

            Manager.Instance.uiInstance.minimapBtn.SetActive(true);
            cooldown.SetColDown(2);
            Frames(0.5f);
            Assert.True(cooldown.buttons[0].interactable);
        }

        static T Stick<T>() where T : Joystick
        {
            T stick = Make<T>("Joystick");
            stick.transform.position = new Vector3(200, 200, 0);
            stick.background = (RectTransform)Make<Image>("Background", stick.transform).transform;
            stick.background.sizeDelta = new Vector2(200, 200);
            stick.handle = (RectTransform)Make<Image>("Handle", stick.background).transform;
            return stick;
        }

        [Fact]
        public void JoystickInputIsTheOffsetOverTheRadiusAtMostOneAndReleaseZeroesIt()
        {
            FixedJoystick stick = Stick<FixedJoystick>();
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

            JoystickPlayerExample example = Make<JoystickPlayerExample>();
            example.variableJoystick = Stick<VariableJoystick>();
            example.rb = example.gameObject.AddComponent<Rigidbody>();
            example.speed = 2;
            Frames(0.1f);
            PlayerLoop.PointerDown(example.variableJoystick.gameObject, new Vector2(200, 300));
            Frames(0.5f);
            Assert.True(example.rb.velocity.z > 0 && example.rb.velocity.x == 0);
        }

        [Fact]
        public void PersianWordsAreJoinedAndTurnedRightToLeft()
        {
            Assert.Equal("\uFE8F\uFE8E\uFE98\uFB90", Fa.faConvert("کتاب"));
            Assert.Equal("\uFEE1\uFEFC\uFEB3", Fa.faConvertLine("سلام"));
            Assert.Equal("abc 12 \uFEE1\uFEFC\uFEB3", Fa.faConvertLine("سلام abc 12"));
            Assert.Equal("\uFEE1\uFEFC\uFEB3\n\uFE8F\uFE8E\uFE98\uFB90", Fa.faConvert("سلام\nکتاب"));
            Assert.True(Fa.isFarsi('پ'));
            Assert.False(Fa.isFarsi('p'));
        }
    }
}
