// Stand-in for Unity's UI package (UnityEngine.UI): the members that src/ calls, holding their values.
// Nothing is drawn; the host's "show" prints them.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>Kept between 0 and 1, the default minValue and maxValue.</summary>
        public float value
        {
            get => current;
            set => current = System.Math.Clamp(value, 0, 1);
        }
    }
}
