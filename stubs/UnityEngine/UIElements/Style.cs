// Stand-in for UnityEngine.UIElements' inline style and transform (Unity's UI Toolkit): the values
// the scripts set are kept; nothing is laid out or drawn.
namespace UnityEngine.UIElements
{
    public enum Visibility
    {
        Visible,
        Hidden
    }

    public struct StyleEnum<T> where T : struct, System.IConvertible
    {
        public T value { get; set; }

        public StyleEnum(T v)
        {
            value = v;
        }

        public static implicit operator StyleEnum<T>(T v) => new StyleEnum<T>(v);
    }

    public struct StyleColor
    {
        public Color value { get; set; }

        public StyleColor(Color v)
        {
            value = v;
        }

        public static implicit operator StyleColor(Color v) => new StyleColor(v);
    }

    public struct Background
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>
    /// Unity's StyleBackground also takes other image types and a style keyword; here only a Sprite
    /// can be given.
    /// </summary>
    public struct StyleBackground
    {
        public Background value { get; set; }

        public StyleBackground(Sprite v)
        {
            value = new Background { sprite = v };
        }
    }

    /// <summary>
    /// Only three style properties exist here; Unity's IStyle has many more.
    /// </summary>
    public interface IStyle
    {
        StyleEnum<Visibility> visibility { get; set; }

        StyleBackground backgroundImage { get; set; }

        StyleColor unityBackgroundImageTintColor { get; set; }
    }

    public interface ITransform
    {
        Vector3 scale { get; set; }
    }

    internal sealed class InlineStyle : IStyle
    {
        public StyleEnum<Visibility> visibility { get; set; }

        public StyleBackground backgroundImage { get; set; }

        public StyleColor unityBackgroundImageTintColor { get; set; } = Color.white;
    }

    internal sealed class ElementTransform : ITransform
    {
        public Vector3 scale { get; set; } = Vector3.one;
    }
}
