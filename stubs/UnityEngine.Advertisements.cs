// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be reached here: no video plays.
// A rewarded video ends with Advertisement.result, Finished unless a test sets another.
using System;

namespace UnityEngine.Advertisements
{
  public enum ShowResult { Failed, Skipped, Finished }

  public class ShowOptions
  {
    public Action<ShowResult> resultCallback;
  }

  public static class Advertisement
  {
    public static ShowResult result = ShowResult.Finished;
    public static int shown;

    public static void Show()
    {
      shown++;
    }

    public static void Show(string placementId, ShowOptions options)
    {
      shown++;
      options.resultCallback?.Invoke(result);
    }
  }
}
