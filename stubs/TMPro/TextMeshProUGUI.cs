// Stand-in for TextMeshPro (not the library): a small own implementation written from the game's calls.
// A UI Graphic that keeps the text it is given (its colour is the Graphic's); nothing is rendered.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField]
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
