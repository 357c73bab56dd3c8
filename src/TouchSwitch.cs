using UnityEngine;

namespace ZenFulcrum.Track
{
    /// <summary>
    /// On the cart beside its TrackCart: points the first TrackSwitcher on the current section, the
    /// next or the one after, the same sections that the "Change Track" notice looks at, to branch i.
    /// </summary>
    public class TouchSwitch : MonoBehaviour
    {
        public void _Switch(int i)
        {
            Track section = GetComponent<TrackCart>().CurrentTrack;
            for (int n = 0; n < 3 && section != null; n++)
            {
                TrackSwitcher switcher = section.GetComponent<TrackSwitcher>();
                if (switcher != null)
                {
                    section.NextTrack = switcher.branches[i];
                    return;
                }
                section = section.NextTrack;
            }
        }
    }
}
