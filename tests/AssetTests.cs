using System.IO;
using UnityEngine;
using Xunit;
using static Tests.StartTests;

namespace Tests
{
    /// <summary>Assets the screens load: JPEG images through the image cache.</summary>
    [Collection("Engine")]
    public class AssetTests
    {
        [Fact]
        public void TheEventPictureIsCachedAtItsFirstLoadAndServedFromTheCacheAtTheNext()
        {
            try
            {
                StartOffline();
                Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                var cached = Path.Combine(Application.persistentDataPath, ImageCacheManager.folderName, "EventKingdomHonourBG_1.png");
                Assert.Equal(8, Find("PointsEventDialog(Clone)/Contents/Detail/Panel/Background").GetComponent<UISprite>().mainTexture.width);
                Assert.True(File.Exists(cached));
                Click("PointsEventDialog(Clone)/Dialog/CloseButton");

                // A cached image of another size shows that the next load reads the cache, not the JPEG.
                File.WriteAllBytes(cached, new Texture2D(16, 16).EncodeToPNG());
                // The dialog opens again on its leaderboard; the detail tab behind it loads the picture again.
                Click("CanvasHud(Clone)/Buttons/PointsEventButton");
                Assert.Equal(16, Find("PointsEventDialog(Clone)").transform.Find("Contents/Detail/Panel/Background").GetComponent<UISprite>().mainTexture.width);
            }
            finally
            {
                Stop();
            }
        }
    }
}
