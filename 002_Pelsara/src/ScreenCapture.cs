/*
 * MonoBehaviour that saves a PNG screenshot when the hotkey is pressed and shows a fading
 * on-screen message naming the file. Start creates the hidden GUIText, LateUpdate keeps it centred
 * and watches the key, and Capture writes the file. Notification then fades the message out over
 * about duration seconds.
 */
using System.IO;

using UnityEngine;

public class ScreenCapture : MonoBehaviour
{
    public string folder = "Screenshots";
    public string fileName = "Screen Capture";
    public int fileNumber;
    public int size = 2;
    public KeyCode hotkey = KeyCode.Space;
    public int width;
    public int height;
    public GUIText text;
    public float duration = 1;
    public int fontSize = 24;
    public Color textColor = Color.white;

    void  Start ()
    {
        text = gameObject.AddComponent<GUIText>();
        text.enabled = false;

        transform.position = Vector3.zero;

        text.hideFlags = HideFlags.HideInInspector;
        text.anchor = TextAnchor.MiddleCenter;
        text.alignment = TextAlignment.Center;
        transform.hideFlags = HideFlags.NotEditable;
    }

    void  LateUpdate ()
    {
        width = Screen.width;
        height = Screen.height;

        // Re-centred every frame from the current screen size, so a resize keeps the message in
        // the middle.
        text.pixelOffset = new Vector2(0.5f * width, 0.5f * height);

        if (Input.GetKeyDown(hotkey))
        {
            this.Capture();
        }
    }

    public void  Capture ()
    {
        int AA = QualitySettings.antiAliasing;

        // Anti-aliasing is switched off around the capture call and restored to its previous value
        // afterwards.
        QualitySettings.antiAliasing = 0;

        fileNumber = 0;

        if (Directory.Exists(folder) == false)
        {
            Directory.CreateDirectory(folder);
        }

        // Counting restarts at 0 on every capture. If "Screen Capture 0.png" and "Screen Capture
        // 1.png" already exist, the file is saved as "Screen Capture 2.png".
        while (File.Exists(folder + "/" + fileName + " " + fileNumber + ".png") == true)
        {
            fileNumber++;
        }

        // size is the supersize factor, so 2 saves at twice the screen resolution.
        Application.CaptureScreenshot(folder + "/" + fileName + " " + fileNumber + ".png", size);

        if (Application.isPlaying == true)
        {
            text.fontSize = fontSize;
            text.color = textColor;
            text.text = "Saved " + fileName + " " + fileNumber + " to " + folder;
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);

            InvokeRepeating("Notification", 0.1f, 0.1f);
        }

        QualitySettings.antiAliasing = AA;
    }

    void  Notification ()
    {
        Color textColor = text.color;

        if (textColor.a > 0)
        {
            text.enabled = true;
            // Each 0.1 s tick lowers alpha by 1/(10*duration). With duration 1 that step is 0.1,
            // so the message fades in about ten ticks, one second; with duration 0 it shows for
            // one tick and hides on the next.
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (1 / (10 * duration)));
        } else {
            text.enabled = false;

            CancelInvoke("Notification");
        }
    }
}
