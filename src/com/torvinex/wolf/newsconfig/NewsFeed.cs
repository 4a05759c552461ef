using System.Collections;
using System.Collections.Generic;

namespace com.torvinex.wolf.newsconfig
{
    /// <summary>The news articles: loading the news config and showing a story as an alert dialog.</summary>
    public static class NewsFeed
    {
        /// <summary>Loads the news config (cache, else the baked copy), one step per frame.</summary>
        public static IEnumerable Prepare()
        {
            yield return null;
            var news = Config.NewsConfig;
            Logger.InfoCh("news", "News stories ready: " + (news != null ? news.stories.Length : 0));
        }

        /// <summary>Newest first.</summary>
        public static List<NewsFeedStory> GetStories()
        {
            var list = new List<NewsFeedStory>(Config.NewsConfig != null ? Config.NewsConfig.stories : new NewsFeedStory[0]);
            list.Sort((a, b) => b.publishTime.CompareTo(a.publishTime));
            return list;
        }

        /// <summary>Shows the story (the newest one when null) and waits until the dialog closes.</summary>
        public static IEnumerator ShowAlertTask(NewsFeedStory story)
        {
            if (story == null)
            {
                var stories = GetStories();
                story = stories.Count > 0 ? stories[0] : null;
            }
            if (story == null)
            {
                yield break;
            }
            var dialog = BasicDialog.Show(new BasicDialog.DialogData { Title = story.title, Body = story.body });
            while (dialog != null && !dialog.IsClosed)
            {
                yield return null;
            }
        }
    }
}
