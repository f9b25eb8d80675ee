// Stand-in for TextMesh Pro's text (TMPro), not the package: a text and nothing else.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
