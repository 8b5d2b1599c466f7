// "Scene - Splash": the localised preview, the intro video and the event system, built from the game's classes.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using B = Build;

public static class SplashBuilder
{
    public static void Build()
    {
        var canvas = B.Obj("Canvas");
        var preview = B.Obj("Preview", canvas).Add<Image>();
        var video = B.Obj("Video", canvas);
        var raw = video.Add<RawImage>();
        var player = video.Add<VideoPlayer>();
        B.Obj("Splash", canvas).Add<SplashScene>(s =>
        {
            s.img = preview;
            s.enPreview = B.Blank("Preview_en", 16, 9);
            s.ruPreview = B.Blank("Preview_ru", 16, 9);
            s.rawImage = video;
            s.rawImg = raw;
            s.videoPlayer = player;
        });
        B.Obj("EventSystem").Add<EventSystem>();
    }
}
