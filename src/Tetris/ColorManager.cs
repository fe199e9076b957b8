using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Цвета гуи: 0 и 1 - светлый и тёмный, 2 - фон ночи, 3 - поле днём
    /// </summary>
    public class ColorManager : MonoSingleton<ColorManager>
    {
        public Color[] _guiColors;
    }
}
