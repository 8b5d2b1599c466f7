/*
 * Shows a preview image chosen by language, then prepares an intro video and plays it into a
 * RawImage. After 10 real seconds of playback it hides and stops the video, shows the cursor,
 * waits 3 more seconds and loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class SplashScene : MonoBehaviour
{
    public Image img;
    public Sprite enPreview;
    public Sprite ruPreview;

    public GameObject rawImage;
    public RawImage rawImg;
    public VideoPlayer videoPlayer;
    private static GameAchievements achievements;

    private void Start()
    {
        achievements = new GameAchievements();
        Cursor.visible = false;
        Localisation.LoadLanguage();
        var lang = Localisation.CurrentLanguage;
        // Russian and Ukrainian both get the Russian preview; every other language gets the
        // English one.
        if (lang == SystemLanguage.Russian || lang == SystemLanguage.Ukrainian)
        {
            img.sprite = ruPreview;
        }
        else
        {
            img.sprite = enPreview;
        }
        StartCoroutine(PlayVideo());     
    }

    IEnumerator Delay()
    {
        // Realtime waits are unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(10f);
        rawImage.SetActive(false);
        Cursor.visible = true;
        videoPlayer.Stop();
        yield return new WaitForSecondsRealtime(3f);
        SceneManager.LoadScene(1);
    }

    IEnumerator PlayVideo()
    {
        videoPlayer.Prepare();
        // One wait object is reused to poll once per second, so playback can start up to a second
        // after the video is ready.
        WaitForSeconds waitTime = new WaitForSeconds(1);
        while (!videoPlayer.isPrepared)
        {
            yield return waitTime;
        }
        rawImg.texture = videoPlayer.texture;
        videoPlayer.Play();

        // Delay starts only after playback begins, so its 10 seconds count from the start of the
        // video.
        StartCoroutine(Delay());
    }
}
