/*
 * Captures the full screen once per request. Take arms a flag and stores a callback. The next
 * OnPostRender of the required camera copies the screen into an RGB24 texture and hands it to that
 * callback.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenCapture : MonoBehaviour
{
    bool isTaking;

    System.Action<Texture2D> OnCaptured;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // イベント設定
    public void Take(System.Action<Texture2D> callback)
    {
        this.isTaking = true;
        this.OnCaptured = callback;
    }

    void OnPostRender()
    {
        if (isTaking)
        {
            int width = Screen.width;
            int height = Screen.height;

            // スクリーンショットを Texture2D に写します
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);

            // キャプチャ範囲と保存先を指定
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);

            // ピクセル情報を反映させます
            texture.Apply();

            OnCaptured(texture);

            // Clearing the flag limits each Take to one capture.
            this.isTaking = false;
        }
    }
}
