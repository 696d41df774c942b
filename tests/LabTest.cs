/*
 * Gives lab tests a user's actions and checks by object name: typing into a field, clicking,
 * choosing a dropdown option, and reading plain text, TEXDraw text and positions. The Near helpers
 * compare within a tolerance instead of exactly.
 */
using TexDrawLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>What a person does on the labs' screens, and what they read off them.</summary>
    public abstract class LabTest : EngineTest
    {
        /// <summary>Clears the field and types the text key by key, then leaves it.</summary>
        protected static void Type(string field, string text)
        {
            var input = Find<TMP_InputField>(field);
            input.ActivateInputField();
            input.text = "";
            // Each appended character sets the text again, so handlers reacting to each change see
            // the text grow as under typing.
            foreach (char c in text) input.text += c;
            // Setting text does not send end-edit, so it is invoked by hand before the field is
            // left.
            input.onEndEdit.Invoke(input.text);
            input.DeactivateInputField();
        }

        protected static void Click(string button) => Find<Button>(button).onClick.Invoke();

        /// <summary>
        /// Setting the value runs the dropdown's change handlers as a selection would.
        /// </summary>
        protected static void Choose(string dropdown, int option) => Find<TMP_Dropdown>(dropdown).value = option;

        protected static string Text(string name) => Find<TMP_Text>(name).text;

        protected static string Tex(string name) => Find<TEXDraw>(name).text;

        protected static Vector3 At(string name) => Find<Transform>(name).position;

        /// <summary>
        /// Compares the distance between the points, by default under 0.01.
        /// </summary>
        protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
            Assert.True((expected - actual).magnitude < within, $"{actual} is not {expected}");

        protected static void Near(Color expected, Color actual) =>
            Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a) < 0.01f, $"{actual} is not {expected}");

        protected static void Near(float expected, float actual, float within = 0.01f) =>
            Assert.True(Mathf.Abs(expected - actual) < within, $"{actual} is not {expected}");
    }
}
