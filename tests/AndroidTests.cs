/*
 * Checks two static helpers of the app through the output log and direct calls: sharing the store
 * link as an Android intent, and raising the rate-us event to its subscribers.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AndroidTests : Checked
{
    class Caller : MonoBehaviour { }

    [Fact]
    public void ShareApUrlStartsOneShareIntent()
    {
        StringWriter log = Play.Fresh();
        Caller caller = new GameObject("caller").AddComponent<Caller>();
        ElnonorUtilityAndroid.ShareApUrl(caller);
        ElnonorUtilityAndroid.ShareApUrl(caller);
        // Two calls in the same frame give only one intent line.
        Host.Frames(2);
        string text = log.ToString();
        Assert.Single(text.Split('\n'), line => line.StartsWith("intent:"));
        Assert.Contains("android.intent.extra.TEXT=Hi! sharing you awesome game Jumping Hill Climb. market://details?id=com.example.jumpinghillclimb", text);
        Assert.DoesNotContain("couldn't be started", text);
        ElnonorUtilityAndroid.ShareApUrl(caller);
        Host.Frame();
        // A third call after the frames have run starts a second intent; Split gives one piece
        // more than the matches, hence Length - 1.
        Assert.Equal(2, log.ToString().Split("intent:").Length - 1);
    }

    [Fact]
    public void ShowRateUsDialogCallsEverySubscriber()
    {
        // Called with no subscribers first; the test only goes on if this does not throw.
        ELNONOR_RateUS_Handler.showRateUsDialog();
        int calls = 0;
        ELNONOR_RateUS_Handler.RateMyApp first = () => calls++, second = () => calls += 10;
        ELNONOR_RateUS_Handler._myEvent += first;
        ELNONOR_RateUS_Handler._myEvent += second;
        ELNONOR_RateUS_Handler.showRateUsDialog();
        ELNONOR_RateUS_Handler._myEvent -= first;
        ELNONOR_RateUS_Handler._myEvent -= second;
        // 1 + 10 = 11 shows that each subscriber ran exactly once.
        Assert.Equal(11, calls);
    }
}
