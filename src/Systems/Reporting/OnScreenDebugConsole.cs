/*
 * Singleton overlay that collects appended lines and, while enabled in the inspector, draws them
 * all as one large label at the top left of the screen on every GUI pass.
 */
using System.Text;
using Base;
using UnityEngine;

namespace Systems.Reporting
{
    public class OnScreenDebugConsole : GenericSingleton<OnScreenDebugConsole>
    {
        [SerializeField]
        private bool _isEnabled;

        private const int MaxMessagesCount = 8;
        private const int TextSize = 500;

        private string _text;
        private float _height;
        private StringBuilder _builder;

        private void OnEnable()
        {
            // On the first enable this runs before the builder exists, which is why ClearText
            // allows a null builder.
            ClearText();

            _builder ??= new StringBuilder();
            _builder.Clear();
        }

        private void OnGUI()
        {
            if (_isEnabled == false)
            {
                return;
            }

            _height = 4500;

            GUI.skin.textArea.fontSize = 2000;
            GUI.skin.label.fontSize = 50;

            GUI.Label(new Rect(0, 0, Screen.width, _height), _text);
        }

        /// <summary>
        /// The builder keeps every line appended since the last clear.
        /// </summary>
        public void AddText(string line)
        {
            // Throws if called before OnEnable has created the builder.
            _builder.AppendLine(line);
            _text = _builder.ToString();
        }

        public void ClearText()
        {
            _text = string.Empty;
            _builder?.Clear();
        }
    }
}
