// Stand-in for IOS Native: the dialog type NativeIOS keeps; no iOS device here.
using System;

public enum IOSDialogResult { YES, NO }

public class IOSDialog
{
    public event Action<IOSDialogResult> OnComplete;
}
