// Stand-in for Unity's UI package (UnityEngine.UI): the two widgets the game writes to.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }
}
