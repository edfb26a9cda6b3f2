using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TakeScreen : MonoBehaviour
{
    public Image img;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartCoroutine(TakeScreenshot());
        }
    }

    public IEnumerator TakeScreenshot()
    {
        string filename = "screenshot.png";
        ScreenCapture.CaptureScreenshot(filename);

        // CaptureScreenshot writes the file later, so wait ten frames before reading it back.
        for (int i = 0; i < 10; i++)
        {
            yield return null;
        }

        // Mobile players save the capture in the persistent data folder, others in the working folder.
        byte[] bytes = File.ReadAllBytes(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? Application.persistentDataPath + "/" + filename : filename);

        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        // LoadImage resizes the texture to the PNG's own dimensions.
        tex.LoadImage(bytes);

        // Pivot sits at the sprite's centre.
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f));

        img.sprite = sprite;

    }
}
