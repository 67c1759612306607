// Stand-in for TextMeshPro's UI text: it keeps its text, which the start prints.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
