// Stand-in for the ZenFulcrum track package (not the package): straight sections linked by
// NextTrack and PrevTrack; a cart rides on at its Rigidbody's speed; a switcher holds the branches
// that its section's NextTrack may be pointed at.
using UnityEngine;

namespace ZenFulcrum.Track
{
    public class Track : MonoBehaviour
    {
        public Track PrevTrack, NextTrack;
        public float length = 10;

        // The last section reached by following NextTrack.
        public Track TrackAbsoluteEnd
        {
            get
            {
                Track end = this;
                while (end.NextTrack != null) end = end.NextTrack;
                return end;
            }
        }
    }

    public class TrackSwitcher : MonoBehaviour
    {
        public Track[] branches;
    }

    // Moves along its section at its Rigidbody's speed and on to NextTrack at the section's end;
    // at the end of the line it stays there.
    public class TrackCart : MonoBehaviour
    {
        public Track CurrentTrack;
        float along;

        void Update()
        {
            along += GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime;
            while (along > CurrentTrack.length && CurrentTrack.NextTrack != null)
            {
                along -= CurrentTrack.length;
                CurrentTrack = CurrentTrack.NextTrack;
            }
            along = Mathf.Min(along, CurrentTrack.length);
            transform.position = CurrentTrack.transform.position + CurrentTrack.transform.rotation * new Vector3(0, 0, along);
        }
    }
}
