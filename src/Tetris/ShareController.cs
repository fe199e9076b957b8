/*
 * Captures the screen into a texture and later hands it to the native share call.
 * ChangeTextureData has to run before OnShare, or a null texture is passed.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Шаринг: скриншот для шары и меню шаринга
    /// </summary>
    public class ShareController : MonoSingleton<ShareController>
    {
        [SerializeField] private GameObject _shareMenu;

        private Texture2D _texture;

        public void ChangeTextureData()
        {
            _texture = ScreenCapture.CaptureScreenshotAsTexture();
        }

        public void OnShare()
        {
            NativeAndroid.Instance.ShareMedia(_texture, true);
        }

        public void HideShareMenu()
        {
            _shareMenu.SetActive(false);
        }
    }
}
