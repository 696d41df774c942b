/*
 * Exercises the small helper behaviours of the scenes, each added on its own bare object. Every
 * test adds the component to a fresh root and sets its fields directly or through Wire. Only then
 * does it call Scenes.Wake, so the component starts with its references in place. Time moves
 * either by FrameLoop.Step with a fixed delta or by Frames over a span, and results are read from
 * transforms, colours, events and the log.
 */
using System.Collections.Generic;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SceneHelperTests : EngineTest
    {
        /// <summary>
        /// Adds the component to a new root without starting it; callers set its fields and then
        /// call Scenes.Wake.
        /// </summary>
        private static T Awake<T>(string name) where T : MonoBehaviour
        {
            var root = Scenes.Root(name);
            var c = root.AddComponent<T>();
            return c;
        }

        /// <summary>
        /// The ±0.05 tolerance absorbs frame-time rounding in angles and positions.
        /// </summary>
        private static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.05f, expected + 0.05f);

        [Fact]
        public void RotatorsTurnOverTimeAtTheirSpeed()
        {
            var earth = Awake<RotateEarth>("Earth");
            var spinner = Awake<JustRotate>("Spinner");
            spinner.speed = 30f;
            Scenes.Wake(earth.gameObject);
            Scenes.Wake(spinner.gameObject);
            // Two half-second steps make one second of motion.
            FrameLoop.Step(0.5f);
            FrameLoop.Step(0.5f);
            // Euler angles wrap to 0 to 360, so 350 means the earth turned 10 degrees the negative
            // way in one second. The spinner turns 30 degrees in that second at speed 30.
            Near(350f, earth.transform.eulerAngles.z);
            Near(30f, spinner.transform.eulerAngles.z);

            // Clearing canRotate stops the spin, so a further second leaves the angle at 30.
            spinner.canRotate = false;
            FrameLoop.Step(1f);
            Near(30f, spinner.transform.eulerAngles.z);
        }

        [Fact]
        public void SlidersSetTheObjectsAngles()
        {
            var rotator = Awake<ObjectRotationWithSlider>("Model");
            rotator.xRotationSlider = Wire.Add<Slider>(rotator.gameObject, "X");
            rotator.yRotationSlider = Wire.Add<Slider>(rotator.gameObject, "Y");
            // A Slider's maxValue defaults to 1, so without raising it the values 30 and 45 would
            // be clamped.
            rotator.xRotationSlider.maxValue = rotator.yRotationSlider.maxValue = 360f;
            Scenes.Wake(rotator.gameObject);
            rotator.xRotationSlider.value = 30f;
            rotator.yRotationSlider.value = 45f;
            Frames(0.05f);
            Near(30f, rotator.transform.eulerAngles.x);
            Near(45f, rotator.transform.eulerAngles.y);
        }

        [Fact]
        public void PingPongMoverGoesOutToItsOffsetAndBackFromWhereItStood()
        {
            var mover = Awake<LocalPingPongMove>("Mover");
            // The start point is the position the mover has when it wakes, so it is set before
            // Wake.
            mover.transform.localPosition = new Vector3(1f, 0f, 0f);
            Scenes.Wake(mover.gameObject);
            // After one second it is at the far end, two units further in x and one up in y,
            // facing the other way at 180 degrees about y. After two seconds it is back where it
            // stood.
            FrameLoop.Step(1f);
            Near(3f, mover.transform.localPosition.x);
            Near(1f, mover.transform.localPosition.y);
            Near(180f, mover.transform.localEulerAngles.y);
            FrameLoop.Step(1f);
            Near(1f, mover.transform.localPosition.x);
        }

        [Fact]
        public void RiverPieceMovesAndWrapsFromTheLeftEdgeToTheRight()
        {
            var river = Awake<RiverTextureScrolls>("River");
            river.riverSpeed = 4f;
            // Moving left at 4 units per second, 0.2 s takes it from -9 to -9.8. The next 0.1 s
            // carries it past the left edge, where it jumps to the right side and keeps its
            // height.
            river.transform.position = new Vector3(-9f, 2f, 0f);
            Scenes.Wake(river.gameObject);
            Frames(0.2f);
            Near(-9.8f, river.transform.position.x);
            Frames(0.1f);
            Assert.True(river.transform.position.x > 9f);
            Near(2f, river.transform.position.y);
        }

        [Fact]
        public void ADragOutsideTheUiTurnsTheTargetsAboutY()
        {
            var events = Awake<UnityEngine.EventSystems.EventSystem>("EventSystem");
            Scenes.Wake(events.gameObject);
            var dragger = Awake<RotateOnDrags>("Dragger");
            var model = new GameObject("Model");
            dragger.m_TargetObjects = new List<GameObject>();
            dragger.SetTargetObjects(model.transform);
            Scenes.Wake(dragger.gameObject);

            // With the pointer over UI the drag is ignored, so the model stays at 0.
            events.pointerOverUI = true;
            Input.PressMouse();
            FrameLoop.Step(0.1f);
            Input.MoveMouse(new Vector2(20f, 0f));
            FrameLoop.Step(0.1f);
            Near(0f, model.transform.eulerAngles.y);
            Input.ReleaseMouse();
            FrameLoop.Step(0.1f);

            // Off the UI, a press at x = 20 dragged to x = 50 turns the model 30 degrees about y.
            // After release, further movement has no effect.
            events.pointerOverUI = false;
            Input.PressMouse();
            FrameLoop.Step(0.1f);
            Input.MoveMouse(new Vector2(50f, 0f));
            FrameLoop.Step(0.1f);
            Near(30f, model.transform.eulerAngles.y);
            Input.ReleaseMouse();
            FrameLoop.Step(0.1f);
            Input.MoveMouse(new Vector2(90f, 0f));
            FrameLoop.Step(0.1f);
            Near(30f, model.transform.eulerAngles.y);
        }

        [Fact]
        public void MirrorFollowsItsTargetOnTheChosenAxes()
        {
            var mirror = Awake<TransformMirror>("Mirror");
            mirror.target = new GameObject("Target").transform;
            // The mirror negates the target's x and y, adds the offset, and with mirrorZ off keeps
            // its own z: (-2 + 1, -3, 7).
            mirror.target.position = new Vector3(2f, 3f, 4f);
            mirror.mirrorZ = false;
            mirror.offset = new Vector3(1f, 0f, 0f);
            mirror.transform.position = new Vector3(0f, 0f, 7f);
            Scenes.Wake(mirror.gameObject);
            Frames(0.05f);
            Assert.Equal(new Vector3(-1f, -3f, 7f), mirror.transform.position);
        }

        [Fact]
        public void MatrixPublisherWritesItsRotationAndResetReturnsToTheStart()
        {
            var pub = Awake<GetGlobalMatrixLite>("Light");
            // A 90 degree turn about y gives a rotation matrix with m00 = cos 90° = 0, m02 = sin
            // 90° = 1 and m20 = -1, which the test reads back from the global shader matrix.
            pub.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var reset = pub.gameObject.AddComponent<ResetFor2DViews>();
            // startPos is set through Wire, so the reset target does not depend on where the
            // object stood when it woke.
            Wire.Set(reset, "startPos", new Vector3(1f, 2f, 3f));
            Scenes.Wake(pub.gameObject);
            Frames(0.05f);
            Matrix4x4 m = Shader.GetGlobalMatrix("_LightMatrix");
            Near(0f, m.m00);
            Near(1f, m.m02);
            Near(-1f, m.m20);

            pub.transform.position = new Vector3(9f, 9f, 9f);
            reset.ResetToStartPos();
            Assert.Equal(new Vector3(1f, 2f, 3f), pub.transform.position);
        }

        [Fact]
        public void TextToggleFadesTheTextInAndOutAndRecoloursItsIcon()
        {
            var toggle = Awake<ToggleTextVisibility>("BookIcon");
            var icon = toggle.gameObject.AddComponent<Image>();
            var button = Wire.Add<Button>(toggle.gameObject, "BookButton");
            toggle.textObject = Wire.Child(toggle.gameObject, "Text");
            Wire.Set(toggle, "bookButton", button);
            Wire.Set(toggle, "activeColor", Color.green);
            Wire.Set(toggle, "inactiveColor", Color.gray);
            Scenes.Wake(toggle.gameObject);
            // At start the text object is hidden and the icon shows the inactive colour.
            Frames(0.05f);
            var group = toggle.textObject.GetComponent<CanvasGroup>();
            Assert.False(toggle.textObject.activeSelf);
            Assert.Equal(Color.gray, icon.color);

            // The first click shows the text at once, fades it in within 0.3 s and turns the icon
            // to the active colour.
            button.onClick.Invoke();
            Assert.True(toggle.textObject.activeSelf);
            Frames(0.3f);
            Assert.Equal(1f, group.alpha);
            Assert.Equal(Color.green, icon.color);

            // The second click fades the text out. The object stays active mid-fade and is hidden
            // only once alpha reaches 0.
            button.onClick.Invoke();
            Frames(0.1f);
            Assert.True(toggle.textObject.activeSelf);
            Frames(0.2f);
            Assert.False(toggle.textObject.activeSelf);
            Assert.Equal(0f, group.alpha);
            Assert.Equal(Color.gray, icon.color);
        }

        [Fact]
        public void ReferenceToggleFollowsItsOwnEnabledStateAndRaisesItsEvents()
        {
            var toggle = Awake<ToggleObjectBasedOnReferences>("Toggle");
            var target = Wire.Child(null, "Target");
            target.SetActive(false);
            toggle.targetObject = target;
            var seen = new List<string>();
            toggle.onEnableEvent.AddListener(() => seen.Add("on"));
            toggle.onDisnableEvent.AddListener(() => seen.Add("off"));
            Scenes.Wake(toggle.gameObject);
            // Waking the enabled toggle activates its target and raises the enable event.
            // Disabling it hides the target and raises the other event, in that order.
            Assert.True(target.activeSelf);
            toggle.enabled = false;
            Assert.False(target.activeSelf);
            Assert.Equal(new[] { "on", "off" }, seen);
        }

        [Fact]
        public void ButtonArrayShowsThePressedButtonsObjectAndButtonEventsRun()
        {
            var array = Awake<ArrayButtonControllers>("Tabs");
            array.buttons = new[] { Wire.Add<Button>(array.gameObject, "A"), Wire.Add<Button>(array.gameObject, "B") };
            array._indexGameobjects = new[] { Wire.Child(array.gameObject, "PageA"), Wire.Child(array.gameObject, "PageB") };
            var invoker = array.buttons[1].gameObject.AddComponent<ButtonInvokeEvents>();
            Scenes.Wake(array.gameObject);
            Frames(0.05f);

            // The invoker on button B fires that button's click, which shows page B, hides page A
            // and makes B non-interactable. Clicking A reverses this and frees B.
            invoker.OnclickEventInvoke();
            Assert.False(array._indexGameobjects[0].activeSelf);
            Assert.True(array._indexGameobjects[1].activeSelf);
            Assert.False(array.buttons[1].interactable);
            array.buttons[0].onClick.Invoke();
            Assert.True(array._indexGameobjects[0].activeSelf);
            Assert.False(array._indexGameobjects[1].activeSelf);
            Assert.True(array.buttons[1].interactable);
        }

        [Fact]
        public void TypedNumbersRaiseTheFloatEventAndOtherTextIsLoggedOnly()
        {
            var controller = Awake<InputFieldDataChangeController>("Fields");
            var field = Wire.Add<TMP_InputField>(controller.gameObject, "Mass");
            var binding = new InputFieldDataChangeController.FieldBinding { field = field, onFloatChanged = new InputFieldDataChangeController.FloatEvent() };
            var values = new List<float>();
            binding.onFloatChanged.AddListener(values.Add);
            Wire.Set(controller, "inputFieldBindings", new[] { binding });
            Scenes.Wake(controller.gameObject);

            // Each text change fires the handler. A comma is accepted as the decimal separator,
            // and text that does not parse is only logged, not raised.
            field.text = "2.5";
            field.text = "1,5";
            field.text = "abc";
            Assert.Equal(new[] { 2.5f, 1.5f }, values);
            Assert.True(Logged("could not parse float from 'abc'"));
        }
    }
}
