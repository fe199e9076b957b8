/*
 * Shows an integer as text on the UILabel of its own object; Awake must have run before SetText.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Лейбл со счётчиком
    /// </summary>
    public class GUICounter : MonoBehaviour
    {
        private UILabel _label;

        private void Awake()
        {
            _label = GetComponent<UILabel>();
        }

        public void SetText(int value)
        {
            _label.text = value.ToString();
        }
    }
}
