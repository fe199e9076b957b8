/*
 * Keeps the app's store, in-app purchase, leaderboard and social-network identifiers and links as
 * public strings set in the Unity inspector. The HeavyDutyInspector attributes group these strings
 * under colored boxed headers and show a note beside each field. The class holds no logic: as a
 * MonoSingleton, its one scene instance carries the values for other code to read.
 */
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// Values typed into the inspector are serialized with the scene and replace the initializers
/// written here, so they are edited there rather than only in code.
/// </summary>
public class URLS : MonoSingleton<URLS>
{
    [ComplexHeader("Общие данные", Style.Box, Alignment.Center, ColorEnum.Yellow, ColorEnum.Yellow)]
    [Comment("Бандл нейм", CommentType.Info)]
    public string BUNDLE_IDENTIFIER = "BUNDLE_NAME";

    [Comment("Бандл нейм для гугла", CommentType.Info)]
    public string BUNDLE_IDENTIFIER_GOOGLE = "BUNDLE_NAME";

    [ComplexHeader("Данные для аппстора", Style.Box, Alignment.Center, ColorEnum.Cyan, ColorEnum.Cyan)]
    [Comment("ИД приложения в аппсторе", CommentType.Info)]
    public string APPLE_ID = "EMPTY";

    [Comment("ИД инапа в аппсторе", CommentType.Info)]
    public string IAP_NO_ADS_PRODUCT_ID_APPLE = "EMPTY";

    [Comment("Ссылка в аппсторе", CommentType.Info)]
    public string APPLE_STORE = "EMPTY_URL";

    [Comment("лидерборд в аппсторе", CommentType.Info)]
    public string APPSTORE_LEADERBOARD = "EMPTY";

    [Comment("Ссылка на первую часть хопы в аппсторе", CommentType.Info)]
    public string OTHER_APP_APPLE_HOP = "EMPTY_URL";

    [Comment("Ссылка на первую часть хопы в аппсторе", CommentType.Info)]
    public string OTHER_APP_APPLE_URL_HOP = "EMPTY_URL";

    [Comment("Ссылка на турн в аппсторе", CommentType.Info)]
    public string OTHER_APP_APPLE_TURN = "EMPTY_URL";

    [Comment("Ссылка на турн в аппсторе", CommentType.Info)]
    public string OTHER_APP_APPLE_URL_TURN = "EMPTY_URL";

    [ComplexHeader("Данные для Гуглстора", Style.Box, Alignment.Center, ColorEnum.Green, ColorEnum.Green)]
    [Comment("ИД приложения в гуглплее", CommentType.Info)]
    public string GOOGLEPLAY_ID = "EMPTY";

    [Comment("ИД инапа в гуглплее", CommentType.Info)]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE = "EMPTY";

    [Comment("Ссылка в гуглплее", CommentType.Info)]
    public string GOOGLE_PLAY = "EMPTY_URL";

    [Comment("Лидерборд в гуглплее", CommentType.Info)]
    public string GOOPLEPLAY_LEADERBOARD = "EMPRY";

    [Comment("Ссылка на первую часть в хопы гуглплее", CommentType.Info)]
    public string OTHER_APP_GOOGLE_HOP = "EMPTY_URL";

    [Comment("Ссылка на турн в гуглплее", CommentType.Info)]
    public string OTHER_APP_GOOGLE_TURN = "EMPTY_URL";

    [ComplexHeader("Данные для социальных сетей", Style.Box, Alignment.Center, ColorEnum.Blue, ColorEnum.Blue)]
    [Comment("Издатель в фейсбуке", CommentType.Info)]
    public string PUBLISHER_FB = "EMPTY_URL";

    [Comment("Издатель в фейсбуке", CommentType.Info)]
    public string PUBLISHER_FB_ID = "EMPTY_URL";

    [Comment("Издатель в твиттере", CommentType.Info)]
    public string PUBLISHER_TW = "EMPTY_URL";

    [Comment("Разработчик в фейсбуке", CommentType.Info)]
    public string DEVELOPER_FB = "EMPTY_URL";

    [Comment("Разработчик в фейсбуке", CommentType.Info)]
    public string DEVELOPER_FB_ID = "EMPTY_URL";

    [Comment("Разработчик в твиттере", CommentType.Info)]
    public string DEVELOPER_TW = "EMPTY_URL";

    [Comment("Издатель в инстаграме", CommentType.Info)]
    public string PUBLISHER_INST = "EMPTY_URL";

    [ComplexHeader("данные для сборки тестового билда", Style.Box, Alignment.Center, ColorEnum.Red, ColorEnum.Red)]
    [Comment("Бандл нейм", CommentType.Info)]
    public string BUNDLE_IDENTIFIER_TEST = "BUNDLE_NAME";

    [Comment("ИД инапа в аппсторе", CommentType.Info)]
    public string IAP_NO_ADS_PRODUCT_ID_TEST = "EMPTY";

    [Comment("ИД приложения в аппсторе", CommentType.Info)]
    public string APPLE_ID_TEST = "EMPTY";

    [Comment("лидерборд в аппсторе", CommentType.Info)]
    public string APPSTORE_LEADERBOARD_TEST = "EMPTY";

    [Comment("Бандл нейм", CommentType.Info)]
    public string BUNDLE_IDENTIFIER_GOOGLE_TEST = "BUNDLE_NAME";

    [Comment("ИД инапа в гуглплее", CommentType.Info)]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST = "EMPTY";

    [Comment("ИД приложения в гуглплее", CommentType.Info)]
    public string GOOGLEPLAY_ID_TEST = "EMPTY";

    [Comment("Лидерборд в гуглплее", CommentType.Info)]
    public string GOOPLEPLAY_LEADERBOARD_TEST = "EMPRY";
}
