// Stand-in for AppstoreHandler: opening an app's store page is printed.
using System;

public class AppstoreHandler
{
    public static readonly AppstoreHandler Instance = new AppstoreHandler();

    public void openAppInStore(string appId, string url) => Console.WriteLine("store page: " + url);
}
