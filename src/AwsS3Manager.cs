using System;
using UnityEngine;

public class AwsS3Manager : SingletonMono<AwsS3Manager>
{
    public bool IsLocalDataFileExist()
    {
        return false;
    }

    public void PostDataSync(string email, Action callbackSuccess, Action callbackFail)
    {
        if (callbackFail != null)
        {
            callbackFail();
        }
    }
}
