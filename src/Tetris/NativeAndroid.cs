using UnityEngine;
using System;
using HeavyDutyInspector;
using I2.Loc;
using UnityEngine.UI;

namespace Tetris
{
    public class NativeAndroid : MonoSingleton<NativeAndroid>
    {
        public delegate void Callback(bool result);
        Callback _callback;
        /// <summary>
        /// Тип вы зова метода фейсбука
        /// </summary>
        private enum EMethodType
        {
            Empty = 0,
            Facebook = 1
        }
        EMethodType _methodType = EMethodType.Empty;

        private AndroidDialog _dialog;

        /// <summary>
        /// Целевое приложение, которое собираемся открыать в андройде
        /// </summary>
        private string _externalAppName;

        /// <summary>
        /// Адрес для перехода на страницу фейсбука
        /// </summary>
        private string _fbURL;

        [ComplexHeader("Диалоговое окно открыть фейсбук", Style.Line, Alignment.Center, ColorEnum.Green, ColorEnum.Green)]
        [Comment("Заголовок диалогового окна открытия фейсбука", CommentType.Info)]
        [SerializeField]
        private string _openFacebookTitle = "EMPTY";

        [Comment("Текст диалогового окна открытия фейсбука", CommentType.Info)]
        [SerializeField]
        private string _openFacebookMessage = "EMPTY";

        [ComplexHeader("Шаринг", Style.Line, Alignment.Center, ColorEnum.Green, ColorEnum.Green)]
        [Comment("Текс шарига", CommentType.Info)]
        [SerializeField]
        private string _locolizedKeyShareHiScore = "EMPTY";

        [Comment("Текс шарига нового скина", CommentType.Info)]
        [SerializeField]
        private string _locolizedKeyShareNewSkin = "EMPTY";

        /// <summary>
        /// Метод срабатывает на старте
        /// </summary>
        public override void Init()
        {
            base.Init();
			
            _openFacebookTitle = ScriptLocalization.Get(_openFacebookTitle);
            _openFacebookMessage = ScriptLocalization.Get(_openFacebookMessage);
            _locolizedKeyShareHiScore = ScriptLocalization.Get(_locolizedKeyShareHiScore);
            _locolizedKeyShareNewSkin = ScriptLocalization.Get(_locolizedKeyShareNewSkin);

            AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResultAction;
        }

        /// <summary>
        /// Метод срабатывает когда закрывается диалоговое окно сообщения
        /// </summary>
        /// <param name="result"></param>
        private void OnDialogClose(AndroidDialogResult result)
        {
            switch (result)
            {
                case AndroidDialogResult.YES:
                    OpenFacebook();
                    break;

                case AndroidDialogResult.NO:
                    Debug.Log("No button pressed");
                    break;

                default:
                    break;
            }

            _dialog.ActionComplete -= OnDialogClose;
        }

        /// <summary>
        /// Результат проверки установлено ли приложение; в обоих случаях открывается ссылка на фейсбук
        /// </summary>
        /// <param name="result">результат проверки</param>
        private void OnPackageCheckResultAction(AN_PackageCheckResult result)
        {
            if (result.IsSucceeded)
            {
                Application.OpenURL(_fbURL);
            }
            else
            {
                Application.OpenURL(_fbURL);
            }
        }

        /// <summary>
        /// Метод запускается из других классов для создания сообщения-запроса открытия фейсбука
        /// </summary>
        public void RequestOpenFacebook(Callback callback, string appName, string url)
        {
            _externalAppName = appName;
            _fbURL = url;
            _callback = callback;
            _methodType = EMethodType.Facebook;

            _dialog = AndroidDialog.Create(_openFacebookTitle, _openFacebookMessage);
            _dialog.ActionComplete += OnDialogClose;
        }

        /// <summary>
        /// Метод запускает проверку установлено ли приложение в андройде
        /// </summary>
        public void OpenFacebook()
        {
            AndroidNativeUtility.Instance.CheckIsPackageInstalled(_externalAppName);

            if (_callback != null)
            {
                _callback(true);
            }
        }

        /// <summary>
        /// Метод для шаринга
        /// </summary>
        /// <param name="shareTexture">Текстура которую хотим зашарить</param>
        public void ShareMedia(Texture2D shareTexture, bool hiScore)
        {
            string shareText = String.Format(hiScore ? _locolizedKeyShareHiScore : _locolizedKeyShareNewSkin, GUIController.Instance.Score, URLS.Instance.GOOGLE_PLAY);

            AndroidSocialGate.StartShareIntent("TURN", shareText, shareTexture);
        }

        /// <summary>
        /// Метод срабатывает при нажатии на кнопку открыть другие приложения, но на хоповской версии игры
        /// </summary>
        public void OpenOtherAppsHop()
        {
            AppstoreHandler.Instance.openAppInStore(URLS.Instance.OTHER_APP_GOOGLE_HOP, URLS.Instance.OTHER_APP_GOOGLE_HOP);
        }

        /// <summary>
        /// Метод срабатывает при нажатии на кнопку открыть другие приложения
        /// </summary>
        public void OpenOtherAppsTurn()
        {
            AppstoreHandler.Instance.openAppInStore(URLS.Instance.OTHER_APP_GOOGLE_TURN, URLS.Instance.OTHER_APP_GOOGLE_TURN);
        }

        public void RateApp()
        {
            AndroidNativeUtility.OpenAppRatingPage(URLS.Instance.GOOGLE_PLAY);
        }
        
        public void OpenMessage(string messageKey)
        {
            AndroidMessage.Create(string.Empty, I2.Loc.ScriptLocalization.Get(messageKey));
        }
    }
}
