using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The upload side of the cloud save: UserModel.Instance as JSON, kept as a local copy and posted
/// to the save store under the account's mail, at the address SyncManager reads it from.
/// </summary>
public class AwsS3Manager : SingletonMono<AwsS3Manager>
{
    private const string URL_SYNTAX = "https://sync-storage.example/user_data/";
    private const string LOCAL_DATA_FILE_NAME = "user_data.json";

    private static string LocalDataPath()
    {
        return Application.persistentDataPath + "/" + LOCAL_DATA_FILE_NAME;
    }

    /// <summary>
    /// True once this device has made an upload of its own.
    /// </summary>
    public bool IsLocalDataFileExist()
    {
        return File.Exists(LocalDataPath());
    }

    public void PostDataSync(string email, Action callbackSuccess, Action callbackFail)
    {
        string json = JsonConvert.SerializeObject(UserModel.Instance);
        File.WriteAllText(LocalDataPath(), json);

        StartCoroutine(PostData(URL_SYNTAX + email.Replace("@", "%40") + ".json", json, callbackSuccess, callbackFail));
    }

    private IEnumerator PostData(string url, string json, Action callbackSuccess, Action callbackFail)
    {
        Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("AwsS3Manager - PostDataSync " + url + ": " + www.error);
            if (callbackFail != null)
            {
                callbackFail();
            }
        }
        else
        {
            Debug.Log("AwsS3Manager - PostDataSync: " + url);
            if (callbackSuccess != null)
            {
                callbackSuccess();
            }
        }
    }
}
