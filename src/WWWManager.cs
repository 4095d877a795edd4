using System.Collections;
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

public class WWWManager : MonoSingleton<WWWManager>
{
    /// <summary>
    ///  WWW を利用してリクエストを送る
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="callback">コールバックメソッド</param>
    public void RequestGet(string url, Action<WWW> callback)
    {
        StartCoroutine(this._RequestGet(url, callback));
    }

    public void RequestGet(string url, string username, string password, Action<WWW> callback)
    {
        StartCoroutine(this._RequestGet(url, username, password, callback));
    }

    public void RequestTextureWithCache(string url, Action<Texture2D> callback)
    {
        StartCoroutine(this._RequestTextureWithCache(url, callback));
    }

    /// <summary>
    /// WWW を利用したリクエストを送る(Form)
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="postDataParams">送るフォームのデータ</param>
    /// <param name="callback">コールバックメソッド</param>
    public void RequestPost(string url, Dictionary<string, string> postDataParams, Action<WWW> callback)
    {
        StartCoroutine(this._RequestPost(url, postDataParams, callback));
    }

    public void RequestPost(string url, WWWForm wwwForm, string username, string password, Action<WWW> callback)
    {
        StartCoroutine(this._RequestPost(url, wwwForm, username, password, callback));
    }

    public void RequestPost(string url, Dictionary<string, string> postDataParams, string username, string password, Action<WWW> callback)
    {
        StartCoroutine(this._RequestPost(url, postDataParams, username, password, callback));
    }

    public void RequestPost(string url, Dictionary<string, string> postDataParams, Dictionary<string, byte[]> postBinaryDataParams, string username, string password, Action<WWW> callback)
    {
        StartCoroutine(this._RequestPost(url, postDataParams, postBinaryDataParams, username, password, callback));
    }

