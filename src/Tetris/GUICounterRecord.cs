using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Счётчик лучшего результата с отметкой рекорда
    /// </summary>
    public class GUICounterRecord : GUICounter
    {
        [SerializeField] private GameObject _recordSign;

        public void SetText(int value, bool isRecord)
        {
            SetText(value);
            _recordSign.SetActive(isRecord);
        }
    }
}
