using UnityEngine;

public class Sharer : MonoBehaviour { }

public static class Example
{
    public static void Main()
    {
        Debug.Log("package: " + ElnonorUtilityAndroid.GetPackageName());
        Debug.Log("game: " + ElnonorUtilityAndroid.GetGameName());
        Sharer sharer = new GameObject("sharer").AddComponent<Sharer>();
        ElnonorUtilityAndroid.ShareApUrl(sharer);
        ElnonorUtilityAndroid.ShareApUrl(sharer);   // ignored: a share is in progress
        Host.Frame();                               // the share intent starts at the frame's end
        ELNONOR_RateUS_Handler.showRateUsDialog();  // no subscriber: nothing happens
        ELNONOR_RateUS_Handler._myEvent += () => Debug.Log("rate dialog asked for");
        ELNONOR_RateUS_Handler.showRateUsDialog();
    }
}