    /// <summary>
    /// On a cache hit this runs to the callback before any yield, so the callback fires during the
    /// StartCoroutine call. On a failed download the callback is never called.
    /// </summary>
    private IEnumerator _RequestTextureWithCache(string url, Action<Texture2D> callback)
    {
        var cache = CachedFile(url);


        if (cache != null)
        {
            // The 400x225 RGB24 size is only a starting allocation, because LoadImage resizes the
            // texture to the decoded image.
            Texture2D texture = new Texture2D(400, 225, TextureFormat.RGB24, false);
            texture.LoadImage(cache);
            texture.Apply();
            callback(texture);
        }
        else
        {
            WWW www = new WWW(url);
            // 通信完了まで待機
            yield return www;

            var fileName = HashedFileNameWithUrl(url);
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                // The cache stores a JPG re-encode, not the downloaded bytes, so later cache hits
                // decode that lossy copy.
                File.WriteAllBytes(fileName, texture.EncodeToJPG());
                callback(texture);
            }
        }
    }

    /// <summary>
    /// Returns the cached bytes, or null when no file exists for this URL.
    /// </summary>
    private byte[] CachedFile(string url)
    {
        var fileName = HashedFileNameWithUrl(url);
        if (File.Exists(fileName))
        {
            return File.ReadAllBytes(fileName);
        }
        return null;
    }

    private string HashedFileNameWithUrl(string url)
    {
        // Hashing gives every URL a fixed-length name with no path characters, and the same URL
        // always maps to the same file.
        string fileName = Application.temporaryCachePath + "/" + CryptoUtil.Sha1Sum(url);
        return fileName;
    }


    /// <summary>
    /// WWW を利用してリクエストを送る (コルーチン)
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="callback">コールバックメソッド</param>
    /// <returns></returns>
    private IEnumerator _RequestGet(string url, Action<WWW> callback)
    {
        WWW www = new WWW(url);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }

    private IEnumerator _RequestGet(string url, string username, string password, Action<WWW> callback)
    {
        WWWForm wwwForm = new WWWForm();
        // The form is used only for a fresh header dictionary. With null data below the request
        // is a GET.
        Dictionary<string, string> headers = wwwForm.headers;


        // The value is "Basic " plus the Base64 of "username:password" in ASCII, so "a" and "b"
        // give "Basic YTpi". Non-ASCII characters encode as '?'.
        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(username + ":" + password)));
        WWW www = new WWW(url, null, headers);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }


    /// <summary>
    /// WWW を利用してフォームデータを送る (コルーチン)
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="postDataParams">送るデータ</param>
    /// <param name="callback">コールバックメソッド</param>
    /// <returns></returns>
    private IEnumerator _RequestPost(string url, Dictionary<string, string> postDataParams, Action<WWW> callback)
    {
        WWWForm wwwForm = new WWWForm();
        // A null postDataParams throws here, before the request starts.
        foreach (KeyValuePair<string, string> dataParam in postDataParams)
        {
            wwwForm.AddField(dataParam.Key, dataParam.Value);
        }
        WWW www = new WWW(url, wwwForm);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }

    private IEnumerator _RequestPost(string url, Dictionary<string, string> postDataParams, string username, string password, Action<WWW> callback)
    {
        WWWForm wwwForm = new WWWForm();
        foreach (KeyValuePair<string, string> dataParam in postDataParams)
        {
            wwwForm.AddField(dataParam.Key, dataParam.Value);
        }
        // The form's headers carry the Content-Type that matches rawData's encoding, and the
        // Authorization header is added on top of them.
        Dictionary<string, string> headers = wwwForm.headers;


        byte[] rawData = wwwForm.data;


        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(username + ":" + password)));
        // Because rawData is passed, not null, this WWW sends a POST.
        WWW www = new WWW(url, rawData, headers);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }

    /// <summary>
    /// Uses the caller's own form as it stands, so its fields must be added before this coroutine
    /// starts.
    /// </summary>
    private IEnumerator _RequestPost(string url, WWWForm wwwForm, string username, string password, Action<WWW> callback)
    {
        Dictionary<string, string> headers = wwwForm.headers;


        byte[] rawData = wwwForm.data;


        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(username + ":" + password)));
        WWW www = new WWW(url, rawData, headers);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }

    private IEnumerator _RequestPost(string url, Dictionary<string, string> postDataParams, Dictionary<string, byte[]> postBinaryDataPrams, string username, string password, Action<WWW> callback)
    {
        WWWForm wwwForm = new WWWForm();
        foreach (KeyValuePair<string, string> dataParam in postDataParams)
        {
            wwwForm.AddField(dataParam.Key, dataParam.Value);
        }
        foreach (KeyValuePair<string, byte[]> binaryParam in postBinaryDataPrams)
        {
            // Adding binary data makes the form multipart, so its headers and data must be read
            // only after every field is in.
            wwwForm.AddBinaryData(binaryParam.Key, binaryParam.Value);
        }
        Dictionary<string, string> headers = wwwForm.headers;


        byte[] rawData = wwwForm.data;


        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(username + ":" + password)));
        WWW www = new WWW(url, rawData, headers);

        // 通信完了まで待機
        yield return www;

        callback(www);
    }


    /// <summary>
    /// Builds readable text: the URL, a blank line, one "Key:Value" line per response header, then
    /// either a newline or the error text. For example, a single Content-Type header without error
    /// gives "url\n\nContent-Type:text/html\n\n".
    /// </summary>
    public string ResponseHeader(WWW www)
    {
        string response = string.Empty;

        response += www.url;
        response += "\n\n";

        foreach (KeyValuePair<string, string> pair in www.responseHeaders)
        {
            response += pair.Key + ":" + pair.Value;
            response += "\n";
        }

        if (www.error == null)
        {
            response += "\n";
        }
        else
        {
            response += www.error;
        }

        return response;
    }

    public bool IsStatusCodeSuccess(WWW www)
    {
        string status;
        // "STATUS" holds the status line, e.g. "HTTP/1.1 200 OK"; a request with no answer has
        // none. Only code 200 counts, so any other 2xx is false.
        if (www.responseHeaders.TryGetValue("STATUS", out status) && status.Split(' ')[1] == "200")
        {
            return true;
        }

        return false;
    }
}
