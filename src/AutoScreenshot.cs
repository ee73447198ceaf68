/*
 * Captures the whole screen to a PNG file on a timer and then starts itself again after each shot,
 * so it repeats for as long as the object lives. It does nothing at all unless timeFactor is
 * greater than 2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AutoScreenshot : MonoBehaviour
{
    public float timeFactor;
    private void Start() {

    StartCoroutine("takeScreenshot");
    }
    private void Update() {
       
    }

    IEnumerator takeScreenshot() {

        if (timeFactor > 2f) {
            yield return new WaitForSeconds(timeFactor);
           
            // Pixels are read only after rendering has finished for this frame, because ReadPixels
            // copies whatever the screen holds at that moment.
            yield return new WaitForEndOfFrame();
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            yield return 0;

            byte[] bytes = texture.EncodeToPNG();
            Debug.Log("Took Screenshot at /Users/teltator/Desktop/Screenshot" + Time.frameCount + ".png");
            File.WriteAllBytes("/Users/teltator/Desktop/UR/Screenshot" + Time.frameCount + ".png", bytes);
            UnityEngine.Object.DestroyObject(texture);

            // Starting a fresh run of this coroutine repeats the wait and the capture.
            StartCoroutine("takeScreenshot");
        }
    }
}
