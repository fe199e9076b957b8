/*
 * Holds the iOS-side localized texts for a dialog offering to open Facebook and for the high-score
 * and new-skin share messages, as a MonoSingleton. Init turns each serialized localization key
 * into its translated text. onDialogClose handles the close of _dialog, where both YES and NO do
 * nothing beyond detaching the handler, and the two application-state handlers only write log
 * lines.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using SA.Common.Pattern;
using HeavyDutyInspector;

namespace Tetris
{
    public class NativeIOS : MonoSingleton<NativeIOS>
    {
        #region Fields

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
        private EMethodType _methodType = EMethodType.Empty;

        /// <summary>
        /// Диалоговое окно
        /// </summary>
        private IOSDialog _dialog;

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

        #endregion

        /// <summary>
        /// Метод срабатывает на старте
        /// </summary>
        public override void Init()
        {
            // Each string field starts as a localization key and is overwritten with its
            // translation, so after Init the fields hold display text; a second Init would look up
            // the translated text as a key.
            base.Init ();

            //Перевод диалогового окна
            _openFacebookTitle = ScriptLocalization.Get(_openFacebookTitle);
            _openFacebookMessage = ScriptLocalization.Get(_openFacebookMessage);
            _locolizedKeyShareHiScore = ScriptLocalization.Get(_locolizedKeyShareHiScore);
            _locolizedKeyShareNewSkin = ScriptLocalization.Get(_locolizedKeyShareNewSkin);
        }

        /// <summary>
        /// Метод срабатывает когда закрывается диалоговое окно сообщения
        /// </summary>
        /// <param name="result"></param>
        private void onDialogClose(IOSDialogResult result)
        {
            switch (result)
            {
                case IOSDialogResult.YES:
                    break;
                case IOSDialogResult.NO:
                    break;
            }
            // The handler detaches itself from _dialog on every result, so one dialog reports to
            // it at most once.
            _dialog.OnComplete -= onDialogClose;
        }

        /// <summary>
        /// Метод срабатывает когда игра переходит в фоновый режим
        /// </summary>
        private void HandleOnApplicationDidEnterBackground()
        {
            // Only logs; no game state is saved or paused here.
            Debug.Log("ATENTION!!! Game in background");
        }

        /// <summary>
        /// Метод срабатывает когда игра переходит в разворачиваешься в фоновом рижиме
        /// </summary>
        private void HandleOnApplicationDidBecomeActive()
        {
            Debug.Log("ATENTION!!! Game nn become");
        }
    }
}
