// Job 31: colours, HSB both ways and between, the hue picker's messages (the palette is in the game scene).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ColourTests : EngineTest
    {
        [Fact]
        public void HsbConvertsBothWaysAndLerpsTheShortWayRoundTheHue()
        {
            // Red comes out as hue 0 with full saturation and brightness, and a colour built from
            // a Color must convert back to an equal Color.
            HSBColor red = HSBColor.FromColor(Color.red), teal = new HSBColor(new Color(0.4f, 1f, 0.84f, 1f));
            Assert.Equal((0f, 1f, 1f), (red.h, red.s, red.b));
            Assert.Equal(new Color(0.4f, 1f, 0.84f, 1f), teal.ToColor());
            // Hue is a fraction of the circle from 0 to 1, so 240/360 (about 0.667) gives pure
            // blue.
            Assert.Equal(Color.blue, HSBColor.ToColor(new HSBColor(240f / 360, 1, 1)));
            // Gray (0.5, 0.5, 0.5) has brightness 0.5 and, since its channels are equal, no
            // saturation.
            Assert.Equal(0.5f, HSBColor.FromColor(Color.gray).b, 3);
            Assert.Equal(0f, HSBColor.FromColor(Color.gray).s);

            // Going from 0.9 to 0.1 the short way crosses 0/1, so the halfway hue is near 0 or 1
            // rather than 0.5.
            HSBColor across = HSBColor.Lerp(new HSBColor(0.9f, 1, 1), new HSBColor(0.1f, 1, 1), 0.5f);
            Assert.True(across.h < 0.01f || across.h > 0.99f);
            // A black end carries no hue or saturation, so the result takes the other end's (0.6,
            // 1) while brightness still goes 0 to 1, giving 0.5.
            HSBColor fromBlack = HSBColor.Lerp(new HSBColor(0.3f, 0.2f, 0), new HSBColor(0.6f, 1, 1), 0.5f);
            Assert.Equal((0.6f, 1f, 0.5f), (fromBlack.h, fromBlack.s, fromBlack.b));
        }

        class Receiver : MonoBehaviour
        {
            /// <summary>
            /// Starts at -1 so the assertion fails if no hue ever arrives.
            /// </summary>
            public float hue = -1;
            /// <summary>
            /// Private, so only SendMessage reaches it.
            /// </summary>
            void SetHue(float h) { hue = h; }
        }

        [Fact]
        public void HuePickerTellsItsSiblingsAndTheReceiverShowsTheColourAsHex()
        {
            Receiver receiver = Make<Receiver>("Picker Parent");
            // The picker sits under the receiver's object, and a drag to x = 0.25 must reach
            // SetHue there as hue 0.25.
            ColorHuePicker picker = Make<ColorHuePicker>("Hue", receiver.transform);
            picker.SendMessage("OnDrag", new Vector3(0.25f, 0, 0));
            Assert.Equal(0.25f, receiver.hue);

            // The camera tagged MainCamera is made before the receiver, and the label is checked
            // after 0.1 s of frames as red in hex.
            Make<Camera>("Main Camera").tag = "MainCamera";
            ExampleColorReceiver shown = Make<ExampleColorReceiver>();
            shown.SendMessage("OnColorChange", new HSBColor(Color.red));
            Frames(0.1f);
            Assert.True(Printed("[label] #FF0000"));
        }

    }
}
